/*
 * Runs a help overlay that closes on Escape or on a pressed CloseButton. Closing resumes whichever
 * of a GameController or MenuController is found by tag, then destroys the overlay object. Input
 * goes through the same first-touch or left-mouse routing and ButtonState press/release handling
 * as the gameplay controller.
 */
using UnityEngine;

public class HelpScreenController : MonoBehaviour {

	/// <summary>
	/// Played on each touch-down on a button when sound is enabled.
	/// </summary>
	public AudioClip m_buttonAudioClip;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (Input.GetKeyDown(KeyCode.Escape)) 
		{
			// Either controller may be missing from the scene that opened the overlay; each one
			// found is resumed.
			GameObject gameController = GameObject.FindGameObjectWithTag("GameController");
			if (gameController)
			{
				gameController.GetComponent<GameController>().ContinueFromPausedState();
			}
			
			GameObject menuController = GameObject.FindGameObjectWithTag("MenuController");
			if (menuController)
			{
				menuController.GetComponent<MenuController>().ContinueFromPausedState();
			}
			
			// Escape destroys the overlay at once, and returning skips input handling for this
			// frame.
			DestroyObject(gameObject);
			return;
		}
		
		HandleTouchActions();
	}
	
	void HandleTouchActions()
	{
		// On mobile players only the first touch is read; other platforms use the left mouse
		// button.
		if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.WP8Player)
		{
			if (Input.touchCount > 0)
			{
				if (Input.GetTouch(0).phase == TouchPhase.Began)
				{
					TouchDownAt(Input.GetTouch(0).position);
				}
			}
			
			if (Input.touchCount > 0)
			{
				if (Input.GetTouch(0).phase == TouchPhase.Ended)
				{
					TouchUpAt(Input.GetTouch(0).position);
				}
			}
			
			if (Input.touchCount > 0)
			{
				if (Input.GetTouch(0).phase == TouchPhase.Canceled)
				{
					TouchCanceled(Input.GetTouch(0).position);
				}
			}
		}
		else
		{
			if (Input.GetMouseButtonDown(0))
			{
				TouchDownAt(Input.mousePosition);
			}
			if (Input.GetMouseButtonUp(0))
			{
				TouchUpAt(Input.mousePosition);
			}
		}
	}
	
	void TouchDownAt(Vector3 position)
	{
		Ray ray = Camera.main.ScreenPointToRay(position);
		RaycastHit hit;
		
		if (Physics.Raycast(ray, out hit, 1000))
		{
			if (hit.transform.tag == "Button")
			{
				ButtonState buttonScript = hit.transform.GetComponent<ButtonState>();			
				buttonScript.TouchDown();
				if (SoundManager.IsSoundEnabled()) 
				{
					AudioSource.PlayClipAtPoint(m_buttonAudioClip, new Vector3(0, 0, Camera.main.transform.position.z));
				}
			}
		}
    }
	
	void TouchUpAt(Vector3 position)
	{
		Ray ray = Camera.main.ScreenPointToRay(position);
		RaycastHit hit;
		
		if (Physics.Raycast(ray, out hit, 1000))
		{
			if (hit.transform.tag == "Button")
			{
                ButtonState buttonScript = hit.transform.GetComponent<ButtonState>();	
				// Only a button that TouchDownAt already marked as pressed reacts on release.
				if (buttonScript.m_bPressed)
				{
					if(hit.transform.name == "CloseButton")
					{
						GameObject gameController = GameObject.FindGameObjectWithTag("GameController");
						if (gameController)
						{
							gameController.GetComponent<GameController>().ContinueFromPausedState();
						}
						
						GameObject menuController = GameObject.FindGameObjectWithTag("MenuController");
						if (menuController)
						{
							menuController.GetComponent<MenuController>().ContinueFromPausedState();
						}
						
						// Destroys the overlay 0.1 s later; the return skips the button reset loop
						// below.
						DestroyObject(gameObject, 0.1f);
						return;
					}
				}
			}
		}
		
		// Releases every tagged button after any release, whether or not the ray hit one.
		GameObject[] objs = GameObject.FindGameObjectsWithTag("Button");
		foreach (GameObject obj in objs)
		{
			ButtonState scriptRef = obj.GetComponent<ButtonState>();
			if (scriptRef != null)
			{
				scriptRef.TouchUp();
			}
		}
	}
	
	void TouchCanceled(Vector3 position)
	{
		// A cancelled touch releases all buttons without triggering any action.
		GameObject[] objs = GameObject.FindGameObjectsWithTag("Button");
		foreach (GameObject obj in objs)
		{
			ButtonState scriptRef = obj.GetComponent<ButtonState>();
			if (scriptRef != null)
			{
				scriptRef.TouchUp();
			}
		}
	}
}

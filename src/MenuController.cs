using UnityEngine;

/// <summary>
/// The first screen: starts a game, opens the help screen or the leaderboard, turns the sound on
/// or off, and pauses behind the help and rating screens until they resume it.
/// </summary>
public class MenuController : MonoBehaviour
{
	public AudioClip m_buttonAudioClip;

	public GameObject m_ratingScreenPrefab;
	public GameObject m_helpScreenPrefab;
	
	private bool m_bPause = false;
	
	// Update is called once per frame
	void Update ()
	{
		if (m_bPause)
		{
			return;
		}
		
		if (Input.GetKeyDown(KeyCode.Escape) || Input.GetKeyDown(KeyCode.Menu))
		{
			// The rating screen is expected to call ContinueFromPausedState to resume.
			m_bPause = true;
			Instantiate(m_ratingScreenPrefab, m_ratingScreenPrefab.transform.position, m_ratingScreenPrefab.transform.rotation);
			return;
		}
		
		HandleTouchActions();
	}
	
	void HandleTouchActions()
	{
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
				// A release only counts as a press when the same button was pressed first.
				if (buttonScript.m_bPressed)
				{
					if (hit.transform.name == "PlayButton")
					{
						Application.LoadLevel("GamePlay");
					}
					else if (hit.transform.name == "HelpButton")
					{
						m_bPause = true;
						Instantiate(m_helpScreenPrefab, m_helpScreenPrefab.transform.position, m_helpScreenPrefab.transform.rotation);
					}
					else if (hit.transform.name == "SoundButton")
					{
						SoundManager.SetSoundEnabled(!SoundManager.IsSoundEnabled());
					}
					else if (hit.transform.name == "LeaderboardButton")
					{
						// No game was played on the way, so the leaderboard moves its Replay button away.
						PreviewLabs.PlayerPrefs.SetInt("ShowReplay", 0);
						Application.LoadLevel("Leaderboard");
					}
				}
			}
		}
		
		// Every button is released on every touch-up, so none stays in the pressed state.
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
	
	public void ContinueFromPausedState()
	{
		m_bPause = false;
	}
	
	public void OnApplicationQuit()
	{
		Utilities.EndSessionLog();
	}
}

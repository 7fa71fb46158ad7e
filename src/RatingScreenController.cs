/*
 * Drives an exit or rating dialog that also advertises other apps. Start may hide the review
 * button, copies the slot array, blanks each slot's text and fills per-slot placeholder lists.
 * CheckAndUpdateApps then shuffles the apps with icons from the object tagged TGCustomAds and
 * writes at most one app per slot. Taps on Button-tagged objects are found by raycast: an app slot
 * opens that app's link, Cancel and Review resume the game, menu and leaderboard controllers and
 * remove the dialog after 0.1 s, Review also opens the rating page, and Quit ends the application.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class RatingScreenController : MonoBehaviour 
{
	/// <summary>
	/// Slots in scene order; a tapped slot is matched by its GameObject name, and its index picks
	/// the entry in m_appInfos.
	/// </summary>
	public RatingScreenFeaturedApp[] m_AppGOs;
	
	public bool m_bRatingEnabled = true;
	
	public GameObject m_cancelButton;
	public GameObject m_quitButton;
	public GameObject m_reviewButton;
	
	public GameObject m_appUX;
	public GameObject m_dialogUX;
	
	/// <summary>
	/// Copy of m_AppGOs in the same order, so index i here and in m_AppGOs refers to the same slot.
	/// </summary>
	private List<RatingScreenFeaturedApp> m_AppGOsRandom = new List<RatingScreenFeaturedApp>();

	
	private TGCustomAds m_customAds;
	
	/// <summary>
	/// Per slot, 1 when an icon texture was applied and 0 otherwise.
	/// </summary>
	private ArrayList m_allButtonImages = new ArrayList();
	/// <summary>
	/// Per-slot app data; slots left unfilled keep the empty TGApp added in Start.
	/// </summary>
	private ArrayList m_appInfos = new ArrayList();
	
	/// <summary>
	/// Set on Escape so no further input is handled during the 0.1 s before DestroyScreen runs.
	/// </summary>
	private bool m_bDestroyed = false;
	
	// Use this for initialization
	void Start () 
	{
		if (m_bRatingEnabled == false)
		{
			m_reviewButton.SetActive(false);
			
			// With the review button gone, Quit and Cancel are placed one unit either side of the
			// dialog's x.
			m_quitButton.transform.position = new Vector3(transform.position.x - 1, m_quitButton.transform.position.y, m_quitButton.transform.position.z);
			m_cancelButton.transform.position = new Vector3(transform.position.x + 1, m_cancelButton.transform.position.y, m_cancelButton.transform.position.z);
		}
		
		GameObject customizeAdsGO = GameObject.FindGameObjectWithTag("TGCustomAds");
		m_customAds = customizeAdsGO == null ? null : customizeAdsGO.GetComponent<TGCustomAds>();
		
		for (int i = 0 ; i < m_AppGOs.Length ; i++)
		{
			m_AppGOsRandom.Add(m_AppGOs[i]);
		}
		
		for (int i = 0 ; i < m_AppGOsRandom.Count ; i++)
		{
			RatingScreenFeaturedApp appGO = m_AppGOsRandom[i] ;
			
			appGO.m_appTitle.text = string.Empty;
			appGO.m_appDescription.text = string.Empty;
			
			// These adds give both lists one entry per slot, so CheckAndUpdateApps can assign by
			// index.
			m_allButtonImages.Add(0);
			
			m_appInfos.Add(new TGApp());
		}
		
		CheckAndUpdateApps();
	}
	
	void CheckAndUpdateApps()
	{
		// No ad source, no apps with icons, or no slots: hide the app area and raise the dialog
		// 3.5 units instead.
		if (m_customAds == null || m_customAds.m_appsWithIcon.Count == 0 || m_AppGOs.Length == 0)
		{
			m_appUX.SetActive(false);
			m_dialogUX.transform.position = new Vector3(m_dialogUX.transform.position.x, m_dialogUX.transform.position.y + 3.5f, m_dialogUX.transform.position.z);
			
			return;
		}
		
		//-----------------------
		// random sort m_appsWithIcon - START
		//-----------------------
		ArrayList remainingApps = new ArrayList();
		
		for (int i = 0 ; i < m_customAds.m_appsWithIcon.Count ; i++)
		{
			remainingApps.Add(m_customAds.m_appsWithIcon[i]);
		}
		
		ArrayList shuffledApps = new ArrayList();
		
		
		// Each pass moves one randomly chosen app across, so every app appears exactly once; with
		// 3 apps the picks come from indexes 0..2, then 0..1, then 0.
		while (remainingApps.Count > 0)
		{		
			int randomIndex = TGUnityUtilities.RandomNumber(0, remainingApps.Count - 1);
			
			shuffledApps.Add(remainingApps[randomIndex]);
			remainingApps.RemoveAt(randomIndex);
		}
		//-----------------------
		// random sort m_appsWithIcon - END
		//-----------------------
		
		int numAppsToShow = m_customAds.m_appsWithIcon.Count > m_AppGOsRandom.Count ?  m_AppGOsRandom.Count : m_customAds.m_appsWithIcon.Count;
		
		// numAppsToShow is the smaller of the app and slot counts, e.g. 5 apps and 3 slots fill 3
		// slots; counting up from -1 puts the first app in slot 0.
		int currentShownAppIndex = -1;
			
		for (int i = 0 ; i < shuffledApps.Count ; i++)
		{
			TGApp appObject = (TGApp)shuffledApps[i];
			
			currentShownAppIndex++;
			
			if (currentShownAppIndex >= numAppsToShow)
			{
				break;
			}
				
			RatingScreenFeaturedApp appGO = m_AppGOsRandom[currentShownAppIndex] ;
			
			if (appObject.m_imageTexture2D != null)
			{
				appGO.m_image.renderer.material = new Material(appGO.m_image.renderer.material);
				
				appGO.m_image.renderer.material.mainTexture = appObject.m_imageTexture2D;	
				
				m_allButtonImages[currentShownAppIndex] = 1;
			}
			else
			{
				// Without an icon the slot's texture is cleared so an earlier image does not
				// remain.
				appGO.m_image.renderer.material.mainTexture = null;
				m_allButtonImages[currentShownAppIndex] = 0;
			}
			
			string title = appObject.m_title;
			// Titles over 22 characters keep the first 20 plus "..", so a 30-character title shows
			// as 22 characters.
			if (title.Length > 22)
			{
				title = title.Remove(20 , title.Length - 20);
				title += "..";
			}
			
			string desc = appObject.m_description;
			// Descriptions over 33 characters likewise become the first 31 plus "..", 33 in all.
			if (desc.Length > 33)
			{
				desc = desc.Remove(31 , desc.Length - 31);
				desc += "..";
			}
			
			appGO.m_appTitle.text = title;
			appGO.m_appDescription.text = desc;
			
			m_appInfos[currentShownAppIndex] = appObject;
		}
	}
	
	/// <summary>
	/// Run through Invoke after Escape: resumes each paused controller found under its tag, then
	/// destroys this dialog after 0.1 s.
	/// </summary>
	void DestroyScreen()
	{
		GameObject gameController = GameObject.FindGameObjectWithTag("GameController");
		if(gameController)
		{
			gameController.GetComponent<GameController>().ContinueFromPausedState();
		}
		
		GameObject menuController = GameObject.FindGameObjectWithTag("MenuController");
		if(menuController)
		{
			menuController.GetComponent<MenuController>().ContinueFromPausedState();
		}
		
		GameObject leaderboardController = GameObject.FindGameObjectWithTag("LeaderboardController");
		if(leaderboardController)
		{
			leaderboardController.GetComponent<LeaderboardController>().ContinueFromPausedState();
		}
		
		Destroy(gameObject,0.1f);
	}
	
	// Update is called once per frame
	void Update () 
	{
		if (m_bDestroyed == true)
		{
			return;
		}
		
		if(Input.GetKeyDown(KeyCode.Escape))
		{
			m_bDestroyed = true;
			
			Invoke("DestroyScreen", 0.1f);
			
			return;
		}
		
		HandleTouchActions();
	
	}
	
	
	
	void HandleTouchActions()
	{
		// Mobile players read only the first touch's phases; other platforms use the left mouse
		// button and have no cancel path.
		if ( Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.WP8Player)
		{
			if (Input.touchCount > 0 )
			{
				if (Input.GetTouch(0).phase == TouchPhase.Began)
				{
					TouchDownAt(Input.GetTouch(0).position);
				}
			}
			
			if (Input.touchCount > 0 )
			{
				if (Input.GetTouch(0).phase == TouchPhase.Ended)
				{
					TouchUpAt(Input.GetTouch(0).position);
				}
			}
			
			if (Input.touchCount > 0 )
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
		
		if (Physics.Raycast(ray, out hit,1000))
		{
			if (hit.transform.tag == "Button")
			{
				ButtonState buttonState = hit.transform.GetComponent<ButtonState>();
				
				
				buttonState.TouchDown();
				
			}
		}
	}
	
	void TouchUpAt(Vector3 position)
	{
		Ray ray = Camera.main.ScreenPointToRay(position);
		RaycastHit hit;
		
		if (Physics.Raycast(ray, out hit,1000))
		{
			if (hit.transform.tag == "Button") 
			{
				ButtonState buttonState = hit.transform.GetComponent<ButtonState>();
				if (buttonState.m_bPressed)
				{
					// A tapped app slot is found by name; its index in m_AppGOs selects the
					// matching m_appInfos entry, and an entry with no link opens nothing.
					for (int i = 0 ; i < m_AppGOs.Length ; i++)
					{
						if (m_AppGOs[i].gameObject.name == hit.transform.name)
						{
							TGApp appObject = (TGApp)m_appInfos[i];
							if (appObject.m_applink != null)
							{
								Utilities.OpenURL(appObject.m_applink);
							}
							
							break;
						}
					}
					
					//continue button
					if (hit.transform.name == "CancelButton")
					{
						// Cancel resumes whichever controllers exist, as DestroyScreen does, and
						// removes the dialog after 0.1 s.
						GameObject gameController = GameObject.FindGameObjectWithTag("GameController");
						if(gameController)
						{
							gameController.GetComponent<GameController>().ContinueFromPausedState();
						}
						
						GameObject menuController = GameObject.FindGameObjectWithTag("MenuController");
						if(menuController)
						{
							menuController.GetComponent<MenuController>().ContinueFromPausedState();
						}
						
						GameObject leaderboardController = GameObject.FindGameObjectWithTag("LeaderboardController");
						if(leaderboardController)
						{
							leaderboardController.GetComponent<LeaderboardController>().ContinueFromPausedState();
						}
						
						DestroyObject(gameObject,0.1f);
						return;
					}
					else if (hit.transform.name == "QuitButton") // quit the game button
					{
						// Application.Quit closes a built player; in the editor it has no effect.
						Application.Quit();
						return;
					}
					else if (hit.transform.name == "ReviewButton") // go to rating url
					{
						
						
						GameObject gameController = GameObject.FindGameObjectWithTag("GameController");
						if(gameController)
						{
							gameController.GetComponent<GameController>().ContinueFromPausedState();
						}
						
						GameObject menuController = GameObject.FindGameObjectWithTag("MenuController");
						if(menuController)
						{
							menuController.GetComponent<MenuController>().ContinueFromPausedState();
						}
						
						GameObject leaderboardController = GameObject.FindGameObjectWithTag("LeaderboardController");
						if(leaderboardController)
						{
							leaderboardController.GetComponent<LeaderboardController>().ContinueFromPausedState();
						}
						
						// The dialog is scheduled for removal and the controllers have resumed
						// before the rating page is opened.
						DestroyObject(gameObject,0.1f);
						
						Utilities.GotoRating();
						return;
					}
				}
			}
		}
		
		// A release that reaches this point frees every Button-tagged object, so no button stays
		// pressed after the pointer lifts.
		GameObject[] allButtonsArray = GameObject.FindGameObjectsWithTag("Button");
		for (int i = 0 ; i < allButtonsArray.Length ; i++)
		{
			ButtonState buttonStateObject = allButtonsArray[i].GetComponent<ButtonState>();
			if (buttonStateObject != null)
			{
				buttonStateObject.TouchUp();	
			}
		}
	}
	
	/// <summary>
	/// A cancelled touch only releases buttons; the position is not used.
	/// </summary>
	void TouchCanceled(Vector3 position)
	{
		GameObject[] allButtonsArray = GameObject.FindGameObjectsWithTag("Button");
		for (int i = 0 ; i < allButtonsArray.Length ; i++)
		{
			ButtonState buttonStateObject = allButtonsArray[i].GetComponent<ButtonState>();
			if (buttonStateObject != null)
			{
				buttonStateObject.TouchUp();	
			}
		}	
	}
	
	
}

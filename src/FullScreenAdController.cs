/*
 * Shows a full-screen house ad on demand and closes it on Escape or a tap. While hidden, the
 * object is parked off-screen at x = -100. ShowAds(true) moves it to the main camera's x only when
 * it finds a prepared ad on the object tagged TGCustomAds. While m_bAdsDisplaying is set, Update
 * sends Escape and pointer input to TouchDownAt and TouchUpAt, which raycast into tagged buttons.
 * A tap on the close or image button hides the ad and reports the close back to TGCustomAds; the
 * image button opens the ad's link first.
 */
using UnityEngine;

public class FullScreenAdController : MonoBehaviour 
{
	public string m_imageRemoteLink;
	
	/// <summary>
	/// Link of the ad currently shown; ShowAds copies it from the prepared app and the image button
	/// opens it.
	/// </summary>
	public string m_appRemoteLink;

	public GameObject m_imageGO;
	
	/// <summary>
	/// Set once an ad has actually been shown; this class never clears it.
	/// </summary>
	public bool m_bAdsDisplayed;
	/// <summary>
	/// True only while an ad is on screen; Update ignores all input otherwise.
	/// </summary>
	public bool m_bAdsDisplaying;
	
	private TGCustomAds m_customAds;
	
	// Use this for initialization
	void Start () 
	{
		GameObject customizeAdsGO = GameObject.FindGameObjectWithTag("TGCustomAds");
		m_customAds = customizeAdsGO == null ? null : customizeAdsGO.GetComponent<TGCustomAds>();
		
		// Park off-screen at start so the ad stays hidden until ShowAds(true) succeeds.
		gameObject.transform.position = new Vector3(-100, gameObject.transform.position.y, gameObject.transform.position.z);
	}
	
	void Update()
	{
		if (m_bAdsDisplaying == false)
		   return;
		
		if(Input.GetKeyDown(KeyCode.Escape))
		{
			ShowAds(false);
			
			if (m_customAds != null)
			    m_customAds.OnCustomFullScreenAdClose();
			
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
					// Any pressed Button-tagged object hit here hides the ad, even one with
					// neither of the names below, which then reports no close.
					ShowAds(false);
					
					if (hit.transform.name == "CloseButton")
					{
						if (m_customAds != null)
					    	m_customAds.OnCustomFullScreenAdClose();	
					}
					else if (hit.transform.name == "FullScreenAdImageButton")
					{
						Utilities.OpenURL(m_appRemoteLink);
						
						if (m_customAds != null)
					    	m_customAds.OnCustomFullScreenAdClose();	
					}
					
				}
			}
		}
		
		// Every Button-tagged object is released afterwards, so a press whose release lands
		// elsewhere does not stay held.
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
	
	
	public void ShowAds(bool bShow)
	{
		
		m_bAdsDisplaying = bShow;
			
		if (bShow == true)
		{	
			bool bReadyToShow = false;
				
			GameObject customizeAdsGO = GameObject.FindGameObjectWithTag("TGCustomAds");
			if (customizeAdsGO != null)
			{
				TGCustomAds customAds = customizeAdsGO.GetComponent<TGCustomAds>();	
				// An ad is shown only when the ad source reports one ready and has an app chosen
				// for it; otherwise the block further down reverts to hidden.
				if (customAds.m_fullScreenAdsReady == true && customAds.m_appForFullScreenAd != null)
				{
					
					bReadyToShow = true;
					gameObject.transform.position = new Vector3(Camera.main.transform.position.x, gameObject.transform.position.y, gameObject.transform.position.z);
					
					m_bAdsDisplayed = true;
					
					m_imageGO.renderer.material.mainTexture = customAds.m_appForFullScreenAd.m_fullScreenImageTexture2D;
					// Both ButtonState texture fields receive the ad image as well as the
					// material.
					m_imageGO.GetComponent<ButtonState>().m_texture1 = customAds.m_appForFullScreenAd.m_fullScreenImageTexture2D;
					m_imageGO.GetComponent<ButtonState>().m_texture2 = customAds.m_appForFullScreenAd.m_fullScreenImageTexture2D;
					
					m_appRemoteLink = customAds.m_appForFullScreenAd.m_applink;

					// Clearing the ready flag and requesting the next ad means each prepared ad is
					// shown once; another ShowAds(true) finds nothing to show until the flag is
					// set again.
					customAds.m_fullScreenAdsReady = false;
					customAds.CacheNextFullScreenAds();
				}
			}		
			
			if (bReadyToShow == false)
			{
				// Undo the flag set at the top, so Update keeps ignoring input when nothing could
				// be shown.
				m_bAdsDisplaying = false;
				gameObject.transform.position = new Vector3(-100, gameObject.transform.position.y, gameObject.transform.position.z);
			}	
			
		}	
		else
		{
			gameObject.transform.position = new Vector3(-100, gameObject.transform.position.y, gameObject.transform.position.z);
		}
	}
	
}

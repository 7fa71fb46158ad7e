/*
 * Rotates through the apps with icons held by the object tagged TGCustomAds, showing each icon on
 * this renderer for m_interval seconds. A click whose raycast hits an object tagged TGAdTicker
 * opens the shown app's link. The renderer stays hidden until an app is available.
 */
using UnityEngine;

public class TGAdTicker : MonoBehaviour 
{
	public float m_interval = 2.0f;

	private TGApp m_currentApp;
	
	private TGCustomAds m_customAds;
	
	private bool m_bUpdated;
	
	/// <summary>
	/// Starts at zero, so the first Update already shows an app.
	/// </summary>
	private float m_timeToChange;
	
	private int m_index = -1;
	
	// Use this for initialization
	void Start () 
	{
		GameObject customizeAdsGO = GameObject.FindGameObjectWithTag("TGCustomAds");
		m_customAds = customizeAdsGO == null ? null : customizeAdsGO.GetComponent<TGCustomAds>();
		
		renderer.enabled = false;
	}
	
	// Update is called once per frame
	void Update () 
	{
		m_timeToChange -= Time.deltaTime;
		
		if (m_timeToChange < 0)
		{
			m_timeToChange = m_interval;
			
			if (m_customAds != null && m_customAds.m_appsWithIcon.Count > 0)
			{
				renderer.enabled = true;
				
				m_bUpdated = true;
				
				m_index++;
				
				// Wraps to the first app, also when the list has shrunk below the index.
				if ( m_index > m_customAds.m_appsWithIcon.Count - 1)
				{
					m_index = 0;
				}
				
				
				m_currentApp = m_customAds.m_appsWithIcon[m_index];
				
				renderer.material.mainTexture = m_currentApp.m_imageTexture2D;
			}
		}
		
		// Clicks are ignored until an app has been shown.
		if (m_bUpdated == false)
		{
			return;
		}
		
		if (Input.GetMouseButtonDown(0))
		{
			Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
			RaycastHit hit;
			
			if (Physics.Raycast(ray, out hit,1000))
			{
				if (hit.transform.tag == "TGAdTicker")
				{
				
					if (m_currentApp != null && m_currentApp.m_applink != null)
					{
						Utilities.OpenURL(m_currentApp.m_applink);
					}	
				}
			}
		}
		
	}
}

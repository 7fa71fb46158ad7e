using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The apps that the ads show, given in the scene in place of the ad server's list. Keeps the apps
/// that have an icon, caches the next full-screen ad in turn, and tells its delegate when a
/// full-screen ad is available, has started or has closed.
/// </summary>
public class TGCustomAds : MonoBehaviour
{
	public List<TGApp> m_apps = new List<TGApp>();
	public List<TGApp> m_appsWithIcon = new List<TGApp>();
	
	public FullScreenAdController m_fullScreenAdController;
	
	public bool m_fullScreenAdsReady = false;
	public TGApp m_appForFullScreenAd;
	
	private GameObject m_delegate;
	private int m_fullScreenAdIndex = -1;
	
	void Awake ()
	{
		foreach (TGApp app in m_apps)
		{
			if (app.m_imageTexture2D != null)
			{
				m_appsWithIcon.Add(app);
			}
		}
		
		CacheNextFullScreenAds();
	}
	
	public void SetDelegate(GameObject delegateGO)
	{
		m_delegate = delegateGO;
	}
	
	/// <summary>
	/// Takes the next app with a full-screen image after the last one cached, wrapping round.
	/// </summary>
	public void CacheNextFullScreenAds()
	{
		for (int i = 1; i <= m_apps.Count; ++i)
		{
			int index = (m_fullScreenAdIndex + i) % m_apps.Count;
			if (m_apps[index].m_fullScreenImageTexture2D != null)
			{
				m_fullScreenAdIndex = index;
				m_appForFullScreenAd = m_apps[index];
				m_fullScreenAdsReady = true;
				SendToDelegate("OnCustomFullScreenAdsAvailableFromTGCustomAds");
				return;
			}
		}
	}
	
	/// <summary>
	/// Shows the full-screen ad; where none could be shown, the delegate hears at once that it closed.
	/// </summary>
	public void ShowInterstitial()
	{
		if (m_fullScreenAdController != null)
		{
			m_fullScreenAdController.ShowAds(true);
			if (m_fullScreenAdController.m_bAdsDisplaying)
			{
				SendToDelegate("OnCustomCustomFullScreenAdsStartedFromTGCustomAds");
				return;
			}
		}
		
		SendToDelegate("OnCustomCustomFullScreenAdsClosedFromTGCustomAds");
	}
	
	public void OnCustomFullScreenAdClose()
	{
		SendToDelegate("OnCustomCustomFullScreenAdsClosedFromTGCustomAds");
	}
	
	void SendToDelegate(string message)
	{
		if (m_delegate != null)
		{
			m_delegate.SendMessage(message);
		}
	}
}

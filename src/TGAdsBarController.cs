using UnityEngine;

/// <summary>
/// A row of app buttons: each shows the icon of one app and opens its link when tapped; a button
/// with no app to show is hidden.
/// </summary>
public class TGAdsBarController : MonoBehaviour
{
	public GameObject[] m_buttons;
	
	private TGApp[] m_buttonApps;
	
	void Start ()
	{
		GameObject customizeAdsGO = GameObject.FindGameObjectWithTag("TGCustomAds");
		TGCustomAds customAds = customizeAdsGO == null ? null : customizeAdsGO.GetComponent<TGCustomAds>();
		
		m_buttonApps = new TGApp[m_buttons.Length];
		for (int i = 0; i < m_buttons.Length; i++)
		{
			if (customAds != null && i < customAds.m_appsWithIcon.Count)
			{
				m_buttonApps[i] = customAds.m_appsWithIcon[i];
				
				ButtonState buttonState = m_buttons[i].GetComponent<ButtonState>();
				buttonState.m_texture1 = m_buttonApps[i].m_imageTexture2D;
				buttonState.m_texture2 = m_buttonApps[i].m_imageTexture2D;
				m_buttons[i].renderer.material.mainTexture = m_buttonApps[i].m_imageTexture2D;
			}
			else
			{
				m_buttons[i].SetActive(false);
			}
		}
	}
	
	public void TappedOnButton(string buttonName)
	{
		for (int i = 0; i < m_buttons.Length; i++)
		{
			if (m_buttons[i].name == buttonName && m_buttonApps[i] != null)
			{
				Utilities.OpenURL(m_buttonApps[i].m_applink);
			}
		}
	}
}

using UnityEngine;

/// <summary>
/// One app that the ads show: its texts, its store link, its icon and its full-screen image.
/// </summary>
[System.Serializable]
public class TGApp
{
	public string m_title;
	public string m_description;
	public string m_applink;
	public Texture2D m_imageTexture2D;
	public Texture2D m_fullScreenImageTexture2D;
}

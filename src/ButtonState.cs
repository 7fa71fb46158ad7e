using UnityEngine;

/// <summary>
/// On every object tagged Button: the controllers press and release it, and its renderer shows
/// m_texture1 while released and m_texture2 while pressed.
/// </summary>
public class ButtonState : MonoBehaviour
{
	public bool m_bPressed = false;
	
	public Texture2D m_texture1;
	public Texture2D m_texture2;
	
	public void TouchDown()
	{
		m_bPressed = true;
		renderer.material.mainTexture = m_texture2;
	}
	
	public void TouchUp()
	{
		m_bPressed = false;
		renderer.material.mainTexture = m_texture1;
	}
}

/*
 * Moves an obstacle around the object tagged PlanetSun each physics step unless m_stopMovement is
 * set, optionally bobbing it in and out.
 */
using UnityEngine;

public class obstaclesScript : MonoBehaviour 
{
	private GameObject m_sun;
	
	public float m_speed;
	
	public bool m_stopMovement = false;

	public bool m_bMoveUpAndDown = false;
	public float m_moveUpAndDownSpeed = 1.5f;
	public float m_upLimitFromCore = 14.5f;
	public float m_downLimitFromCore = 12.6f;
	
	private float direction = 1;
	
	private Vector3 m_moveUpAndDownTranslation = Vector3.zero;

	void Start () 
	{
		m_sun = GameObject.FindGameObjectWithTag("PlanetSun");
	}

	void FixedUpdate () 
	{
		if (m_stopMovement == false)
		{
			// Orbits about the Z axis through the sun at m_speed degrees per second.
			transform.RotateAround(m_sun.transform.position, Vector3.forward, m_speed * Time.deltaTime );
			
			if (m_bMoveUpAndDown)
			{
				m_moveUpAndDownTranslation.x = m_moveUpAndDownSpeed * Time.deltaTime * direction;
				m_moveUpAndDownTranslation.y = m_moveUpAndDownSpeed * Time.deltaTime * direction;
	            
				transform.Translate(m_moveUpAndDownTranslation, Space.Self);

				// Direction flips to -1 once the distance from the sun exceeds m_upLimitFromCore
				// and back to 1 once it falls below m_downLimitFromCore.
				if (direction == 1 && Vector3.Distance(transform.position, m_sun.transform.position) > m_upLimitFromCore) 
				{
					direction = -1;
				} 
				else if (direction == -1 && Vector3.Distance(transform.position, m_sun.transform.position) < m_downLimitFromCore)  
				{
					direction = 1;
				}
			}
		}
	}
	
	
}// class

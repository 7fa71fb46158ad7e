/*
 * Controls the player: a left click pushes it upward, and hitting an obstacle hides it, bursts it
 * into pieces and reports game over.
 */
using UnityEngine;

public class playerScript : MonoBehaviour 
{

	//==================================
	//PUBLIC VARIABLES  
	//==================================
	public float m_yForce = 325;
	
	public AudioClip m_jumpAudioClip;
	
	public AudioClip m_deathAudioClip;
	
	public bool m_stopMovement = false;

	public bool m_fall = false;
	
	public GameObject[] m_smallPieces;
	
	private GameObject m_smallPiecesParent;
	
	

		//==================================
		//PRIVATE VARIABLES  
		//==================================
	private Vector3 m_force = Vector3.zero;


	void Start () 
	{
		// The first piece's parent is moved and shown as a whole on a crash and stays hidden until
		// then.
		m_smallPiecesParent = m_smallPieces[0].transform.parent.gameObject;
		
		m_smallPiecesParent.SetActive(false);
	}

	void FixedUpdate () 
	{
		// Jumps are accepted only after the first physics step has set m_fall.
		if(!m_fall)
		{
			m_fall = true;
			
		}
	}
	
	void Update()
	{
		HandleTouchActions();
	}

	void OnCollisionEnter(Collision collision)
	{
		if(collision.collider.tag == "Obstacle")
		{
		   renderer.enabled = false;
			
			if(SoundManager.IsSoundEnabled())
			   audio.PlayOneShot(m_deathAudioClip,0.7f);
			
			// The pieces appear where the player was.
			m_smallPiecesParent.transform.position = transform.position;
			
			m_smallPiecesParent.SetActive(true);
			
			// Each piece gets its own push from this reused vector; components not reassigned
			// carry over, so piece 4 gets (30, 20) and piece 6 gets (25, 30).
			Vector2 force = Vector2.zero;
			
			force.x = -20;
			force.y = 30;
			
			m_smallPieces[0].rigidbody.AddForce(force);
			
			force.x = 20;
			force.y = 30;

			
			m_smallPieces[1].rigidbody.AddForce(force);
			
			force.x = -20;
			force.y = 25;

			
			m_smallPieces[2].rigidbody.AddForce(force);
			
			force.x = -30;
			force.y = 20;

			
			m_smallPieces[3].rigidbody.AddForce(force);
			
			force.x = 30;
			
			m_smallPieces[4].rigidbody.AddForce(force);
			
			force.x = 25;
			force.y = 30;

			
			m_smallPieces[5].rigidbody.AddForce(force);
			
			force.x = 25;
			
			m_smallPieces[6].rigidbody.AddForce(force);
			
			force.x = 30;
			force.y = 20;

			
			m_smallPieces[7].rigidbody.AddForce(force);
			
			force.x = -20;
			force.y = 20;

			
			m_smallPieces[8].rigidbody.AddForce(force);
			
			GameObject.FindGameObjectWithTag("GameController").GetComponent<GameController>().ShowGameOver();
		}
	}
	
	void HandleTouchActions()
	{
		//only if move is enabled
		//here we handle the input or touch events
		if(!m_stopMovement && m_fall)
		{
			if(Input.GetMouseButtonDown(0))
			{
				// Only the y component is ever set, so each click adds a straight upward force of
				// m_yForce.
				m_force.y = m_yForce;
			    rigidbody.AddForce(m_force);
				if(SoundManager.IsSoundEnabled())
				     audio.PlayOneShot(m_jumpAudioClip,0.7f);

				
			}
		}
	}

} //class

/*
 * Runs the gameplay scene: it spawns randomly chosen obstacle prefabs on a repeating timer, gives
 * each one the current speed, and raises that speed as the score advances. Each frame, Update
 * turns the sun. Unless the game is paused or over, it then checks Escape/Menu, adjusts speed and
 * routes touch or mouse input to buttons. Pausing sets m_bPause and freezes tagged obstacles and
 * the player through their m_stopMovement flags, and ContinueFromPausedState reverses it.
 * ShowGameOver stores the score in preferences and loads the Leaderboard scene a second later.
 */
using UnityEngine;



public class GameController : MonoBehaviour, LevelInfo
{
	/// <summary>
	/// Degrees per second the sun turns about the world Z axis; Update keeps turning it even while
	/// paused or after game over.
	/// </summary>
	public float m_sunRotationSpeed = 30.0f;
	public float m_startSpeed = 70.0f;
	
	public AudioClip m_buttonAudioClip;

	public GameObject m_ratingScreenPrefab;
	public GameObject m_pauseScreenPrefab;
	public GameObject[] m_obstaclePrefabs;
	public GameObject m_pauseButton;
	public GameObject m_soundButton;
	public GameObject m_sun;

	/// <summary>
	/// InvokeRepeating reads this once in Start, so changing it later does not change the spawn
	/// interval.
	/// </summary>
	public float spawnTime = 2.5f;
	
	private bool m_bPause = false;
	private bool m_bGameOver = false;
	/// <summary>
	/// Each obstacle gets this value when it spawns; obstacles already spawned keep the value they
	/// were given.
	/// </summary>
	private float m_currentSpeed;
	public TextMesh m_bestScoreTM;
	public int m_bestScore = 0;
	
	// Use this for initialization
	void Start ()
	{
		// Only the x values of the top corners are used below.
		Vector3 rightTopScreenPos = Camera.main.ScreenToWorldPoint( new Vector3(Camera.main.pixelWidth, Camera.main.pixelHeight, 0));
		Vector3 leftTopScreenPos = Camera.main.ScreenToWorldPoint( new Vector3(0, Camera.main.pixelHeight, 0));
		
		// Places the pause button 1.63 world units in from the right screen edge and the score
		// label 0.63 in from the left, keeping their own y and z.
		m_pauseButton.transform.position = new Vector3(rightTopScreenPos.x - 1.63f, m_pauseButton.transform.position.y, m_pauseButton.transform.position.z);
		m_bestScoreTM.transform.position = new Vector3(leftTopScreenPos.x + 0.63f, m_bestScoreTM.transform.position.y, m_bestScoreTM.transform.position.z);
		// Shows the score stored under TGHighScore0Score, the first entry the leaderboard writes,
		// or 0 if it is not set.
		m_bestScoreTM.text = "Best Score : " + PreviewLabs.PlayerPrefs.GetInt("TGHighScore"+0+"Score",0);

		m_currentSpeed = m_startSpeed;
		// The first spawn comes after 0.2 s, then one every spawnTime seconds (2.5 by default).
		InvokeRepeating("SpawnNewObstacle", 0.2f, spawnTime);
		
		if (SoundManager.IsSoundEnabled()) 
		{
			audio.Play ();
		}
		else
		{
			audio.Stop ();
		}
	}
	
	void SpawnNewObstacle()
	{
		// The repeating timer keeps firing while paused; this check only skips the spawn.
		if (m_bPause)
		{
			return ;
		}
		
		
		
		GameObject obstacleToSpawn = m_obstaclePrefabs[TGUnityUtilities.RandomNumber(0, m_obstaclePrefabs.Length-1)];
		
		
		GameObject copy = (GameObject)Object.Instantiate(obstacleToSpawn, obstacleToSpawn.transform.position, obstacleToSpawn.transform.rotation);
		// The obstacle takes the speed as it is at this moment.
		copy.GetComponent<obstaclesScript> ().m_speed = m_currentSpeed;
	}
	
	// Update is called once per frame
	void Update ()
	{
		m_sun.transform.Rotate(Vector3.forward * Time.deltaTime * m_sunRotationSpeed, Space.World);
		
		
		// The sun rotation above runs regardless; everything below waits until the game resumes or
		// the scene changes.
		if (m_bPause || m_bGameOver)
		{
			return;
		}
		
		// Escape or the Menu key freezes play and opens the rating screen rather than the pause
		// screen.
		if (Input.GetKeyDown(KeyCode.Escape) || Input.GetKeyDown(KeyCode.Menu))
		{
			StopAllActions();
			m_bPause = true;
			Instantiate(m_ratingScreenPrefab, m_ratingScreenPrefab.transform.position, m_ratingScreenPrefab.transform.rotation);
			return;
		}
		
		varySpeed();
		
		HandleTouchActions();
	}
	
	void StopAllActions()
	{
		GameObject[] objs = GameObject.FindGameObjectsWithTag("Obstacle");
		for (int i = 0; i < objs.Length; ++i)
		{
			GameObject obj = objs[i];
			// Skips entries that Unity reports as destroyed.
			if (obj)
			{
				obj.GetComponent<obstaclesScript>().m_stopMovement = true;
			}
		}
		
		GameObject.FindGameObjectWithTag("Player").GetComponent<playerScript>().m_stopMovement = true;
	}
	
	void StartAllActions()
	{
		GameObject[] objs = GameObject.FindGameObjectsWithTag("Obstacle");
		foreach (GameObject obj in objs)
		{
			obj.GetComponent<obstaclesScript>().m_stopMovement = false;
		}
		
		GameObject.FindGameObjectWithTag("Player").GetComponent<playerScript>().m_stopMovement = false;
	}
	
	void HandleTouchActions()
	{
		// On mobile players only the first touch is read; other platforms use the left mouse
		// button, which has no cancel path.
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
		// Rays reach 1000 units, and only hits tagged Button react.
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
					// The click sound plays at the origin's x and y, at the camera's depth.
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
				// The action fires only if TouchDownAt already marked this same button as pressed,
				// so a press must start on the button it ends on.
				if (buttonScript.m_bPressed)
				{
					if(hit.transform.name == "PauseButton")
					{
						GameObject.FindGameObjectWithTag("Player").GetComponent<playerScript>().m_stopMovement = true;
						StopAllActions();
						m_bPause = true;
						Instantiate(m_pauseScreenPrefab, m_pauseScreenPrefab.transform.position, m_pauseScreenPrefab.transform.rotation);
					}
					else if(hit.transform.name == "SoundButton")
					{
						// Flips the global sound setting, then starts or stops this scene's
						// background audio to match.
						SoundManager.SetSoundEnabled(!SoundManager.IsSoundEnabled());
						WorkOnBackgroundSounds();
					}
				}
			}
		}
		
		// Every button is released after any mouse-up or touch end, whether or not the ray hit
		// one.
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
	
	/// <summary>
	/// Satisfies LevelInfo with an empty string.
	/// </summary>
	public string GetAsString()
	{
		return string.Empty;
	}
	
	/// <summary>
	/// The help screen calls this when it closes; the pause flag is cleared so Update resumes
	/// handling on the next frame.
	/// </summary>
	public void ContinueFromPausedState()
	{
		m_bPause = false;
		StartAllActions();
		GameObject.FindGameObjectWithTag("Player").GetComponent<playerScript>().m_stopMovement = false;
	} 
	
	public void ShowGameOver()
	{
		// Calls after the first do nothing, so the score is saved and the scene load is scheduled
		// only once.
		if (m_bGameOver)
		{
			return;
		}

		m_bGameOver = true;
		ScoreScript score = GameObject.FindGameObjectWithTag("ScorePoint").GetComponent<ScoreScript>();
		// The leaderboard reads CurrentScore to insert the run and ShowReplay to keep its replay
		// button in place.
		PreviewLabs.PlayerPrefs.SetString("CurrentScore", string.Empty + score.m_score);
		PreviewLabs.PlayerPrefs.SetInt("ShowReplay",1);
		PreviewLabs.PlayerPrefs.Flush();
		
		Invoke("LoadLeaderboard", 1.0f);
	}
	
	void LoadLeaderboard()
	{
		Application.LoadLevel("Leaderboard");
	}
	
	public void WorkOnBackgroundSounds()
	{
		if (SoundManager.IsSoundEnabled()) 
		{
			audio.Play ();
		}
		else
		{
			audio.Stop ();
		}
	}

    public void OnApplicationQuit() {
        Utilities.EndSessionLog();
    }

    void varySpeed() {
        int currentscore = GameObject.FindGameObjectWithTag("ScorePoint").GetComponent<ScoreScript>().m_score;
        // Adds 0.02 on every frame the score sits on a nonzero multiple of 5 no larger than 100,
        // so the gain per step depends on how many frames the score stays there; for example,
        // score 10 held for 30 frames adds 0.6.
        if (currentscore != 0 && currentscore % 5 == 0 && currentscore <= 100) {
            m_currentSpeed += 0.02f;
        }
    }

}

/*
 * Shows a ten-row high score table after a run, merging the score left by
 * GameController.ShowGameOver into the stored list and saving the result to PreviewLabs
 * preferences. Rows start hidden and appear one every 0.1 s, and a newly inserted row blinks by
 * cycling its alpha. Buttons replay, return to the menu, share, rate or open global scores. Replay
 * and menu first try an interstitial through TGCustomAds, and its close callback then performs the
 * scene change recorded in m_nextscreen.
 */
using UnityEngine;
using System.Collections;

public class LeaderboardController : MonoBehaviour {

	public AudioClip m_buttonAudioClip;
	public AudioClip m_gameOverSoundAudioClip;
	
	/// <summary>
	/// Display rows that Start and Update index in step with the lists, which hold at least ten
	/// entries.
	/// </summary>
	public TextMesh[] m_names = new TextMesh[ 10 ];
	public TextMesh[] m_scores = new TextMesh[ 10 ];

	
	public GameObject m_ratingScreenPrefab;
	
	/// <summary>
	/// Parallel lists: index i in each describes the same row.
	/// </summary>
	private ArrayList m_listScores = new ArrayList();
	private ArrayList m_listNames = new ArrayList();

	/// <summary>
	/// Row of the score just inserted, or -1 when the run did not enter the table.
	/// </summary>
	private int m_currentlyInsertedIndex = -1;
	
	
	public TGAdsBarController m_adsBarController;
	public GameObject m_globalScoreButton;

	
	/// <summary>
	/// Index of the next row to reveal and the seconds left until it appears.
	/// </summary>
	private int m_enablingIndex = 0;
	private float m_enablingWaitTime = 0;
	
	private Color m_currentRowColor;
	
	private bool m_bPause = false;

	private TGCustomAds m_customAds;
	/// <summary>
	/// 1 means Menu and 2 means GamePlay; MoveToNextScreen ignores any other value.
	/// </summary>
	private int m_nextscreen;
	// Use this for initialization
	void Start () {
		//initialize custom ads
		GameObject tGCustomAdsGameObject = GameObject.FindGameObjectWithTag("TGCustomAds");
		m_customAds = (tGCustomAdsGameObject == null) ? null : tGCustomAdsGameObject.GetComponent<TGCustomAds>();
		if (m_customAds != null)
		{
			// Registers this object so the ads component can call the OnCustom methods below.
			m_customAds.SetDelegate(gameObject);
		}

		if (m_globalScoreButton != null)
		{
			m_globalScoreButton.SetActive(false);
		}

		m_currentRowColor = new Color(1,1,1,1);	
		
		
		for (int i = 0; i < m_names.Length; ++i)
		{
			m_names[i].renderer.enabled = false;
			m_scores[i].renderer.enabled = false;
		}
		
		// Seeds ten items so LoadScoresFromPrefs can assign by index; the ArrayList setter throws
		// for an index at or past Count.
		for (int i = 0; i < 10; ++i)
		{
			m_listNames.Add("Your Name");
			m_listScores.Add(0);
		}
		
		LoadScoresFromPrefs();
		
		int currentscore = 0;
		if (PreviewLabs.PlayerPrefs.GetString("CurrentScore") != null)
		{
			if (SoundManager.IsSoundEnabled()) 
			{
				AudioSource.PlayClipAtPoint(m_gameOverSoundAudioClip, new Vector3(0, 0, Camera.main.transform.position.z));
			}
			// Convert.ToInt32 throws FormatException if the stored text is not an integer.
			currentscore = System.Convert.ToInt32 (PreviewLabs.PlayerPrefs.GetString ("CurrentScore"));
			if (currentscore > 0)
			{
				for (int i = 0; i < m_listScores.Count; ++i)
				{
					// Inserts above the first entry the run strictly beats, so ties rank below
					// existing scores. For example, with stored 50, 40, 30 a run of 45 lands at
					// index 1, pushing 40 down and the old tenth entry to index 10, which is never
					// saved.
					if (currentscore > (int)m_listScores[i])
					{
						m_listNames.Insert(i, "Your Name");
						m_listScores.Insert(i, currentscore);
						m_currentlyInsertedIndex = i;
						break;
					}
				}
				// Resetting to 0 keeps the same run from being inserted again when this scene
				// reloads.
				PreviewLabs.PlayerPrefs.SetString("CurrentScore", string.Empty +0);
				SaveScoresIntoPrefs();	
			}
		}
		
		// Reloads from preferences, which replaces every name with its rank number (1 to 10)
		// before display.
		LoadScoresFromPrefs();
		
		for (int i = 0; i < m_names.Length; ++i)
		{
			m_names[i].text = (string)m_listNames[i];
			m_scores[i].text = string.Empty + m_listScores[i];
		}
		ShowHideButtons();
	}
	
	void OnDisable()
	{
		if (m_customAds != null)
		{
			// Clears the delegate set in Start.
			m_customAds.SetDelegate(null);
		}
	}
	
	public void ShowHideButtons()
	{
		// ShowReplay is 0 when no run has set it, and the replay button is then moved out to x =
		// -100.
		if (PreviewLabs.PlayerPrefs.GetInt("ShowReplay",0) == 0)
		{
			GameObject[] objs = GameObject.FindGameObjectsWithTag("Button");
			for (int i = 0; i < objs.Length; ++i)
			{
				if (objs[i].name == "MenuButton")
					continue;
				
				if (objs[i].name == "ReplayButton")
				{
					objs[i].transform.position = new Vector3(-100, objs[i].transform.position.y, objs[i].transform.position.z);
				}
			}
		}
	}

	// Update is called once per frame
	void Update ()
	{
		if (m_bPause)
		{
			return;
		}
		
		if (Input.GetKeyDown(KeyCode.Escape) || Input.GetKeyDown(KeyCode.Menu))
		{
			m_bPause = true;
			m_nextscreen = 2;
			EnableScoreLines(false);
			Instantiate(m_ratingScreenPrefab, m_ratingScreenPrefab.transform.position, m_ratingScreenPrefab.transform.rotation);
			return;
		}
		
		HandleTouchActions();
		
		if (m_enablingIndex < m_names.Length)
		{
			// The wait starts at 0, so the first row appears on the first unpaused frame and each
			// later row 0.1 s after the one before.
			m_enablingWaitTime -= Time.deltaTime;
			if (m_enablingWaitTime < 0)
			{
				m_names[m_enablingIndex].renderer.enabled = true;
				m_scores[m_enablingIndex].renderer.enabled = true;
				
				m_enablingIndex++;
				m_enablingWaitTime = 0.1f;
			}
		}
		
		if (m_currentlyInsertedIndex >= 0)
		{
			// Alpha starts at 1, so the first frame wraps it to 0; it then climbs 0.01 per frame,
			// which makes a blink of about 100 frames.
			m_currentRowColor.a += 0.01f;
			if (m_currentRowColor.a > 1)
			{
				m_currentRowColor.a = 0;
			}
			m_names[m_currentlyInsertedIndex].renderer.material.color = m_currentRowColor;
			m_scores[m_currentlyInsertedIndex].renderer.material.color = m_currentRowColor;
		}
	}
	
	
	void SaveScoresChangesFromUI()
	{
		for (int i = 0; i < 10; ++i)
		{
			m_listNames[i] = m_names[i].text;
			// Each score row's text must parse as an integer.
			m_listScores[i] = System.Convert.ToInt32 (m_scores[i].text);
		}
		
		SaveScoresIntoPrefs();
	}
	
	void LoadScoresFromPrefs()
	{
		for (int i = 0; i < 10; ++i)
		{			
			m_listNames[i] = string.Empty +(i+1);
			// Missing keys read as 0; names stored by SaveScoresIntoPrefs are not read back here.
			m_listScores[i] = PreviewLabs.PlayerPrefs.GetInt("TGHighScore"+i+"Score",0);
		}
	}
	
	void SaveScoresIntoPrefs()
	{
		for (int i = 0; i < 10; ++i)
		{	
			// Only the first ten entries are written, so an eleventh pushed down by an insert
			// drops out.
			PreviewLabs.PlayerPrefs.SetString("TGHighScore"+i+"Name",(string)m_listNames[i]);
			PreviewLabs.PlayerPrefs.SetInt("TGHighScore"+i+"Score",(int)m_listScores[i]);
		}
		PreviewLabs.PlayerPrefs.Flush();
	}
	
	void HandleTouchActions()
	{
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
		Ray ray = Camera.main.ScreenPointToRay(position);
		RaycastHit hit;
		
		if (Physics.Raycast(ray, out hit, 1000))
		{
			if (hit.transform.tag == "Button")
			{
				if (SoundManager.IsSoundEnabled()) 
				{
					AudioSource.PlayClipAtPoint(m_buttonAudioClip, new Vector3(0, 0, Camera.main.transform.position.z));
				}
				ButtonState buttonScript = hit.transform.GetComponent<ButtonState>();			
				buttonScript.TouchDown();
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
				if (buttonScript.m_bPressed)
				{
					if (hit.transform.name == "ReplayButton")
					{
						m_nextscreen = 2;
						// With an ads component the scene change waits for its closed callback;
						// without one it happens now.
						if(m_customAds != null)
						{
						   m_customAds.ShowInterstitial();
						}
						else
						{
						   MoveToNextScreen();
						}

					}
					else if (hit.transform.name == "MenuButton")
					{
						m_nextscreen = 1;
						if(m_customAds != null)
						{
						   m_customAds.ShowInterstitial();
						}
						else
						{
						   MoveToNextScreen();
						}
					}
					else if (hit.transform.name == "ShareButton")
					{
						Utilities.Share("Have Fun Filled Adventure in Despicable Rider. ");
					}
					else if (hit.transform.name == "RateButton")
					{
						Utilities.GotoRating();
					}
					else if(hit.transform.name == "GlobalScoresButton")
					{
						Utilities.ShowLeaderBoard(0);
					}
					else if (m_adsBarController != null)
                    {
                        m_adsBarController.TappedOnButton(hit.transform.name);
                    }
				}
			}
		}
		
		// Releases all buttons after every release, whether or not the ray hit one.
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
	
	public void ContinueFromPausedState()
	{
		m_bPause = false;
		// Shows every row, including any the timed reveal had not reached yet.
		EnableScoreLines( true);
	}
	
	void EnableScoreLines(bool bEnable)
	{
		for (int i = 0; i < m_names.Length; ++i)
		{
			m_names[i].renderer.enabled = bEnable;
			m_scores[i].renderer.enabled = bEnable;
		}
	}

	public void OnApplicationQuit() {
		Utilities.EndSessionLog();
	}
	
	void MoveToNextScreen()
	{
		if(m_nextscreen == 1)
		{     
		   Application.LoadLevel("Menu");
		}
		else if(m_nextscreen == 2)
		{
		   Application.LoadLevel("GamePlay");
		}
	}
	
	public void OnCustomFullScreenAdsAvailableFromTGCustomAds()
	{
		
	}
	
	public void OnCustomCustomFullScreenAdsStartedFromTGCustomAds()
	{
		// Pausing blocks input, row reveal and blinking while the interstitial is showing.
		m_bPause = true;
	}
	
	public void OnCustomCustomFullScreenAdsClosedFromTGCustomAds()
	{
		// Performs the scene change chosen by the Replay or Menu button.
		MoveToNextScreen();
	}

	
}

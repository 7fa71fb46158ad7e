/*
 * Builds every level and prefab in code: Register maps each level name to a builder, and Host.Step
 * runs that builder after clearing the old scene. Each builder starts with Common, then places
 * objects through Make; Button and Text add the parts the controllers look for. The rating, help
 * and obstacle trees go to Host.MarkPrefab, so they act only through copies. Fields are set right
 * after AddComponent, before a later Step runs Awake and Start on them.
 */
using UnityEngine;

/// <summary>
/// Builds the game's levels and prefabs in code, with the fields that a scene would set. Art is a
/// blank placeholder, and the apps that the ad server would list are given to TGCustomAds here.
/// </summary>
public static class Scenes
{
	/// <summary>
	/// The keys must match the names passed to Application.LoadLevel, because Host.Step indexes
	/// Levels with the pending name, and a missing key throws KeyNotFoundException.
	/// </summary>
	public static void Register()
	{
		Host.Levels["Menu"] = Menu;
		Host.Levels["GamePlay"] = GamePlay;
		Host.Levels["Leaderboard"] = Leaderboard;
	}
	
	/// <summary>
	/// Every object gets a Renderer, because ButtonState, TGAdsBarController and the logo setup all
	/// use renderer.material.
	/// </summary>
	static GameObject Make(string name, float x, float y, float z = 0, GameObject parent = null, string tag = "Untagged")
	{
		GameObject go = new GameObject(name);
		go.tag = tag;
		go.AddComponent<Renderer>();
		if (parent != null)
		{
			go.transform.parent = parent.transform;
		}
		// This is set after parenting, so it is relative to the parent: AdButton1 at local (-1.5,
		// 0) under AdsBar at (0, -4.2) ends up at (-1.5, -4.2).
		go.transform.localPosition = new Vector3(x, y, z);
		return go;
	}
	
	/// <summary>
	/// MenuController's raycast finds the button through its Button tag and BoxCollider. The
	/// textures are named after the object, so PlayButton shows PlayButton while released and
	/// PlayButtonPressed while pressed.
	/// </summary>
	static GameObject Button(string name, float x, float y, float z = 0, GameObject parent = null)
	{
		GameObject go = Make(name, x, y, z, parent, "Button");
		go.AddComponent<BoxCollider>();
		ButtonState buttonState = go.AddComponent<ButtonState>();
		buttonState.m_texture1 = Art(name);
		buttonState.m_texture2 = Art(name + "Pressed");
		return go;
	}
	
	static TextMesh Text(string name, string text, float x, float y, GameObject parent = null)
	{
		TextMesh textMesh = Make(name, x, y, 0, parent).AddComponent<TextMesh>();
		textMesh.text = text;
		return textMesh;
	}
	
	static Texture2D Art(string name)
	{
		return new Texture2D(1, 1) { name = name };
	}
	
	static AudioClip Clip(string name)
	{
		return new AudioClip { name = name };
	}
	
	// Every level: the camera and the apps for the ads.
	static TGCustomAds Common()
	{
		// The MainCamera tag lets Camera.main find this camera, which raycasts and Host.Tap both
		// use.
		Make("Main Camera", 0, 0, -10, null, "MainCamera").AddComponent<Camera>();
		// TGAdsBarController finds this component through its tag. The apps must be in m_apps
		// before Awake copies the ones with an icon into m_appsWithIcon, and Host.Step only runs
		// Awake on a later frame.
		TGCustomAds ads = Make("TGCustomAds", 0, 0, 0, null, "TGCustomAds").AddComponent<TGCustomAds>();
		ads.m_apps.Add(new TGApp { m_title = "Tower of Blocks Deluxe Edition", m_description = "Stack the blocks high", m_applink = "market://details?id=com.example.tower", m_imageTexture2D = Art("TowerIcon"), m_fullScreenImageTexture2D = Art("TowerAd") });
		ads.m_apps.Add(new TGApp { m_title = "River Hop", m_description = "Hop from stone to stone across the river", m_applink = "market://details?id=com.example.hop", m_imageTexture2D = Art("HopIcon"), m_fullScreenImageTexture2D = Art("HopAd") });
		// This app has no icon and no full-screen image. It is left out of m_appsWithIcon and
		// skipped by CacheNextFullScreenAds, so the cached ads alternate between index 0 and index
		// 1, and the search wraps past index 2 back to 0.
		ads.m_apps.Add(new TGApp { m_title = "Word Garden", m_description = "Grow words", m_applink = "market://details?id=com.example.garden" });
		return ads;
	}
	
	/// <summary>
	/// MenuController.TouchUpAt acts on these four button names.
	/// </summary>
	static void Menu()
	{
		Common();
		MenuController menu = Make("MenuController", 0, 0, 0, null, "MenuController").AddComponent<MenuController>();
		menu.m_buttonAudioClip = Clip("button");
		menu.m_ratingScreenPrefab = RatingScreen();
		menu.m_helpScreenPrefab = HelpScreen();
		Button("PlayButton", 0, 0);
		Button("HelpButton", -4, -3);
		Button("SoundButton", 0, -3);
		Button("LeaderboardButton", 4, -3);
		
		// The ticker has a collider but not the Button tag, so MenuController's touch handling
		// ignores it.
		GameObject ticker = Make("AdTicker", 6, 3.5f, 0, null, "TGAdTicker");
		ticker.AddComponent<BoxCollider>();
		ticker.AddComponent<TGAdTicker>();
		
		Make("BackWork", 0, 0).AddComponent<BackWork>();
		GameObject logo = Make("Logo", 0, 3);
		SpriteSheetAnimation animation = logo.AddComponent<SpriteSheetAnimation>();
		animation.material = logo.renderer.material;
		// BackWork parses the text asset at this Resources path once and caches it. A frame name
		// that matches no sprite's n attribute gets an all-zero Rect from GetRectFor.
		animation.atlasFilePath = "logo";
		animation.imageFileName = new string[] { "logo0.png", "logo1.png", "logo2.png", "logo3.png" };
		animation.m_animationIndexRanges = new Vector3[] { new Vector3(0, 3, 4) };
		animation.enableAnimation = true;
	}
	
	// The sun sits below the screen; obstacles orbit it 13 units out, and the player stands on
	// that orbit at its top.
	static void GamePlay()
	{
		Common();
		// The player at (0, 3) stands 13 units above this centre, and that distance sets the orbit
		// radius.
		GameObject sun = Make("Sun", 0, -10, 0, null, "PlanetSun");
		sun.transform.localScale = new Vector3(24, 24, 1);
		GameObject ground = Make("Ground", 0, 2, 0);
		ground.transform.localScale = new Vector3(4, 1, 1);
		ground.AddComponent<BoxCollider>();
		
		GameObject player = Make("Player", 0, 3, 0, null, "Player");
		player.AddComponent<Rigidbody>();
		player.AddComponent<BoxCollider>();
		player.AddComponent<AudioSource>();
		playerScript playerScript = player.AddComponent<playerScript>();
		playerScript.m_jumpAudioClip = Clip("jump");
		playerScript.m_deathAudioClip = Clip("death");
		playerScript.m_smallPieces = new GameObject[9];
		GameObject pieces = Make("PlayerPieces", 0, 3);
		for (int i = 0; i < 9; i++)
		{
			playerScript.m_smallPieces[i] = Make("PlayerPiece" + i, 0, 0, 0, pieces);
			playerScript.m_smallPieces[i].AddComponent<Rigidbody>();
		}
		
		// 100 degrees round the orbit, just past the player.
		GameObject scorePoint = Make("ScorePoint", -2.26f, 2.8f, 0, null, "ScorePoint");
		// (-2.26, 2.8) is 13 units from the sun: 2.26² + 12.8² ≈ 169.
		scorePoint.transform.localScale = new Vector3(0.5f, 4, 1);
		// The trigger lets obstacles pass through while ScoreScript's OnTriggerEnter counts each
		// one. ScoreScript writes into this object's TextMesh, which starts at "0" to match
		// m_score.
		scorePoint.AddComponent<BoxCollider>().isTrigger = true;
		scorePoint.AddComponent<TextMesh>().text = "0";
		scorePoint.AddComponent<ScoreScript>();
		
		GameObject controllerGO = Make("GameController", 0, 0, 0, null, "GameController");
		controllerGO.AddComponent<AudioSource>().clip = Clip("music");
		GameController controller = controllerGO.AddComponent<GameController>();
		controller.m_buttonAudioClip = Clip("button");
		controller.m_ratingScreenPrefab = RatingScreen();
		controller.m_pauseScreenPrefab = HelpScreen();
		controller.m_obstaclePrefabs = new GameObject[] { Obstacle("Obstacle", false), Obstacle("MovingObstacle", true) };
		// At z -1 the buttons sit between the camera at z -10 and the play field at z 0, so a ray
		// hits them first.
		controller.m_pauseButton = Button("PauseButton", 6, 4, -1);
		controller.m_soundButton = Button("SoundButton", 4, 4, -1);
		controller.m_sun = sun;
		controller.m_bestScoreTM = Text("BestScore", "", -7, 4);
	}
	
	// Spawns on the orbit 45 degrees before the player, just past the screen's right edge; the
	// moving one's local x and y point away from the sun.
	static GameObject Obstacle(string name, bool bMoveUpAndDown)
	{
		// 9.19² + 9.19² ≈ 169, so this point lies on the 13-unit orbit around the sun at (0, -10).
		GameObject obstacle = Make(name, 9.19f, -0.81f, 0, null, "Obstacle");
		obstacle.AddComponent<Rigidbody>().isKinematic = true;
		obstacle.AddComponent<BoxCollider>();
		obstacle.AddComponent<obstaclesScript>().m_bMoveUpAndDown = bMoveUpAndDown;
		// Once out of the live scene, only copies made by Instantiate get Awake, Start and Update
		// from Host.Step.
		Host.MarkPrefab(obstacle);
		return obstacle;
	}
	
	static void Leaderboard()
	{
		TGCustomAds ads = Common();
		LeaderboardController board = Make("LeaderboardController", 0, 0, 0, null, "LeaderboardController").AddComponent<LeaderboardController>();
		board.m_buttonAudioClip = Clip("button");
		board.m_gameOverSoundAudioClip = Clip("gameover");
		board.m_ratingScreenPrefab = RatingScreen();
		// Ten rows, 0.6 apart, running from y 3.6 down to 3.6 - 0.6 × 9 = -1.8.
		for (int i = 0; i < 10; i++)
		{
			board.m_names[i] = Text("Name" + (i + 1), "", -2, 3.6f - 0.6f * i);
			board.m_scores[i] = Text("Score" + (i + 1), "", 2, 3.6f - 0.6f * i);
		}
		Button("ReplayButton", -6, -2);
		Button("MenuButton", -6, -4);
		Button("ShareButton", 6, -2);
		Button("RateButton", 6, 0);
		Button("GlobalScoresButton", 6, 2);
		
		GameObject bar = Make("AdsBar", 0, -4.2f);
		board.m_adsBarController = bar.AddComponent<TGAdsBarController>();
		// There are three slots but only two apps with an icon, so TGAdsBarController.Start
		// deactivates AdButton3. Start runs after every Awake of the same Step, so m_appsWithIcon
		// is already filled by then.
		board.m_adsBarController.m_buttons = new GameObject[] { Button("AdButton1", -1.5f, 0, 0, bar), Button("AdButton2", 0, 0, 0, bar), Button("AdButton3", 1.5f, 0, 0, bar) };
		
		GameObject fullScreenAd = Make("FullScreenAd", 0, 0, -3);
		// Without this controller, TGCustomAds.ShowInterstitial tells its delegate at once that
		// the ad closed.
		ads.m_fullScreenAdController = fullScreenAd.AddComponent<FullScreenAdController>();
		ads.m_fullScreenAdController.m_imageGO = Button("FullScreenAdImageButton", 0, 0, 0, fullScreenAd);
		ads.m_fullScreenAdController.m_imageGO.transform.localScale = new Vector3(16, 10, 1);
		// Local z -0.5 under FullScreenAd at z -3 gives -3.5, which puts the close button in front
		// of the ad image.
		Button("CloseButton", 7, 4, -0.5f, fullScreenAd);
	}
	
	static GameObject RatingScreen()
	{
		GameObject screen = Make("RatingScreen", 0, 0, -2);
		RatingScreenController rating = screen.AddComponent<RatingScreenController>();
		rating.m_appUX = Make("FeaturedApps", 0, 2, 0, screen);
		rating.m_AppGOs = new RatingScreenFeaturedApp[2];
		for (int i = 0; i < 2; i++)
		{
			RatingScreenFeaturedApp app = Button("FeaturedApp" + (i + 1), 6 * i - 3, 0, 0, rating.m_appUX).AddComponent<RatingScreenFeaturedApp>();
			app.m_appTitle = Text("AppTitle" + (i + 1), "", 0, 0.8f, app.gameObject);
			app.m_appDescription = Text("AppDescription" + (i + 1), "", 0, -0.8f, app.gameObject);
			app.m_image = Make("AppImage" + (i + 1), 0, 0, 0, app.gameObject);
			rating.m_AppGOs[i] = app;
		}
		rating.m_dialogUX = Make("Dialog", 0, -2, 0, screen);
		Text("RatingText", "Enjoying the game? Rate it!", 0, 1, rating.m_dialogUX);
		rating.m_cancelButton = Button("CancelButton", -3, 0, 0, rating.m_dialogUX);
		rating.m_quitButton = Button("QuitButton", 0, 0, 0, rating.m_dialogUX);
		rating.m_reviewButton = Button("ReviewButton", 3, 0, 0, rating.m_dialogUX);
		Host.MarkPrefab(screen);
		return screen;
	}
	
	static GameObject HelpScreen()
	{
		GameObject screen = Make("HelpScreen", 0, 0, -2);
		screen.AddComponent<HelpScreenController>().m_buttonAudioClip = Clip("button");
		Text("HelpText", "Tap to jump over the obstacles", 0, 1, screen);
		Button("CloseButton", 6, 3, 0, screen);
		Host.MarkPrefab(screen);
		return screen;
	}
}

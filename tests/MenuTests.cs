/*
 * Covers the Menu scene: the play, help, rating, leaderboard and sound buttons, the back and menu
 * keys, the ad ticker, the rating screen's app slots and the logo's sprite animation. It also
 * covers the console front end. Input goes through Host.Tap, Press, Release and Key, and each
 * assertion reads the level name, the Host log, texts, or material offsets after a set number of
 * frames or seconds. Application.platform is changed within one test to take the touch path
 * instead of the mouse path.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using PlayerPrefs = PreviewLabs.PlayerPrefs;

public class MenuTests : GameTest
{
	[Fact]
	public void PlayStartsAGameThatShowsTheBestScore()
	{
		// The top leaderboard entry is the best score shown by the game screen.
		PlayerPrefs.SetInt("TGHighScore0Score", 7);
		Load("Menu");
		Assert.True(Host.Tap("PlayButton"));
		Assert.Equal("GamePlay", Application.loadedLevelName);
		Host.Step();
		Assert.Equal("Best Score : 7", Find<TextMesh>("BestScore").text);
	}

	[Fact]
	public void AButtonIsPressedOnTheDownAndReleasedOnAnyUp()
	{
		Load("Menu");
		ButtonState play = Find<ButtonState>("PlayButton");
		// Presses at the button's screen point, found by projecting its world position through the
		// main camera.
		Host.Press(ScreenPointOf("PlayButton"));
		Assert.True(play.m_bPressed);
		Assert.Same(play.m_texture2, play.renderer.material.mainTexture);
		// Releasing at a point away from the button still unpresses it, but loads no level.
		Host.Release(new Vector3(10, 10, 0));
		Assert.False(play.m_bPressed);
		Assert.Same(play.m_texture1, play.renderer.material.mainTexture);
		Assert.Equal("Menu", Application.loadedLevelName);

		// The touch path of a phone works the same way.
		Application.platform = RuntimePlatform.Android;
		Host.Tap("SoundButton");
		Assert.False(SoundManager.IsSoundEnabled());
		Host.Tap("SoundButton");
		Assert.True(SoundManager.IsSoundEnabled());
	}

	[Fact]
	public void HelpPausesTheMenuUntilItCloses()
	{
		Load("Menu");
		Host.Tap("HelpButton");
		// The open help screen pauses the menu, so the play tap is expected to do nothing.
		Host.Tap("PlayButton");
		Assert.Equal("Menu", Application.loadedLevelName);
		Host.Tap("CloseButton");
		// 0.2 s is expected to let the closing help screen go before checking that it is gone.
		Host.Wait(0.2f);
		Assert.Null(GameObject.Find("HelpScreen"));

		Host.Tap("HelpButton");
		Host.Step();
		// Escape is expected to close the help screen as the close button does, after which play
		// works again.
		Host.Key(KeyCode.Escape);
		Assert.Null(GameObject.Find("HelpScreen"));
		Host.Tap("PlayButton");
		Assert.Equal("GamePlay", Application.loadedLevelName);
	}

	[Fact]
	public void TheBackKeyOpensTheRatingScreenWhichResumesOrQuits()
	{
		Load("Menu");
		// The Menu key opens the rating screen; Escape is used for it later in this test.
		Host.Key(KeyCode.Menu);
		Host.Tap("CancelButton");
		Host.Wait(0.2f);
		Assert.Null(GameObject.Find("RatingScreen"));

		Host.Key(KeyCode.Escape);
		Host.Step();
		Host.Tap("QuitButton");
		Assert.True(Host.Quitted);
		// Quitting is expected to send OnApplicationQuit, whose handler logs the session length.
		Assert.Contains(Host.Log, line => line.StartsWith("log: Session ended after"));
	}

	[Fact]
	public void TheLeaderboardFromTheMenuHasNoReplayInView()
	{
		PlayerPrefs.SetInt("ShowReplay", 1);
		Load("Menu");
		Host.Tap("LeaderboardButton");
		Assert.Equal("Leaderboard", Application.loadedLevelName);
		Host.Step();
		Assert.False(Host.Tap("ReplayButton"));
		Assert.True(Host.Tap("MenuButton"));
	}

	[Fact]
	public void TheStartProgramPlaysTypedCommands()
	{
		var output = new StringWriter();
		System.Console.SetOut(output);
		// One command per line: the unknown name and the unknown key must each give an error line,
		// and the end of input is expected to quit.
		System.Console.SetIn(new StringReader("show\ntap PlayButton\nwait 1\nshow\ntap Nothing\nkey Tab\n"));
		Program.Main();
		// Restores the real console so later output does not go into the captured writer.
		System.Console.SetOut(new StreamWriter(System.Console.OpenStandardOutput()) { AutoFlush = true });
		string text = output.ToString();
		Assert.Contains("level: Menu", text);
		Assert.Contains("load level: GamePlay", text);
		Assert.Contains("BestScore: Best Score : 0", text);
		Assert.Contains("nothing named 'Nothing' on screen", text);
		Assert.Contains("unknown command 'key Tab'", text);
		Assert.True(Host.Quitted);
	}

	[Fact]
	public void TheRatingScreenFillsItsSlotsWithCutTextsThatOpenTheirApps()
	{
		Load("Menu");
		Host.Key(KeyCode.Escape);
		Host.Step();
		// Only the two texts that are too long are cut: the title is kept to 20 characters and the
		// description to 31, each followed by "..".
		Assert.Equal(new[] { "River Hop", "Tower of Blocks Delu.." }, Texts("AppTitle").OrderBy(t => t));
		Assert.Equal(new[] { "Hop from stone to stone across ..", "Stack the blocks high" }, Texts("AppDescription").OrderBy(t => t));
		// The two apps can land in either slot, so the expected link follows whichever title slot
		// 1 shows.
		string link = Texts("AppTitle1")[0] == "River Hop" ? "hop" : "tower";
		Host.Tap("FeaturedApp1");
		Assert.Equal("open URL: market://details?id=com.example." + link, Host.Log.Last());

		// With no apps the list is hidden and the dialog moves up.
		Load("Menu");
		Find<TGCustomAds>("TGCustomAds").m_apps.Clear();
		Host.Key(KeyCode.Escape);
		Host.Step();
		Assert.Null(GameObject.Find("FeaturedApps"));
		// With the list hidden, the dialog is expected at y 1.5, compared to 3 decimal places.
		Assert.Equal(1.5f, GameObject.Find("Dialog").transform.position.y, 3);
	}

	[Fact]
	public void TheTickerShowsEachIconInTurnAndOpensTheCurrentApp()
	{
		Load("Menu");
		Host.Step();
		Renderer ticker = Find<Renderer>("AdTicker");
		Assert.Equal("TowerIcon", ticker.material.mainTexture.name);
		// 2.1 s is just past a 2 s interval, so the ticker has moved on exactly once.
		Host.Wait(2.1f);
		Assert.Equal("HopIcon", ticker.material.mainTexture.name);
		Host.Tap("AdTicker");
		Assert.Equal("open URL: market://details?id=com.example.hop", Host.Log.Last());
		Host.Wait(2);
		Assert.Equal("TowerIcon", ticker.material.mainTexture.name);
	}

	[Fact]
	public void TheLogoPlaysItsAtlasFrames()
	{
		Load("Menu");
		Host.Step();
		Material logo = Find<Renderer>("Logo").material;
		SpriteSheetAnimation animation = Find<SpriteSheetAnimation>("Logo");
		// A 128 x 64 frame at the top left of a 256 x 128 atlas: v is flipped.
		Assert.Equal(new Vector2(0, 0.5f), logo.GetTextureOffset("_MainTex"));
		Assert.Equal(new Vector2(0.5f, 0.5f), logo.GetTextureScale("_MainTex"));
		Host.Wait(0.3f);
		// After 0.3 s the next frame is shown, which moves u by one frame width, 0.5.
		Assert.Equal(new Vector2(0.5f, 0.5f), logo.GetTextureOffset("_MainTex"));
		animation.SetAnimationIndex(5);
		Host.Wait(0.5f);
		// Frame index 5 gives offset (0.5, 0), the bottom right cell.
		Assert.Equal(new Vector2(0.5f, 0), logo.GetTextureOffset("_MainTex"));

		// A one-shot range plays once through, then stops and holds its last frame, wherever it starts.
		animation.m_bAnimateOnce = true;
		animation.SetAnimationIndex(0);
		Host.Wait(0.5f);
		Assert.True(animation.enableAnimation);
		Host.Wait(0.5f);
		Assert.False(animation.enableAnimation);
		Assert.Equal(new Vector2(0.5f, 0), logo.GetTextureOffset("_MainTex"));
		// Moving the range's start to 2 checks that a one-shot range also stops when it does not
		// start at frame 0.
		animation.m_animationIndexRanges[0].x = 2;
		animation.enableAnimation = true;
		animation.SetAnimationIndex(0);
		Host.Wait(1);
		Assert.False(animation.enableAnimation);
	}
}

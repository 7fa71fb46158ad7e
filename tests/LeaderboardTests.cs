/*
 * Runs the Leaderboard scene from prefs seeded beforehand and checks the saved list, the rows as
 * they are revealed, and the buttons that print to the Host log or change level. Row text is read
 * with Texts, which only returns renderers that are enabled, so the count of visible rows is what
 * it measures. The last test loads the scene three times and checks the full-screen ad flow on
 * each exit.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using PlayerPrefs = PreviewLabs.PlayerPrefs;

public class LeaderboardTests : GameTest
{
	[Fact]
	public void TheLastScoreGoesBelowATieAndTheFullListDropsItsLast()
	{
		// Seeds a full list: index 0 holds 100, index 9 holds 10, dropping by 10 each step.
		for (int i = 0; i < 10; i++) PlayerPrefs.SetInt("TGHighScore" + i + "Score", 100 - 10 * i);
		PlayerPrefs.SetString("CurrentScore", "50");
		Load("Leaderboard");
		Host.Step();
		int[] saved = Enumerable.Range(0, 10).Select(i => PlayerPrefs.GetInt("TGHighScore" + i + "Score", -1)).ToArray();
		// 50 ties the entry at index 5, so the new score goes in after it at index 6. Everything
		// below moves down one, and the old last score, 10, drops off the list.
		Assert.Equal(new[] { 100, 90, 80, 70, 60, 50, 50, 40, 30, 20 }, saved);
		Assert.Equal("0", PlayerPrefs.GetString("CurrentScore"));

		// The rows appear one by one, and the new one blinks.
		Assert.Single(Texts("Score"));
		Host.Wait(1.2f);
		Assert.Equal(new[] { "100", "90", "80", "70", "60", "50", "50", "40", "30", "20" }, Texts("Score"));
		// Rows are named from 1, so the new entry at index 6 is Score7. Its alpha differs from 1
		// because it blinks, while Score6 holds the older 50 at full alpha.
		Assert.NotEqual(1, Find<Renderer>("Score7").material.color.a);
		Assert.Equal(1, Find<Renderer>("Score6").material.color.a);
	}

	[Fact]
	public void ShareRateGlobalScoresAndTheAdsBarReachTheHost()
	{
		Load("Leaderboard");
		Host.Step();
		Host.Tap("ShareButton");
		Assert.StartsWith("open URL: https://twitter.com/intent/tweet?text=Have%20Fun%20Filled%20Adventure%20in%20", Host.Log.Last());
		Host.Tap("RateButton");
		Assert.Equal("open URL: market://details?id=com.example.game", Host.Log.Last());
		Host.Tap("GlobalScoresButton");
		Assert.Equal("platform leaderboard shown", Host.Log.Last());
		Host.Tap("AdButton2");
		Assert.Equal("open URL: market://details?id=com.example.hop", Host.Log.Last());
		// The scene has no fourth ad slot, so Tap finds nothing and returns false.
		Assert.False(Host.Tap("AdButton3"));
	}

	[Fact]
	public void ReplayAndMenuShowTheFullScreenAdFirst()
	{
		PlayerPrefs.SetInt("ShowReplay", 1);
		Load("Leaderboard");
		Host.Step();
		Host.Tap("ReplayButton");
		Assert.True(Find<FullScreenAdController>("FullScreenAd").m_bAdsDisplaying);
		// While the ad is displayed it sits at x 0, in front of the camera.
		Assert.Equal(0, GameObject.Find("FullScreenAd").transform.position.x);
		Host.Wait(1);
		// Expected still short of all ten rows after one second, unlike the 1.2 s reveal in the
		// first test.
		Assert.True(Texts("Score").Length < 10);
		Host.Tap("CloseButton");
		Assert.Equal("GamePlay", Application.loadedLevelName);

		Load("Leaderboard");
		Host.Step();
		Host.Tap("MenuButton");
		Host.Tap("FullScreenAdImageButton");
		Assert.Contains("open URL: market://details?id=com.example.tower", Host.Log);
		Assert.Equal("Menu", Application.loadedLevelName);

		// With no ad to show, the level changes at once.
		Load("Leaderboard");
		// Cleared before the Step that starts the behaviours, so the scene starts with no apps to
		// advertise.
		Find<TGCustomAds>("TGCustomAds").m_apps.Clear();
		Host.Step();
		Host.Tap("ReplayButton");
		Assert.Equal("GamePlay", Application.loadedLevelName);
	}
}

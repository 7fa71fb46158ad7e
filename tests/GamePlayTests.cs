/*
 * Drives the GamePlay scene through the stubbed Host and asserts on scene objects, the Host log
 * and PlayerPrefs, which stands for the PreviewLabs class via the alias. StartUntilSpawn cuts the
 * obstacle prefabs down to one and steps frames until the first object tagged Obstacle exists.
 * Tests then tap, wait or step from there. Each test gets a freshly reset engine from the GameTest
 * base.
 */
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using Xunit;
using PlayerPrefs = PreviewLabs.PlayerPrefs;

public class GamePlayTests : GameTest
{
	// GamePlay, spawning only the obstacle at that index, up to its first spawn.
	static GameController StartUntilSpawn(int obstacle)
	{
		Load("GamePlay");
		GameController game = Find<GameController>("GameController");
		// Keeping only one prefab makes every spawn in the test that obstacle type, so index 0 and
		// index 1 give repeatable scenes.
		game.m_obstaclePrefabs = new GameObject[] { game.m_obstaclePrefabs[obstacle] };
		while (GameObject.FindGameObjectWithTag("Obstacle") == null) Host.Step();
		return game;
	}

	[Fact]
	public void AHitEndsTheGameAndTheScoreReachesTheLeaderboard()
	{
		StartUntilSpawn(0);
		// Set before the hit so that the death path records 4 as CurrentScore and the Leaderboard
		// scene later saves it as the top entry.
		Find<ScoreScript>("ScorePoint").m_score = 4;
		// With no tap the player stays put, so one second is expected to bring the obstacle into
		// it.
		Host.Wait(1);
		Assert.Contains("sound: death", Host.Log);
		Assert.True(GameObject.Find("PlayerPiece0").activeInHierarchy);
		Assert.Equal("4", PlayerPrefs.GetString("CurrentScore"));
		Host.Wait(1);
		Assert.Equal("Leaderboard", Application.loadedLevelName);
		// One more frame lets the Leaderboard scene's behaviours start, because the level is built
		// at the end of the frame.
		Host.Step();
		Assert.Equal(4, PlayerPrefs.GetInt("TGHighScore0Score", 0));
		// Tap returns whether the named button was found on screen, so true means the replay
		// button is in view.
		Assert.True(Host.Tap("ReplayButton"));
	}

	[Fact]
	public void AJumpLetsTheObstaclePassAndScores()
	{
		StartUntilSpawn(0);
		Host.Tap("Player");
		Assert.Contains("sound: jump", Host.Log);
		// One second is expected to let the jumped obstacle pass the ScorePoint trigger once,
		// which gives the text "1".
		Host.Wait(1);
		Assert.Equal("1", Find<TextMesh>("ScorePoint").text);
		Assert.DoesNotContain("sound: death", Host.Log);
	}

	[Fact]
	public void PauseFreezesTheObstaclesUntilTheHelpScreenCloses()
	{
		StartUntilSpawn(0);
		Transform obstacle = GameObject.FindGameObjectWithTag("Obstacle").transform;
		Host.Tap("PauseButton");
		Vector3 paused = obstacle.position;
		Host.Wait(3);
		Assert.Equal(paused, obstacle.position);
		Assert.Single(GameObject.FindGameObjectsWithTag("Obstacle"));
		Host.Tap("CloseButton");
		Host.Step();
		Assert.NotEqual(paused, obstacle.position);
	}

	[Fact]
	public void ObstaclesGetFasterWhileTheScoreIsAMultipleOfFive()
	{
		Load("GamePlay");
		Find<ScoreScript>("ScorePoint").m_score = 5;
		while (GameObject.FindGameObjectWithTag("Obstacle") == null) Host.Step();
		// 70.1 is a threshold above the base speed; a score of 5 is a multiple of five, so the
		// first spawn should already be faster.
		Assert.True(GameObject.FindGameObjectWithTag("Obstacle").GetComponent<obstaclesScript>().m_speed > 70.1f);
	}

	[Fact]
	public void RandomNumberReachesBothBoundsAndNoFurther()
	{
		var seen = new HashSet<int>();
		// 200 draws over the four values 0 to 3 make missing a bound very unlikely, and the
		// assertion also fails on anything outside that range, so both bounds are inclusive.
		for (int i = 0; i < 200; i++) seen.Add(TGUnityUtilities.RandomNumber(0, 3));
		Assert.Equal(new[] { 0, 1, 2, 3 }, seen.OrderBy(n => n));
	}

	[Fact]
	public void TheMovingObstacleTurnsJustPastItsLimits()
	{
		StartUntilSpawn(1);
		Transform obstacle = GameObject.FindGameObjectWithTag("Obstacle").transform;
		Vector3 sun = GameObject.Find("Sun").transform.position;
		var distances = new List<float>();
		for (int i = 0; i < 150; i++)
		{
			Host.Step();
			distances.Add(Vector3.Distance(obstacle.position, sun));
		}
		// 150 steps of 0.02 s is 3 seconds of motion, and the distance from Sun must peak just
		// past 14.5 and bottom out just past 12.55.
		Assert.InRange(distances.Max(), 14.5f, 14.55f);
		Assert.InRange(distances.Min(), 12.55f, 12.6f);
	}

	[Fact]
	public void WithSoundOffButtonsAreSilentAndTheMusicStops()
	{
		Load("GamePlay");
		Host.Step();
		AudioSource music = Find<AudioSource>("GameController");
		Assert.True(music.isPlaying);
		Host.Tap("SoundButton");
		Assert.False(music.isPlaying);
		Host.Log.Clear();
		Host.Tap("PauseButton");
		Assert.DoesNotContain(Host.Log, line => line.StartsWith("sound:"));
	}
}

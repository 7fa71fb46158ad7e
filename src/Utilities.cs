using UnityEngine;

/// <summary>
/// Links, sharing, rating, the platform's leaderboard and the analytics session, each handed to
/// the platform.
/// </summary>
public static class Utilities
{
	public static void OpenURL(string url)
	{
		Application.OpenURL(url);
	}
	
	/// <summary>
	/// Opens the game's own store page.
	/// </summary>
	public static void GotoRating()
	{
		Application.OpenURL("market://details?id=" + Application.bundleIdentifier);
	}
	
	public static void Share(string text)
	{
		Application.OpenURL("https://twitter.com/intent/tweet?text=" + System.Uri.EscapeDataString(text));
	}
	
	public static void ShowLeaderBoard(int index)
	{
		Social.ShowLeaderboardUI();
	}
	
	/// <summary>
	/// Ends the analytics session; the log line stands in for that service.
	/// </summary>
	public static void EndSessionLog()
	{
		Debug.Log("Session ended after " + Time.time + " s");
	}
}

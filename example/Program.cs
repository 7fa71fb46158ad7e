using UnityEngine;
using System.Globalization;

/// <summary>
/// The start: loads "Menu" and reads one command a line: tap NAME, key Escape|Menu, wait SECONDS,
/// show, quit. End of input quits.
/// </summary>
public static class Program
{
	public static void Main()
	{
		Scenes.Register();
		Application.LoadLevel("Menu");
		Host.Step();
		
		string line;
		while (!Host.Quitted && (line = System.Console.ReadLine()) != null)
		{
			string[] words = line.Trim().Split(' ', 2);
			string argument = words.Length > 1 ? words[1].Trim() : "";
			switch (words[0])
			{
				case "tap":
					if (!Host.Tap(argument))
					{
						System.Console.WriteLine("nothing named '" + argument + "' on screen");
					}
					break;
				case "key" when argument == "Escape" || argument == "Menu":
					Host.Key(argument == "Escape" ? KeyCode.Escape : KeyCode.Menu);
					break;
				case "wait" when float.TryParse(argument, NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds):
					Host.Wait(seconds);
					break;
				case "show":
					Show();
					break;
				case "quit":
					Application.Quit();
					break;
				case "":
					break;
				default:
					System.Console.WriteLine("unknown command '" + line.Trim() + "'; try tap NAME, key Escape|Menu, wait SECONDS, show or quit");
					break;
			}
		}
		
		if (!Host.Quitted)
		{
			Application.Quit();
		}
	}
	
	// The level's name and every visible TextMesh.
	static void Show()
	{
		System.Console.WriteLine("level: " + Application.loadedLevelName);
		foreach (TextMesh textMesh in Object.FindObjectsOfType(typeof(TextMesh)))
		{
			if (textMesh.renderer.enabled)
			{
				System.Console.WriteLine("  " + textMesh.name + ": " + textMesh.text);
			}
		}
	}
}

using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The engine's state is static, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from a reset engine, empty prefs in a temporary folder, and the scenes that
/// the program plays.
/// </summary>
public abstract class GameTest
{
	protected GameTest()
	{
		Host.Reset();
		Application.persistentDataPath = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
		Scenes.Register();
	}

	// The level is built; its behaviours start at the next frame.
	protected static void Load(string level)
	{
		Application.LoadLevel(level);
		Host.Step();
	}

	protected static T Find<T>(string name) where T : Component => GameObject.Find(name).GetComponent<T>();

	protected static Vector3 ScreenPointOf(string name) => Camera.main.WorldToScreenPoint(GameObject.Find(name).transform.position);

	protected static string[] Texts(string prefix) =>
		Object.FindObjectsOfType(typeof(TextMesh)).Cast<TextMesh>().Where(t => t.renderer.enabled && t.name.StartsWith(prefix)).Select(t => t.text).ToArray();
}

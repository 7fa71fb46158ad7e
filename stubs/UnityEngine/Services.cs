// Stand-in for the Unity engine, which cannot run here: application, input, time, camera, rendering
// and sound. Host services print one line instead of acting (URLs, quit, level loads, sounds, logs,
// the platform's leaderboard).
using System;
using System.IO;
using System.Linq;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum RuntimePlatform { LinuxPlayer, Android, IPhonePlayer, WP8Player }

	public enum KeyCode { None, Escape, Menu }

	public enum TouchPhase { Began, Ended, Canceled }

	public struct Touch
	{
		public Vector2 position;
		public TouchPhase phase;
	}

	public static class Application
	{
		// A desktop player unless a test sets it.
		public static RuntimePlatform platform { get; set; }
		public static string persistentDataPath { get; set; } = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), bundleIdentifier);
		public static string bundleIdentifier => "com.example.game";
		public static string loadedLevelName { get; internal set; } = "";

		// The level is built at the end of the frame.
		public static void LoadLevel(string name)
		{
			Host.Print("load level: " + name);
			Host.s_pendingLevel = name;
		}

		public static void OpenURL(string url) => Host.Print("open URL: " + url);

		public static void Quit()
		{
			Host.Print("quit");
			foreach (MonoBehaviour behaviour in Host.Behaviours()) Host.Call(behaviour, "OnApplicationQuit");
			Host.Quitted = true;
		}
	}

	// The host presses the mouse (one touch) for one frame and releases it the next; a key is down for one frame.
	public static class Input
	{
		internal static bool s_down, s_up;
		internal static KeyCode s_key;

		public static Vector3 mousePosition { get; internal set; }
		public static int touchCount => s_down || s_up ? 1 : 0;

		/// <summary>
		/// The button argument is ignored, unlike Unity, where each button is separate.
		/// </summary>
		public static bool GetMouseButtonDown(int button) => s_down;

		public static bool GetMouseButtonUp(int button) => s_up;

		public static bool GetKeyDown(KeyCode key) => key != KeyCode.None && s_key == key;

		/// <summary>
		/// The index is ignored; Unity throws for an index past touchCount.
		/// </summary>
		public static Touch GetTouch(int index) => new Touch { position = new Vector2(mousePosition.x, mousePosition.y), phase = s_down ? TouchPhase.Began : TouchPhase.Ended };
	}

	public static class Time
	{
		internal static int s_frame;

		/// <summary>
		/// Fixed at 0.02, unlike Unity, where it is the measured time of the last frame.
		/// </summary>
		public static float deltaTime => 0.02f;
		public static float time => s_frame * 0.02f;
	}

	public static class Random
	{
		internal static System.Random s_random = new System.Random();

		public static int Range(int min, int max) => max > min ? s_random.Next(min, max) : min;
	}

	public static class Debug
	{
		public static void Log(object message) => Host.Print("log: " + message);
	}

	public static class Social
	{
		public static void ShowLeaderboardUI() => Host.Print("platform leaderboard shown");
	}

	public class TextAsset : Object
	{
		public string text;
	}

	// Reads Resources/path.* beside the program as a TextAsset.
	public static class Resources
	{
		public static Object Load(string path)
		{
			string file = Directory.GetFiles(Path.Combine(AppContext.BaseDirectory, "Resources"), path + ".*").FirstOrDefault();
			return file == null ? null : new TextAsset { name = path, text = File.ReadAllText(file) };
		}
	}

	// Orthographic, 800 x 480 pixels, looking along z.
	public class Camera : Behaviour
	{
		public float orthographicSize = 5;
		/// <summary>
		/// The screen size is fixed, unlike Unity, where it follows the real screen.
		/// </summary>
		public float pixelWidth => 800;
		public float pixelHeight => 480;

		public static Camera main => GameObject.FindGameObjectWithTag("MainCamera")?.GetComponent<Camera>();

		Vector3 View => new Vector3(orthographicSize * 2 * pixelWidth / pixelHeight, orthographicSize * 2, 1);

		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			Vector3 c = transform.position;
			return new Vector3(c.x + (p.x / pixelWidth - 0.5f) * View.x, c.y + (p.y / pixelHeight - 0.5f) * View.y, c.z + p.z);
		}

		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			Vector3 c = transform.position;
			return new Vector3(((p.x - c.x) / View.x + 0.5f) * pixelWidth, ((p.y - c.y) / View.y + 0.5f) * pixelHeight, p.z - c.z);
		}

		public Ray ScreenPointToRay(Vector3 p) => new Ray(ScreenToWorldPoint(new Vector3(p.x, p.y, 0)), Vector3.forward);
	}

	public class Texture2D : Object
	{
		/// <summary>
		/// Width and height are ignored; Unity makes a texture of that size.
		/// </summary>
		public Texture2D(int width, int height)
		{
		}
	}

	public class Material : Object
	{
		public Texture2D mainTexture;
		public Color color = new Color(1, 1, 1, 1);
		private Dictionary<string, Vector2> m_offsets = new Dictionary<string, Vector2>();
		private Dictionary<string, Vector2> m_scales = new Dictionary<string, Vector2>();

		internal Material()
		{
		}

		public Material(Material source)
		{
			mainTexture = source.mainTexture;
			color = source.color;
			m_offsets = new Dictionary<string, Vector2>(source.m_offsets);
			m_scales = new Dictionary<string, Vector2>(source.m_scales);
		}

		public void SetTextureOffset(string propertyName, Vector2 offset) => m_offsets[propertyName] = offset;

		public Vector2 GetTextureOffset(string propertyName) => m_offsets.GetValueOrDefault(propertyName);

		public void SetTextureScale(string propertyName, Vector2 scale) => m_scales[propertyName] = scale;

		public Vector2 GetTextureScale(string propertyName) => m_scales.GetValueOrDefault(propertyName, new Vector2(1, 1));
	}

	// One material for each renderer; material and sharedMaterial are the same.
	public class Renderer : Component
	{
		public bool enabled = true;
		public Material material = new Material();

		public Material sharedMaterial
		{
			get => material;
			set => material = value;
		}

		internal override Component Copy()
		{
			var copy = (Renderer)base.Copy();
			copy.material = new Material(material);
			return copy;
		}
	}

	public class TextMesh : Component
	{
		public string text = "";
	}

	public class AudioClip : Object
	{
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool isPlaying { get; private set; }

		public void Play() => isPlaying = true;

		public void Stop() => isPlaying = false;

		/// <summary>
		/// volumeScale is ignored, and nothing plays.
		/// </summary>
		public void PlayOneShot(AudioClip clip, float volumeScale) => Host.Print("sound: " + clip?.name);

		public static void PlayClipAtPoint(AudioClip clip, Vector3 position) => Host.Print("sound: " + clip?.name);
	}
}

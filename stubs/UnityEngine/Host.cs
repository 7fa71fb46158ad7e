// Stand-in for the Unity engine, which cannot run here: the host's own controls (not Unity API) and
// the frame loop. Levels are built in code by builders registered by name.
using System;
using System.Linq;
using System.Reflection;
using System.Collections.Generic;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
	public static class Host
	{
		public static readonly Dictionary<string, Action> Levels = new Dictionary<string, Action>();
		public static readonly List<string> Log = new List<string>();
		public static bool Quitted { get; internal set; }

		internal static readonly List<GameObject> s_scene = new List<GameObject>();
		internal static string s_pendingLevel;
		static readonly List<(MonoBehaviour target, string method, float due, float repeat)> s_invokes = new List<(MonoBehaviour, string, float, float)>();
		static readonly List<(GameObject target, float due)> s_destroys = new List<(GameObject, float)>();
		static readonly Dictionary<(Type, string), MethodInfo> s_methods = new Dictionary<(Type, string), MethodInfo>();

		// Back to an empty scene at time 0, for tests.
		public static void Reset()
		{
			s_scene.Clear();
			s_invokes.Clear();
			s_destroys.Clear();
			Log.Clear();
			Physics.s_touching.Clear();
			s_pendingLevel = null;
			Quitted = false;
			Time.s_frame = 0;
			Input.s_down = Input.s_up = false;
			Input.s_key = KeyCode.None;
			Application.platform = RuntimePlatform.LinuxPlayer;
			Application.loadedLevelName = "";
			Random.s_random = new System.Random(0);
		}

		public static void Print(string line)
		{
			Log.Add(line);
			Console.WriteLine(line);
		}

		// Takes an object tree out of the scene, to be cloned by Instantiate.
		public static void MarkPrefab(GameObject prefab)
		{
			s_scene.Remove(prefab);
			foreach (Transform child in prefab.transform.m_children) MarkPrefab(child.gameObject);
		}

		// Presses the mouse at a screen point for one frame and releases it the next.
		public static void Tap(Vector3 screenPoint)
		{
			Press(screenPoint);
			Release(screenPoint);
		}

		public static void Press(Vector3 screenPoint)
		{
			Input.mousePosition = screenPoint;
			Input.s_down = true;
			Step();
		}

		public static void Release(Vector3 screenPoint)
		{
			Input.mousePosition = screenPoint;
			Input.s_up = true;
			Step();
		}

		// Taps the screen point of the active object of that name; false when there is none on screen.
		public static bool Tap(string name)
		{
			GameObject target = GameObject.Find(name);
			if (target == null) return false;
			Vector3 point = Camera.main.WorldToScreenPoint(target.transform.position);
			if (point.x < 0 || point.x > 800 || point.y < 0 || point.y > 480) return false;
			Tap(point);
			return true;
		}

		public static void Key(KeyCode key)
		{
			Input.s_key = key;
			Step();
		}

		public static void Wait(float seconds) => Step((int)Math.Round(seconds / Time.deltaTime));

		public static void Step(int frames = 1)
		{
			for (int frame = 0; frame < frames && !Quitted; frame++)
			{
				// In this stub, Awake runs at the start of the next Step, not when the component
				// is added or the object is instantiated as in Unity. As a result, fields set
				// right after AddComponent are already in place when Awake runs.
				foreach (MonoBehaviour behaviour in Live<MonoBehaviour>().Where(b => !b.m_awoken))
				{
					behaviour.m_awoken = true;
					Call(behaviour, "Awake");
				}
				foreach (MonoBehaviour behaviour in Behaviours().Where(b => !b.m_started))
				{
					behaviour.m_started = true;
					Call(behaviour, "Start");
				}
				// FixedUpdate runs exactly once per frame here, while Unity may call it zero or
				// several times per frame.
				foreach (MonoBehaviour behaviour in Behaviours()) Call(behaviour, "FixedUpdate");
				Physics.Step();
				foreach (MonoBehaviour behaviour in Behaviours()) Call(behaviour, "Update");

				foreach (var invoke in s_invokes.ToList())
				{
					if (invoke.target && invoke.due > Time.time + 0.001f) continue;
					s_invokes.Remove(invoke);
					if (!invoke.target) continue;
					if (invoke.repeat >= 0) s_invokes.Add((invoke.target, invoke.method, invoke.due + invoke.repeat, invoke.repeat));
					Call(invoke.target, invoke.method);
				}
				foreach (var destroy in s_destroys.Where(d => d.due <= Time.time + 0.001f).ToList())
				{
					s_destroys.Remove(destroy);
					Remove(destroy.target);
				}

				if (s_pendingLevel != null)
				{
					string level = s_pendingLevel;
					s_pendingLevel = null;
					foreach (GameObject go in s_scene.ToList()) Remove(go);
					s_invokes.Clear();
					s_destroys.Clear();
					Application.loadedLevelName = level;
					Levels[level]();
				}

				Time.s_frame++;
				Input.s_down = Input.s_up = false;
				Input.s_key = KeyCode.None;
			}
		}

		internal static List<GameObject> Live() => s_scene.Where(g => g.activeInHierarchy).ToList();

		internal static List<T> Live<T>() where T : Component => Live().SelectMany(g => g.m_components.OfType<T>()).ToList();

		internal static List<MonoBehaviour> Behaviours() => Live<MonoBehaviour>().Where(b => b.enabled).ToList();

		// Messages are found by name, public or not.
		internal static void Call(MonoBehaviour target, string method, object argument = null)
		{
			var key = (target.GetType(), method);
			if (!s_methods.TryGetValue(key, out MethodInfo info))
			{
				s_methods[key] = info = target.GetType().GetMethod(method, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
			}
			if (info == null) return;
			try
			{
				info.Invoke(target, info.GetParameters().Length == 0 ? null : new[] { argument });
			}
			catch (TargetInvocationException e)
			{
				ExceptionDispatchInfo.Capture(e.InnerException).Throw();
			}
		}

		internal static void Schedule(MonoBehaviour target, string method, float delay, float repeat) => s_invokes.Add((target, method, Time.time + delay, repeat));

		internal static void DestroyLater(GameObject target, float delay) => s_destroys.Add((target, Time.time + delay));

		// OnDisable first, then the object and its children leave the scene.
		static void Remove(GameObject target)
		{
			if (target.m_destroyed) return;
			// Only OnDisable is sent here. Unity also sends OnDestroy to each destroyed script,
			// which this stub never does.
			foreach (MonoBehaviour behaviour in target.m_components.OfType<MonoBehaviour>()) Call(behaviour, "OnDisable");
			target.m_destroyed = true;
			target.m_components.ForEach(c => c.m_destroyed = true);
			s_scene.Remove(target);
			foreach (Transform child in target.transform.m_children.ToList()) Remove(child.gameObject);
		}

		internal static GameObject Clone(GameObject original, Transform parent, Dictionary<Object, Object> map)
		{
			var copy = new GameObject(original.name) { tag = original.tag, m_active = original.m_active };
			map[original] = copy;
			map[original.transform] = copy.transform;
			copy.transform.parent = parent;
			copy.transform.localPosition = original.transform.localPosition;
			copy.transform.localScale = original.transform.localScale;
			copy.transform.rotation = original.transform.rotation;
			foreach (Component component in original.m_components.Skip(1)) map[component] = copy.Attach(component.Copy());
			foreach (Transform child in original.transform.m_children) Clone(child.gameObject, copy.transform, map);
			return copy;
		}
	}
}

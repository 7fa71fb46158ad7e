// Stand-in for the Unity engine, which cannot run here: objects, components and transforms, with
// only the members that the game's scripts and the host call.
using System;
using System.Linq;
using System.Reflection;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		internal bool m_destroyed;

		public virtual string name { get; set; }

		// False for null and for destroyed objects, as in Unity.
		public static implicit operator bool(Object obj) => obj is not null && !obj.m_destroyed;

		// Clones the tree of a GameObject and points references into it at the clones.
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			var map = new Dictionary<Object, Object>();
			GameObject copy = Host.Clone((GameObject)original, null, map);
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			foreach (MonoBehaviour behaviour in map.Values.OfType<MonoBehaviour>())
			{
				foreach (FieldInfo field in behaviour.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
				{
					object value = field.GetValue(behaviour);
					if (value is Object[] array)
					{
						var cloned = (Object[])array.Clone();
						for (int i = 0; i < cloned.Length; i++)
						{
							if (cloned[i] is not null && map.TryGetValue(cloned[i], out Object mapped)) cloned[i] = mapped;
						}
						field.SetValue(behaviour, cloned);
					}
					else if (value is Object obj && map.TryGetValue(obj, out Object mapped))
					{
						field.SetValue(behaviour, mapped);
					}
				}
			}
			return copy;
		}

		/// <summary>
		/// Casts to GameObject, so a component passed here throws InvalidCastException, while
		/// Unity's Destroy also removes single components.
		/// </summary>
		public static void Destroy(Object obj, float t = 0) => Host.DestroyLater((GameObject)obj, t);

		public static void DestroyObject(Object obj, float t = 0) => Destroy(obj, t);

		public static Object[] FindObjectsOfType(Type type) => Host.Live<Component>().Where(type.IsInstanceOfType).ToArray();
	}

	public sealed class GameObject : Object
	{
		public string tag = "Untagged";
		internal readonly List<Component> m_components = new List<Component>();
		internal bool m_active = true;

		// A new object joins the current scene.
		public GameObject(string name)
		{
			this.name = name;
			AddComponent<Transform>();
			Host.s_scene.Add(this);
		}

		public Transform transform => (Transform)m_components[0];
		public Renderer renderer => GetComponent<Renderer>();
		public Rigidbody rigidbody => GetComponent<Rigidbody>();
		public bool activeSelf => m_active;
		/// <summary>
		/// No OnDisable or OnEnable runs on a change here, unlike in Unity.
		/// </summary>
		public bool activeInHierarchy => m_active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

		public void SetActive(bool value) => m_active = value;

		public T AddComponent<T>() where T : Component, new() => (T)Attach(new T());

		internal Component Attach(Component component)
		{
			component.m_gameObject = this;
			m_components.Add(component);
			return component;
		}

		public T GetComponent<T>() where T : Component => (T)m_components.FirstOrDefault(c => c is T);

		public void SendMessage(string methodName, object value = null)
		{
			foreach (MonoBehaviour behaviour in m_components.OfType<MonoBehaviour>().ToList()) Host.Call(behaviour, methodName, value);
		}

		public static GameObject Find(string name) => Host.Live().FirstOrDefault(g => g.name == name);

		public static GameObject FindGameObjectWithTag(string tag) => Host.Live().FirstOrDefault(g => g.tag == tag);

		public static GameObject[] FindGameObjectsWithTag(string tag) => Host.Live().Where(g => g.tag == tag).ToArray();
	}

	public class Component : Object
	{
		internal GameObject m_gameObject;

		public GameObject gameObject => m_gameObject;
		public Transform transform => m_gameObject.transform;
		public override string name { get => m_gameObject.name; set => m_gameObject.name = value; }
		public string tag { get => m_gameObject.tag; set => m_gameObject.tag = value; }
		public Renderer renderer => GetComponent<Renderer>();
		public Rigidbody rigidbody => GetComponent<Rigidbody>();
		public AudioSource audio => GetComponent<AudioSource>();

		public T GetComponent<T>() where T : Component => m_gameObject.GetComponent<T>();

		internal virtual Component Copy() => (Component)MemberwiseClone();
	}

	public class Behaviour : Component
	{
		public bool enabled { get; set; } = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool m_awoken, m_started;

		public void Invoke(string methodName, float time) => Host.Schedule(this, methodName, time, -1);

		public void InvokeRepeating(string methodName, float time, float repeatRate) => Host.Schedule(this, methodName, time, repeatRate);

		// A new instance, so that field initialisers run, with the public fields copied.
		internal override Component Copy()
		{
			var copy = (MonoBehaviour)Activator.CreateInstance(GetType());
			foreach (FieldInfo field in GetType().GetFields(BindingFlags.Public | BindingFlags.Instance)) field.SetValue(copy, field.GetValue(this));
			copy.enabled = enabled;
			return copy;
		}
	}

	public enum Space { World, Self }

	// World position is the parent's position plus localPosition; rotation is about z only.
	public class Transform : Component
	{
		private Transform m_parent;
		internal readonly List<Transform> m_children = new List<Transform>();
		public Vector3 localPosition;
		public Vector3 localScale = Vector3.one;
		public Quaternion rotation = Quaternion.identity;

		public Transform parent
		{
			get => m_parent;
			set
			{
				m_parent?.m_children.Remove(this);
				m_parent = value;
				value?.m_children.Add(this);
			}
		}

		public Vector3 position
		{
			get => m_parent == null ? localPosition : m_parent.position + localPosition;
			set => localPosition = m_parent == null ? value : value - m_parent.position;
		}

		/// <summary>
		/// Only the z angle changes and relativeTo is ignored, unlike Unity, which rotates about
		/// all three axes in the given space.
		/// </summary>
		public void Rotate(Vector3 eulerAngles, Space relativeTo = Space.Self) => rotation.m_z += eulerAngles.z;

		public void RotateAround(Vector3 point, Vector3 axis, float angle)
		{
			position = point + Quaternion.Euler(0, 0, angle * axis.z) * (position - point);
			rotation.m_z += angle * axis.z;
		}

		/// <summary>
		/// Self uses only the z rotation, and parent scale never applies, unlike Unity's full
		/// transform.
		/// </summary>
		public void Translate(Vector3 translation, Space relativeTo = Space.Self) => position += relativeTo == Space.Self ? rotation * translation : translation;
	}
}

// Stands in for the engine's object model: Object, GameObject, Component, Transform, MonoBehaviour.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Object
	{
		internal bool m_destroyed;
		string m_name = "";
		public virtual string name { get { return m_name; } set { m_name = value; } }

		internal static bool IsNull(Object o) { return (object)o == null || o.m_destroyed; }
		public static bool operator ==(Object a, Object b) { bool na = IsNull(a), nb = IsNull(b); return na || nb ? na && nb : ReferenceEquals(a, b); }
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return !IsNull(o); }
		public override bool Equals(object o) { return ReferenceEquals(this, o); }
		public override int GetHashCode() { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this); }
		public override string ToString() { return name + " (" + GetType().Name + ")"; }

		public static void Destroy(Object o) { World.Destroy(o, 0); }
		public static void Destroy(Object o, float t) { World.Destroy(o, t); }
		public static void DestroyImmediate(Object o) { World.DestroyNow(o); }
		/// <summary>
		/// allowAssets is ignored here; Unity refuses to destroy an asset unless it is true.
		/// </summary>
		public static void DestroyImmediate(Object o, bool allowAssets) { World.DestroyNow(o); }
		public static Object Instantiate(Object o) { return World.Instantiate(o); }
		public static void DontDestroyOnLoad(Object o)
		{
			GameObject g = o as GameObject ?? (o as Component)?.gameObject;
			if ((object)g != null) g.m_keep = true;
		}
		public static Object FindObjectOfType(Type t) { return World.FindAll(t).FirstOrDefault(); }
	}

	[AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }

	public sealed class GameObject : Object
	{
		internal readonly List<Component> m_comps = new List<Component>();
		internal Transform m_tr;
		internal bool m_active = true, m_keep, m_inWorld, m_placeholder;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) : this(name, true) { }
		internal GameObject(string name, bool inWorld)
		{
			this.name = name;
			m_inWorld = inWorld;
			m_tr = new Transform();
			m_tr.m_go = this;
			m_comps.Add(m_tr);
			if (inWorld) World.s_objects.Add(this);
		}

		public GameObject gameObject { get { return this; } }
		public Transform transform { get { return m_tr; } }
		public bool active { get { return m_active; } set { SetActive(value); } }
		/// <summary>
		/// Activation here only wakes components not yet woken; OnEnable and OnDisable, which Unity
		/// calls on activation and deactivation, are never called.
		/// </summary>
		public void SetActive(bool value)
		{
			if (m_active == value) return;
			m_active = value;
			if (value) World.AwakeObject(this);
		}

		public Renderer renderer { get { return World.Shortcut<Renderer>(this); } }
		public AudioSource audio { get { return World.Shortcut<AudioSource>(this); } }
		public Animation animation { get { return World.Shortcut<Animation>(this); } }

		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
		public Component GetComponent(Type t)
		{
			foreach (Component c in m_comps) if (t.IsInstanceOfType(c) && !c.m_destroyed) return c;
			// Unity returns null when no component matches; here a placeholder object makes and
			// returns one.
			return m_placeholder ? World.AddFor(this, t) : null;
		}
		public Component GetComponent(string type)
		{
			Type t = World.TypeByName(type);
			return t == null ? null : GetComponent(t);
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive) { return m_tr.GetComponentsInChildren<T>(includeInactive); }

		public T AddComponent<T>() where T : Component { return (T)World.Add(this, typeof(T), false); }
		public Component AddComponent(string type)
		{
			Type t = World.TypeByName(type);
			if (t == null) { World.Warn("AddComponent: no type " + type); return null; }
			return World.Add(this, t, false);
		}

		public void SendMessage(string method, object value) { World.Send(this, method, value, true); }

		public static GameObject Find(string name) { return World.Find(name); }
	}

	public class Component : Object
	{
		internal GameObject m_go;
		internal bool m_awoken, m_started;
		public GameObject gameObject { get { return m_go; } }
		public Transform transform { get { return m_go.m_tr; } }
		public override string name { get { return m_go.name; } set { m_go.name = value; } }
		public bool active { get { return m_go.active; } set { m_go.active = value; } }
		public Renderer renderer { get { return m_go.renderer; } }
		public AudioSource audio { get { return m_go.audio; } }
		public Animation animation { get { return m_go.animation; } }

		public T GetComponent<T>() { return m_go.GetComponent<T>(); }
		public Component GetComponent(Type t) { return m_go.GetComponent(t); }
		public Component GetComponent(string t) { return m_go.GetComponent(t); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) { return GetComponentsInChildren(typeof(T), includeInactive).Cast<T>().ToArray(); }
		public Component[] GetComponentsInChildren(Type t) { return GetComponentsInChildren(t, false); }
		public Component[] GetComponentsInChildren(Type t, bool includeInactive)
		{
			List<Component> r = new List<Component>();
			World.Collect(m_go, t, includeInactive, r);
			return r.ToArray();
		}
	}

	public class Transform : Component
	{
		internal Transform m_parent;
		internal readonly List<Transform> m_children = new List<Transform>();
		public Vector3 localPosition, localScale = new Vector3(1, 1, 1);

		public Transform parent
		{
			get { return m_parent; }
			set
			{
				Vector3 p = position;
				SetParent(value);
				position = p;
			}
		}
		internal void SetParent(Transform value)
		{
			if ((object)m_parent != null) m_parent.m_children.Remove(this);
			m_parent = value;
			if ((object)value != null) value.m_children.Add(this);
		}
		public Vector3 position
		{
			// Only offsets add up here: a parent's scale is ignored, unlike Unity, where the
			// parents' scale and rotation enter the world position.
			get { return (object)m_parent == null ? localPosition : m_parent.position + localPosition; }
			set { localPosition = (object)m_parent == null ? value : value - m_parent.position; }
		}
		public Transform FindChild(string name) { return World.FindChild(this, name); }
	}

	public class Behaviour : Component { }

	public class MonoBehaviour : Behaviour
	{
		public Coroutine StartCoroutine(IEnumerator routine) { return World.StartCoroutine(this, routine); }
		public void StopAllCoroutines() { foreach (Coroutine co in World.s_coroutines) if (co.m_owner == this) co.m_done = true; }
	}

	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float m_seconds;
		public WaitForSeconds(float seconds) { m_seconds = seconds; }
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal IEnumerator m_routine;
		internal MonoBehaviour m_owner;
		internal Func<bool> m_ready;
		internal bool m_done;
	}
}

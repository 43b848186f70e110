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
		public static void DestroyImmediate(Object o, bool allowAssets) { World.DestroyNow(o); }
		public static Object Instantiate(Object o) { return World.Instantiate(o); }
		public static Object Instantiate(Object o, Vector3 pos, Quaternion rot)
		{
			Object c = World.Instantiate(o);
			GameObject g = c as GameObject ?? (c as Component)?.gameObject;
			if ((object)g != null) { g.transform.position = pos; g.transform.rotation = rot; }
			return c;
		}
		public static void DontDestroyOnLoad(Object o)
		{
			GameObject g = o as GameObject ?? (o as Component)?.gameObject;
			if ((object)g != null) g.m_keep = true;
		}
		public static Object FindObjectOfType(Type t) { return World.FindAll(t).FirstOrDefault(); }
		public static Object[] FindObjectsOfType(Type t) { return World.FindAll(t).ToArray(); }
	}

	[AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public class HideInInspector : Attribute { }

	public sealed class GameObject : Object
	{
		internal readonly List<Component> m_comps = new List<Component>();
		internal Transform m_tr;
		internal bool m_active = true, m_keep, m_inWorld, m_placeholder;
		public string tag = "Untagged";
		public int layer;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) : this(name, !World.s_asset) { }
		public GameObject(string name, params Type[] components) : this(name) { foreach (Type t in components) AddComponent(t); }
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
		public bool activeSelf { get { return m_active; } }
		public bool activeInHierarchy { get { return World.Live(this); } }
		public void SetActive(bool value)
		{
			if (m_active == value) return;
			m_active = value;
			if (value) World.AwakeObject(this);
		}
		public void SetActiveRecursively(bool value)
		{
			foreach (Transform t in m_tr.GetComponentsInChildren<Transform>(true)) t.gameObject.SetActive(value);
		}

		public Renderer renderer { get { return World.Shortcut<Renderer>(this); } }
		public AudioSource audio { get { return World.Shortcut<AudioSource>(this); } }
		public Animation animation { get { return World.Shortcut<Animation>(this); } }
		public GUIText guiText { get { return GetComponent<GUIText>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }

		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
		public Component GetComponent(Type t)
		{
			foreach (Component c in m_comps) if (t.IsInstanceOfType(c) && !c.m_destroyed) return c;
			return m_placeholder ? World.AddFor(this, t) : null;
		}
		public Component GetComponent(string type)
		{
			Type t = World.TypeByName(type);
			return t == null ? null : GetComponent(t);
		}
		public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) { return m_tr.GetComponentsInChildren(typeof(T), includeInactive).Cast<T>().ToArray(); }
		public Component[] GetComponentsInChildren(Type t) { return m_tr.GetComponentsInChildren(t, false); }
		public Component[] GetComponentsInChildren(Type t, bool includeInactive) { return m_tr.GetComponentsInChildren(t, includeInactive); }
		public T[] GetComponents<T>() { return m_comps.OfType<T>().ToArray(); }
		public Component[] GetComponents(Type t) { return m_comps.Where(c => t.IsInstanceOfType(c)).ToArray(); }

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type t) { return World.Add(this, t, false); }
		public Component AddComponent(string type)
		{
			Type t = World.TypeByName(type);
			if (t == null) { Debug.LogError("AddComponent: no type " + type); return null; }
			return AddComponent(t);
		}

		public void SendMessage(string method) { World.Send(this, method, null, false, true); }
		public void SendMessage(string method, object value) { World.Send(this, method, value, true, true); }
		public void SendMessage(string method, object value, SendMessageOptions o) { World.Send(this, method, value, true, o == SendMessageOptions.RequireReceiver); }
		public void BroadcastMessage(string method) { foreach (Transform t in m_tr.GetComponentsInChildren<Transform>()) World.Send(t.gameObject, method, null, false, false); }

		public static GameObject Find(string name) { return World.Find(name); }
	}

	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public class Component : Object
	{
		internal GameObject m_go;
		internal bool m_awoken, m_started;
		public GameObject gameObject { get { return m_go; } }
		public Transform transform { get { return m_go.m_tr; } }
		public override string name { get { return m_go.name; } set { m_go.name = value; } }
		public string tag { get { return m_go.tag; } set { m_go.tag = value; } }
		public bool active { get { return m_go.active; } set { m_go.active = value; } }
		public Renderer renderer { get { return m_go.renderer; } }
		public AudioSource audio { get { return m_go.audio; } }
		public Animation animation { get { return m_go.animation; } }
		public GUIText guiText { get { return m_go.guiText; } }
		public Camera camera { get { return m_go.camera; } }

		public T GetComponent<T>() { return m_go.GetComponent<T>(); }
		public Component GetComponent(Type t) { return m_go.GetComponent(t); }
		public Component GetComponent(string t) { return m_go.GetComponent(t); }
		public T[] GetComponentsInChildren<T>() { return m_go.GetComponentsInChildren<T>(false); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) { return m_go.GetComponentsInChildren<T>(includeInactive); }
		public Component[] GetComponentsInChildren(Type t) { return GetComponentsInChildren(t, false); }
		public Component[] GetComponentsInChildren(Type t, bool includeInactive)
		{
			List<Component> r = new List<Component>();
			World.Collect(m_go, t, includeInactive, r);
			return r.ToArray();
		}
		public T[] GetComponents<T>() { return m_go.GetComponents<T>(); }
		public void SendMessage(string method) { m_go.SendMessage(method); }
		public void SendMessage(string method, object value) { m_go.SendMessage(method, value); }
		public void SendMessage(string method, object value, SendMessageOptions o) { m_go.SendMessage(method, value, o); }
	}

	public class Transform : Component, IEnumerable
	{
		internal Transform m_parent;
		internal readonly List<Transform> m_children = new List<Transform>();
		public Vector3 localPosition, localScale = Vector3.one;
		public Quaternion localRotation = Quaternion.identity;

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
			get { return (object)m_parent == null ? localPosition : m_parent.position + localPosition; }
			set { localPosition = (object)m_parent == null ? value : value - m_parent.position; }
		}
		public Quaternion rotation { get { return localRotation; } set { localRotation = value; } }
		public Vector3 lossyScale { get { return localScale; } }
		public Transform root { get { return (object)m_parent == null ? this : m_parent.root; } }
		public int childCount { get { return m_children.Count; } }
		public Transform GetChild(int i) { return m_children[i]; }
		public IEnumerator GetEnumerator() { return m_children.ToList().GetEnumerator(); }
		public void Translate(Vector3 v) { localPosition += v; }
		public void Translate(float x, float y, float z) { localPosition += new Vector3(x, y, z); }
		public Transform FindChild(string name) { return World.FindChild(this, name); }
		public Transform Find(string name) { return FindChild(name); }
		public void DetachChildren() { foreach (Transform t in m_children.ToList()) t.parent = null; }
		public bool IsChildOf(Transform p) { for (Transform t = this; (object)t != null; t = t.m_parent) if (ReferenceEquals(t, p)) return true; return false; }
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		public Coroutine StartCoroutine(IEnumerator routine) { return World.StartCoroutine(this, routine); }
		public Coroutine StartCoroutine(string method) { return StartCoroutine(method, null); }
		public Coroutine StartCoroutine(string method, object value)
		{
			System.Reflection.MethodInfo m = World.FindMethod(GetType(), method, value != null);
			if (m == null) { Debug.LogError("Coroutine '" + method + "' couldn't be started!"); return null; }
			return StartCoroutine((IEnumerator)m.Invoke(this, value != null ? new[] { value } : null));
		}
		public void StopCoroutine(string method) { World.StopCoroutines(this, method); }
		public void StopAllCoroutines() { World.StopCoroutines(this, null); }
		public void Invoke(string method, float time) { World.Invoke(this, method, time, -1); }
		public void InvokeRepeating(string method, float time, float rate) { World.Invoke(this, method, time, rate); }
		public void CancelInvoke() { World.CancelInvoke(this, null); }
		public void CancelInvoke(string method) { World.CancelInvoke(this, method); }
		public bool IsInvoking(string method) { return World.s_invokes.Any(i => i.owner == this && i.method == method); }
		public static void print(object message) { Debug.Log(message); }
	}

	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float m_seconds;
		public WaitForSeconds(float seconds) { m_seconds = seconds; }
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal readonly Stack<IEnumerator> m_stack = new Stack<IEnumerator>();
		internal MonoBehaviour m_owner;
		internal string m_method;
		internal Func<bool> m_ready;
		internal bool m_done;
	}
}

// Stands in for the engine's inner loop: the objects alive, life cycle, coroutines, destroy, cloning, scene loads, placeholders.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	internal static class World
	{
		internal const float DT = 1f / 30f;
		const int MAX_DEPTH = 4;
		const BindingFlags ANY = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
		internal static readonly List<GameObject> s_objects = new List<GameObject>();
		internal static readonly List<Coroutine> s_coroutines = new List<Coroutine>();
		static readonly List<KeyValuePair<Object, float>> s_destroy = new List<KeyValuePair<Object, float>>();
		static List<KeyValuePair<Component, bool>> s_batch = new List<KeyValuePair<Component, bool>>();
		static int s_batchDepth;
		internal static bool s_quit;
		internal static int s_frame;
		internal static float s_time;
		internal static string s_loadLevel, s_levelName = "";

		internal static void Reset()
		{
			foreach (GameObject g in s_objects) { g.m_destroyed = true; foreach (Component c in g.m_comps) c.m_destroyed = true; }
			s_objects.Clear(); s_coroutines.Clear(); s_destroy.Clear(); s_batch.Clear();
			s_batchDepth = 0; s_quit = false; s_frame = 0; s_time = 0; s_loadLevel = null; s_levelName = "";
			Web.s_pending.Clear(); Web.s_offline = false;
			Resources.Reset();
			Input.Reset();
			Random.seed = 0;
		}

		internal static void Warn(string s) { Player.Out.WriteLine("Error: " + s); }
		internal static bool Live(GameObject g) { return (object)g != null && !g.m_destroyed && g.m_inWorld && g.m_active; }

		// ---- calls into game code: any visibility; an exception is printed and counted, and the loop goes on
		static readonly Dictionary<(Type, string, bool), MethodInfo> s_methods = new Dictionary<(Type, string, bool), MethodInfo>();
		internal static MethodInfo FindMethod(Type t, string name, bool oneArg)
		{
			(Type, string, bool) key = (t, name, oneArg);
			MethodInfo m;
			if (s_methods.TryGetValue(key, out m)) return m;
			for (Type b = t; m == null && b != null; b = b.BaseType)
				m = b.GetMethods(ANY | BindingFlags.DeclaredOnly).FirstOrDefault(x => x.Name == name && x.GetParameters().Length == (oneArg ? 1 : 0) && !x.IsGenericMethodDefinition);
			return s_methods[key] = m;
		}
		internal static void Report(Exception e)
		{
			while (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
			Player.Errors.Add(e);
			string at = (e.StackTrace ?? "").Split('\n').Select(s => s.Trim()).FirstOrDefault() ?? "";
			Player.Out.WriteLine(e.GetType().Name + ": " + e.Message + " " + at);
		}
		internal static object Call(Component c, string name, bool hasArg = false, object arg = null)
		{
			MethodInfo m = FindMethod(c.GetType(), name, hasArg);
			if (m == null) return null;
			try
			{
				object r = m.Invoke(c, hasArg ? new[] { arg } : null);
				if (r is IEnumerator && c is MonoBehaviour) return StartCoroutine((MonoBehaviour)c, (IEnumerator)r);
				return r;
			}
			catch (Exception e) { Report(e); return null; }
		}
		// to each component with the method, with or without the argument as it takes; an inactive object too (`send` reaches a hidden popup)
		internal static void Send(GameObject g, string name, object value, bool hasArg)
		{
			bool any = false;
			foreach (Component c in g.m_comps.ToList())
			{
				if (c.m_destroyed) continue;
				bool one = FindMethod(c.GetType(), name, hasArg) != null ? hasArg : !hasArg;
				if (FindMethod(c.GetType(), name, one) == null) continue;
				Call(c, name, one, value); // a one-argument method sent none gets null: reflection passes a value type's default
				any = true;
			}
			if (!any) Warn("SendMessage " + name + " has no receiver! (" + g.name + ")");
		}

		// ---- components: created in batches; a batch's fields are wired (rule 1), then its components wake
		internal static Component Add(GameObject g, Type t, bool wire)
		{
			if (t == typeof(Transform)) return g.m_tr;
			if (!Creatable(t)) { Warn("Can't add component " + t.Name); return null; }
			s_batchDepth++;
			Component c = null;
			try
			{
				c = (Component)Activator.CreateInstance(t, true);
				c.m_go = g;
				g.m_comps.Add(c);
				s_batch.Add(new KeyValuePair<Component, bool>(c, wire));
			}
			catch (Exception e) { Report(e); }
			finally { EndBatch(); }
			return c;
		}
		static bool Creatable(Type t)
		{
			return typeof(Component).IsAssignableFrom(t) && !t.IsAbstract && !t.ContainsGenericParameters
				&& t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour);
		}
		static void BeginBatch() { s_batchDepth++; }
		static void EndBatch()
		{
			if (s_batchDepth > 1) { s_batchDepth--; return; }
			for (int i = 0; i < s_batch.Count; i++)
				if (s_batch[i].Value && s_batch[i].Key.m_go.m_inWorld) Wire(s_batch[i].Key, 0, new List<Component> { s_batch[i].Key });
			s_tree = null;
			List<KeyValuePair<Component, bool>> list = s_batch;
			s_batch = new List<KeyValuePair<Component, bool>>();
			s_batchDepth = 0;
			foreach (KeyValuePair<Component, bool> kv in list) AwakeComponent(kv.Key);
		}
		static void AwakeComponent(Component c)
		{
			if (c.m_awoken || c.m_destroyed || !Live(c.m_go)) return;
			c.m_awoken = true;
			s_waking.Add(c);
			Call(c, "Awake");
			s_waking.Remove(c);
		}
		internal static void AwakeObject(GameObject g)
		{
			if (Live(g)) foreach (Component c in g.m_comps.ToList()) AwakeComponent(c);
		}
		internal static T Shortcut<T>(GameObject g) where T : Component
		{
			return g.GetComponent<T>() ?? (T)Add(g, typeof(T), false);
		}
		// rule 2: a placeholder gets the component asked of it
		internal static Component AddFor(GameObject g, Type t) { return Creatable(t) ? Add(g, t, true) : null; }

		// ---- rule 1: null serialized fields of object or component type (and null elements of sized arrays) are wired
		// components in their Awake: what they build (e.g. list cells) points back at them, not at a new placeholder
		static readonly List<Component> s_waking = new List<Component>();
		static bool Wirable(Type t) { return t == typeof(GameObject) || t == typeof(Transform) || Creatable(t); }
		/// <summary>
		/// Unity leaves an unassigned serialized reference null; here each null one, and each null
		/// element of a sized array, is filled with a matching component already in the chain, one
		/// whose Awake is running, the clone's or the scene's only one, or a child of the field's
		/// name. Failing those, it gets a new placeholder child, at most MAX_DEPTH levels down.
		/// </summary>
		static void Wire(Component c, int depth, List<Component> chain)
		{
			foreach (FieldInfo f in SerializedFields(c.GetType()))
			{
				if (Wirable(f.FieldType) && Object.IsNull((Object)f.GetValue(c)))
					f.SetValue(c, Make(f.FieldType, f.Name, c.m_go, depth, chain));
				else if (f.FieldType.IsArray && Wirable(f.FieldType.GetElementType()) && f.GetValue(c) is Array a && a.Rank == 1)
					for (int i = 0; i < a.Length; i++)
						if (Object.IsNull((Object)a.GetValue(i))) a.SetValue(Make(a.GetType().GetElementType(), f.Name + "[" + i + "]", c.m_go, depth, chain), i);
			}
		}
		static Object Make(Type t, string name, GameObject owner, int depth, List<Component> chain)
		{
			if (t != typeof(GameObject) && t != typeof(Transform))
			{
				bool many;
				Component c = chain.FirstOrDefault(x => t.IsInstanceOfType(x)) ?? s_waking.LastOrDefault(x => t.IsInstanceOfType(x)) ?? Local(t, out many) ?? (many ? null : Unique(t));
				if (c != null) return c;
			}
			Transform named = Named(owner.m_tr, name);
			if (named != null)
			{
				if (t == typeof(GameObject)) return named.gameObject;
				Component c = named.gameObject.GetComponent(t);
				if (c != null) return c;
			}
			if (depth >= MAX_DEPTH) return null;
			GameObject g = Child(owner.m_tr, name, true);
			if (t == typeof(GameObject)) return g;
			if (t == typeof(Transform)) return g.m_tr;
			Component made = Add(g, t, false);
			if (made != null) Wire(made, depth + 1, new List<Component>(chain) { made });
			return made;
		}
		// in a clone, the tree's own only component of that type (its root and the prefab's listed children)
		static GameObject s_tree;
		static Component Local(Type t, out bool many)
		{
			many = false;
			if ((object)s_tree == null) return null;
			List<Component> r = new List<Component>();
			Collect(s_tree, t, true, r);
			r.RemoveAll(c => c.m_go.m_placeholder && c.m_go != s_tree);
			many = r.Count > 1;
			return r.Count == 1 ? r[0] : null;
		}
		// the scene's only component of a game type (engine and plugin types are too common to pick one)
		static Component Unique(Type t)
		{
			string asm = t.Assembly.GetName().Name;
			if (asm == "UnityEngine" || asm == "Plugins") return null;
			Component found = null;
			foreach (GameObject g in s_objects)
				if (!g.m_destroyed && !g.m_placeholder)
					foreach (Component c in g.m_comps)
						if (!c.m_destroyed && t.IsInstanceOfType(c)) { if (found != null) return null; found = c; }
			return found;
		}
		internal static GameObject Child(Transform parent, string name, bool placeholder)
		{
			GameObject g = new GameObject(name, parent.gameObject.m_inWorld) { m_placeholder = placeholder, m_active = parent.gameObject.m_active };
			g.m_tr.SetParent(parent);
			return g;
		}
		static Transform Named(Transform t, string name) { return t.m_children.FirstOrDefault(x => x.name == name && !x.m_destroyed); }
		// rule 4: a placeholder gives a placeholder child of any name asked; make: a missing part is made, not a placeholder (a prefab's listed children)
		internal static Transform FindChild(Transform t, string path, bool make = false)
		{
			foreach (string part in path.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries))
			{
				Transform c = Named(t, part);
				// Where Unity gives null for a missing child, a placeholder parent here makes one
				// of that name.
				if (c == null && (make || t.gameObject.m_placeholder)) c = Child(t, part, !make).m_tr;
				if (c == null) return null;
				t = c;
			}
			return t;
		}

		// ---- serialized fields, as the engine copies them
		static readonly Dictionary<Type, FieldInfo[]> s_fields = new Dictionary<Type, FieldInfo[]>();
		static FieldInfo[] SerializedFields(Type t)
		{
			FieldInfo[] r;
			if (s_fields.TryGetValue(t, out r)) return r;
			List<FieldInfo> l = new List<FieldInfo>();
			for (Type b = t; b != typeof(Object) && b != null; b = b.BaseType)
				l.AddRange(b.GetFields(ANY | BindingFlags.DeclaredOnly).Where(f => !f.IsInitOnly && !f.IsLiteral
					&& (f.IsPublic || f.IsDefined(typeof(SerializeField), true)) && Serial(f.FieldType)));
			return s_fields[t] = l.ToArray();
		}
		static bool Serial(Type t)
		{
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
			if (t.IsValueType && t.Namespace == "UnityEngine") return true;
			if (t.IsArray) return t.GetArrayRank() == 1 && Serial(t.GetElementType());
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Serial(t.GetGenericArguments()[0]);
			return false; // no game type is [Serializable] or has a [NonSerialized] field
		}
		static readonly MethodInfo s_memberwise = typeof(object).GetMethod("MemberwiseClone", ANY);
		static object Copy(object v, Dictionary<object, object> map)
		{
			object o;
			if (v == null) return null;
			if (v is Object) return map.TryGetValue(v, out o) ? o : v;
			if (v is Array a)
			{
				Array n = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) n.SetValue(Copy(a.GetValue(i), map), i);
				return n;
			}
			if (v is IList l && v.GetType().IsGenericType)
			{
				IList n = (IList)Activator.CreateInstance(v.GetType());
				foreach (object x in l) n.Add(Copy(x, map));
				return n;
			}
			return v is string || v.GetType().IsValueType ? v : s_memberwise.Invoke(v, null);
		}

		// ---- Instantiate: a deep clone of the tree, references inside it pointed at the clones, then wired and woken
		internal static Object Instantiate(Object o)
		{
			if (Object.IsNull(o)) throw new ArgumentException("The thing you want to instantiate is null.");
			GameObject src = o as GameObject ?? (o as Component)?.gameObject;
			if ((object)src == null)
			{
				Object copy = (Object)s_memberwise.Invoke(o, null);
				copy.name = o.name + "(Clone)";
				return copy;
			}
			Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			BeginBatch();
			try
			{
				GameObject dst = s_tree = CloneTree(src, null, map);
				dst.name = src.name + "(Clone)";
				foreach (KeyValuePair<object, object> kv in map.ToList())
					if (kv.Key is Component && !(kv.Key is Transform) && kv.Value != null)
						foreach (FieldInfo f in SerializedFields(kv.Key.GetType())) f.SetValue(kv.Value, Copy(f.GetValue(kv.Key), map));
			}
			finally { EndBatch(); }
			return (Object)map[o];
		}
		static GameObject CloneTree(GameObject src, Transform parent, Dictionary<object, object> map)
		{
			GameObject g = new GameObject(src.name, true) { m_active = src.m_active, m_placeholder = src.m_placeholder };
			if (parent != null) g.m_tr.SetParent(parent);
			g.m_tr.localPosition = src.m_tr.localPosition;
			g.m_tr.localScale = src.m_tr.localScale;
			map[src] = g;
			map[src.m_tr] = g.m_tr;
			foreach (Component c in src.m_comps)
				if (!(c is Transform) && !c.m_destroyed) map[c] = Add(g, c.GetType(), true);
			foreach (Transform t in src.m_tr.m_children.ToList())
				if (!t.m_destroyed) CloneTree(t.gameObject, g.m_tr, map);
			return g;
		}

		// ---- Find: the active object named, or the one at a "/" path
		internal static GameObject Find(string name)
		{
			if (name == null) return null;
			if (!name.Contains('/')) return s_objects.FirstOrDefault(g => Live(g) && g.name == name);
			string[] parts = name.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries);
			foreach (GameObject root in s_objects.Where(g => Live(g) && (object)g.m_tr.m_parent == null && g.name == parts[0]).ToList())
			{
				Transform t = root.m_tr;
				for (int i = 1; t != null && i < parts.Length; i++) t = Nth(t, parts[i]);
				if (t != null) return t.gameObject;
			}
			return null;
		}
		// a path's part "Name#k" is the k-th (from 0) active child of that name, as list cells share one
		static Transform Nth(Transform t, string part)
		{
			int k, h = part.LastIndexOf('#');
			if (h < 0 || !int.TryParse(part.Substring(h + 1), out k)) { k = 0; h = part.Length; }
			return t.m_children.Where(x => x.name == part.Substring(0, h) && Live(x.gameObject)).Skip(k).FirstOrDefault();
		}
		// any object of the world, active or not, by name or full "/" path (what a scene's wiring reaches)
		internal static GameObject FindAny(string name)
		{
			return s_objects.FirstOrDefault(g => !g.m_destroyed && (g.name == name || FullPath(g.m_tr) == name));
		}
		static string FullPath(Transform t) { return (object)t.m_parent == null ? t.name : FullPath(t.m_parent) + "/" + t.name; }
		internal static IEnumerable<Object> FindAll(Type t)
		{
			return s_objects.Where(Live).SelectMany(g => g.m_comps).Where(c => !c.m_destroyed && t.IsInstanceOfType(c)).Cast<Object>();
		}
		internal static void Collect(GameObject g, Type t, bool inactive, List<Component> r)
		{
			if (g.m_destroyed) return;
			if (inactive || g.m_active) r.AddRange(g.m_comps.Where(c => !c.m_destroyed && t.IsInstanceOfType(c)));
			foreach (Transform c in g.m_tr.m_children.ToList()) Collect(c.gameObject, t, inactive, r);
		}

		// ---- types by name across the loaded assemblies and those they reference, gathered once: the first call comes from a
		// running scene, so the start or the test assembly is loaded and the walk loads all it reaches (the game, the plugins)
		static Type[] s_types;
		internal static Type[] AllTypes()
		{
			if (s_types != null) return s_types;
			Assembly[] loaded = AppDomain.CurrentDomain.GetAssemblies();
			Queue<Assembly> todo = new Queue<Assembly>(loaded);
			HashSet<string> seen = new HashSet<string>(loaded.Select(a => a.GetName().Name));
			while (todo.Count > 0)
				foreach (AssemblyName n in todo.Dequeue().GetReferencedAssemblies())
					if (seen.Add(n.Name) && !n.Name.StartsWith("System") && !n.Name.StartsWith("Microsoft") && n.Name != "netstandard" && n.Name != "mscorlib")
						try { todo.Enqueue(Assembly.Load(n)); } catch { }
			loaded = AppDomain.CurrentDomain.GetAssemblies();
			return s_types = loaded.Where(a => !a.IsDynamic).SelectMany(a => { try { return a.GetTypes(); } catch (ReflectionTypeLoadException e) { return e.Types.Where(x => x != null).ToArray(); } }).ToArray();
		}
		static readonly Dictionary<string, Type> s_byName = new Dictionary<string, Type>();
		internal static Type TypeByName(string name)
		{
			Type t;
			if (s_byName.TryGetValue(name, out t)) return t;
			t = AllTypes().Where(x => x.Name == name && typeof(Component).IsAssignableFrom(x)).OrderBy(x => x.Namespace != null).FirstOrDefault();
			return s_byName[name] = t;
		}

		// ---- destroy
		internal static void Destroy(Object o, float t)
		{
			if (!Object.IsNull(o)) s_destroy.Add(new KeyValuePair<Object, float>(o, s_time + t));
		}
		internal static void DestroyNow(Object o)
		{
			if (Object.IsNull(o)) return;
			if (o is GameObject g)
			{
				foreach (Transform t in g.m_tr.m_children.ToList()) DestroyNow(t.gameObject);
				foreach (Component c in g.m_comps.ToList()) if (!(c is Transform)) DestroyNow(c);
				g.m_destroyed = g.m_tr.m_destroyed = true;
				g.m_tr.SetParent(null);
				s_objects.Remove(g);
			}
			else if (o is Transform) DestroyNow(((Transform)o).gameObject);
			else if (o is Component c)
			{
				if (c.m_awoken) Call(c, "OnDestroy");
				c.m_destroyed = true;
				c.m_go.m_comps.Remove(c);
			}
			else o.m_destroyed = true;
		}

		// ---- coroutines and invokes
		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			if (routine == null) return null;
			if (!Live(owner.gameObject)) { Warn("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!"); return null; }
			Coroutine co = new Coroutine { m_owner = owner, m_routine = routine };
			s_coroutines.Add(co);
			Step(co);
			return co;
		}
		// the game yields null, WaitForSeconds or a WWW (never a routine or a coroutine)
		static void Step(Coroutine co)
		{
			bool more;
			try { more = co.m_routine.MoveNext(); }
			catch (Exception e) { Report(e); more = false; }
			if (!more) { co.m_done = true; return; }
			object y = co.m_routine.Current;
			int frame = s_frame;
			float until = y is WaitForSeconds ? s_time + ((WaitForSeconds)y).m_seconds : 0;
			WWW www = y as WWW;
			co.m_ready = www != null ? (() => www.isDone) : y is WaitForSeconds ? (() => s_time >= until) : (Func<bool>)(() => s_frame > frame);
		}

		// ---- a frame
		static IEnumerable<Component> LiveComponents()
		{
			foreach (GameObject g in s_objects.ToList())
				if (Live(g))
					foreach (Component c in g.m_comps.ToList())
						if (!c.m_destroyed && Live(g)) yield return c;
		}
		/// <summary>
		/// Only Start, Update, coroutines, timed destroys, level loads and web results are handled
		/// in a frame; LateUpdate, FixedUpdate, OnGUI and OnEnable, which Unity also calls, never
		/// run here.
		/// </summary>
		internal static void Frame()
		{
			s_frame++;
			s_time = s_frame * DT;
			Input.NewFrame();
			foreach (Component c in LiveComponents())
				if (c.m_awoken && !c.m_started) { c.m_started = true; Call(c, "Start"); }
			foreach (Component c in LiveComponents())
				if (c.m_started) Call(c, "Update");
			foreach (Coroutine co in s_coroutines.ToList())
			{
				if (co.m_done) continue;
				if (co.m_owner.m_destroyed || !Live(co.m_owner.gameObject)) co.m_done = true;
				else if (co.m_ready()) Step(co);
			}
			s_coroutines.RemoveAll(co => co.m_done);
			foreach (KeyValuePair<Object, float> kv in s_destroy.ToList())
				if (kv.Value <= s_time + 0.0001f) { s_destroy.Remove(kv); DestroyNow(kv.Key); }
			if (s_loadLevel != null) { string name = s_loadLevel; s_loadLevel = null; LoadNow(name); }
			// Unpaced, the frame waits for every pending request, so a request is done at the end
			// of the frame it was sent in; in Unity it finishes whenever the server answers.
			Web.EndFrame(!Player.Paced);
		}
		internal static void Broadcast(string method, bool hasArg = false, object arg = null)
		{
			foreach (Component c in LiveComponents().ToList()) if (c.m_awoken) Call(c, method, hasArg, arg);
		}

		// ---- scene load: everything not kept is destroyed; the scene is built whole, wired, then woken
		internal static void LoadNow(string name)
		{
			// Unlike a Unity scene, which is loaded from saved data, the level here is only the
			// Player.Scenes entry of object paths and component types, so its references are wired
			// rather than loaded.
			Dictionary<string, Type[]> scene;
			if (!Player.Scenes.TryGetValue(name, out scene)) { Warn("Level '" + name + "' couldn't be loaded because it is not in the scene table"); return; }
			foreach (GameObject g in s_objects.Where(g => (object)g.m_tr.m_parent == null && !g.m_keep).ToList()) DestroyNow(g);
			s_destroy.RemoveAll(kv => Object.IsNull(kv.Key));
			Dictionary<string, GameObject> made = new Dictionary<string, GameObject>();
			Func<string, GameObject> get = null;
			get = path =>
			{
				GameObject g;
				if (made.TryGetValue(path, out g)) return g;
				int k = path.LastIndexOf('/');
				g = new GameObject(path.Substring(k + 1).TrimStart('!'), true) { m_active = path[k + 1] != '!' }; // "!name": starts inactive
				if (k >= 0) g.m_tr.SetParent(get(path.Substring(0, k)).m_tr);
				return made[path] = g;
			};
			s_levelName = name;
			BeginBatch();
			try
			{
				foreach (KeyValuePair<string, Type[]> kv in scene)
				{
					GameObject g = get(kv.Key);
					foreach (Type t in kv.Value) Add(g, t, true);
				}
			}
			finally { EndBatch(); }
		}
	}
}

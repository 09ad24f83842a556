// Stand-in for the Unity player loop: scenes, messages, coroutines, invokes and frames, with the small API a host drives it by.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		public const int FramesPerSecond = 30;
		internal static List<Object> all = new List<Object>();
		internal static int frame;
		internal static Touch[] touches = new Touch[0];
		static bool building;
		static string pending;
		static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
		static readonly Dictionary<int, Vector2> lastTouch = new Dictionary<int, Vector2>();
		static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();

		public static string ActiveScene { get; private set; }
		public static bool QuitRequested { get; internal set; }
		public static event Action<string> SceneLoaded;

		/// <summary>
		/// Game time moves in fixed 1/30 s frames, unlike Unity's variable frame time; seconds
		/// round up to whole frames, so 0.5 s is 15 frames and 0.1 s is 3, with the 1e-3 keeping
		/// small float error from adding a frame.
		/// </summary>
		internal static int Frames(float seconds) { return (int)Math.Ceiling(seconds * FramesPerSecond - 1e-3); }

		public static void RegisterScene(string name, Action builder) { builders[name] = builder; }

		/// <summary>Unloads the current scene, then builds NAME and sends Awake and OnEnable to its components.</summary>
		public static void LoadScene(string name)
		{
			Unload();
			ActiveScene = name;
			building = true;
			try { builders[name](); }
			finally { building = false; }
			foreach (MonoBehaviour b in all.OfType<MonoBehaviour>().ToList()) Refresh(b);
			SceneLoaded?.Invoke(name);
		}

		internal static void RequestScene(string name) { pending = name; }

		/// <summary>Ends the scene's objects: OnDisable, OnDestroy, and their coroutines and invokes.</summary>
		public static void Unload()
		{
			List<MonoBehaviour> behaviours = all.OfType<MonoBehaviour>().ToList();
			foreach (MonoBehaviour b in behaviours) if (b.live) { b.live = false; Message(b, "OnDisable"); }
			foreach (MonoBehaviour b in behaviours) if (b.awoken) Message(b, "OnDestroy");
			foreach (Object o in all) o.destroyed = true;
			foreach (MonoBehaviour b in behaviours) { b.coroutines.Clear(); b.invokes.Clear(); }
			all.Clear();
			pending = null;
			QuitRequested = false;
		}

		/// <summary>Makes an object and its children an asset: outside the scene, given no messages.</summary>
		public static void MakePrefab(GameObject go)
		{
			foreach (Transform t in go.transform.Tree())
			{
				t.gameObject.isAsset = true;
				all.Remove(t.gameObject);
				foreach (Component c in t.gameObject.components) all.Remove(c);
			}
		}

		/// <summary>Runs one frame with the given touches: OnMouseDown, Start, Update, coroutines, invokes, then a pending scene load.</summary>
		public static void Frame(params Touch[] frameTouches)
		{
			frame++;
			touches = frameTouches;
			Camera cam = Camera.main;
			foreach (Touch t in touches.Where(t => t.phase == TouchPhase.Began))
				if (cam != null && Physics.Raycast(cam.ScreenPointToRay(t.position), out RaycastHit hit))
					foreach (MonoBehaviour b in hit.collider.gameObject.components.OfType<MonoBehaviour>().ToList()) Message(b, "OnMouseDown");
			foreach (MonoBehaviour b in all.OfType<MonoBehaviour>().ToList())
			{
				if (!b.live || !b.enabled) continue;
				if (!b.started) { b.started = true; Message(b, "Start"); }
				if (b.live) Message(b, "Update");
			}
			foreach (MonoBehaviour b in all.OfType<MonoBehaviour>().ToList())
				foreach (Coroutine c in b.coroutines.ToList())
					if (!c.done && frame >= c.readyFrame && (c.waitFor == null || c.waitFor.done)) Step(b, c);
			foreach (MonoBehaviour b in all.OfType<MonoBehaviour>().ToList())
				foreach (var inv in b.invokes.ToList().Where(i => i.due <= frame))
				{
					int i = b.invokes.IndexOf(inv);
					if (i < 0) continue;
					if (inv.every > 0) b.invokes[i] = (inv.method, frame + inv.every, inv.every); else b.invokes.RemoveAt(i);
					Call(b, inv.method, new object[0]);
				}
			touches = new Touch[0];
			if (pending != null) LoadScene(pending);
		}

		/// <summary>Runs frames for that much game time, or until the app quits.</summary>
		public static void Wait(float seconds)
		{
			for (int i = 0, n = Frames(seconds); i < n && !QuitRequested; i++) Frame();
		}

		/// <summary>One frame with these fingers; deltaPosition comes from each finger's last position.</summary>
		public static void Touch(params (Vector2 position, TouchPhase phase)[] fingers)
		{
			Touch[] t = new Touch[fingers.Length];
			for (int i = 0; i < fingers.Length; i++)
			{
				Vector2 last = fingers[i].phase != TouchPhase.Began && lastTouch.ContainsKey(i) ? lastTouch[i] : fingers[i].position;
				t[i] = new Touch { fingerId = i, position = fingers[i].position, phase = fingers[i].phase, deltaPosition = fingers[i].position - last };
				lastTouch[i] = fingers[i].position;
			}
			Frame(t);
		}

		internal static string PathOf(GameObject g)
		{
			Transform p = g.transform.parent;
			return p == null ? g.name : PathOf(p.gameObject) + "/" + g.name;
		}

		internal static IEnumerable<T> Live<T>(Type type)
		{
			return all.Where(o => type.IsInstanceOfType(o) && !o.destroyed && (o as GameObject ?? ((Component)o).gameObject).activeInHierarchy).Cast<T>();
		}

		internal static void Added(Component c)
		{
			if (c.gameObject.isAsset) return;
			all.Add(c);
			if (!building && c is MonoBehaviour b) Refresh(b);
		}

		internal static void ActiveChanged(GameObject g)
		{
			if (building || g.isAsset) return;
			foreach (Transform t in g.transform.Tree())
				foreach (MonoBehaviour b in t.gameObject.components.OfType<MonoBehaviour>().ToList()) Refresh(b);
		}

		/// <summary>Sends Awake and OnEnable to a behaviour that has become active, OnDisable to one that has stopped being so.</summary>
		static void Refresh(MonoBehaviour b)
		{
			if (b.destroyed || b.gameObject.isAsset) return;
			if (b.gameObject.activeInHierarchy && !b.live)
			{
				if (!b.awoken) { b.awoken = true; Message(b, "Awake"); }
				if (b.enabled && b.gameObject.activeInHierarchy && !b.live) { b.live = true; Message(b, "OnEnable"); }
			}
			else if (!b.gameObject.activeInHierarchy && b.live)
			{
				b.live = false;
				Message(b, "OnDisable");
				b.coroutines.ForEach(c => c.done = true);
				b.coroutines.Clear();
			}
		}

		static void Message(MonoBehaviour b, string name)
		{
			object r = Call(b, name, new object[0]);
			if (r is IEnumerator e) Run(b, e, null);
		}

		/// <summary>Calls a method found by name at any visibility; an exception is logged and ends only that call.</summary>
		internal static object Call(object target, string name, object[] args)
		{
			var key = (target.GetType(), name, args.Length);
			if (!methods.TryGetValue(key, out MethodInfo m))
			{
				for (Type t = target.GetType(); t != null && m == null; t = t.BaseType)
					m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
						.FirstOrDefault(x => x.Name == name && x.GetParameters().Length == args.Length);
				methods[key] = m;
			}
			if (m == null) return null;
			try { return m.Invoke(target, args); }
			catch (TargetInvocationException e) { Debug.LogError(e.InnerException.GetType().Name + ": " + e.InnerException.Message); return null; }
		}

		internal static Coroutine Run(MonoBehaviour b, IEnumerator routine, string name)
		{
			Coroutine c = new Coroutine { methodName = name };
			c.stack.Push(routine);
			b.coroutines.Add(c);
			Step(b, c);
			return c;
		}

		internal static void Stop(MonoBehaviour b, Coroutine c)
		{
			c.done = true;
			b.coroutines.Remove(c);
		}

		/// <summary>Runs a coroutine to its next yield; a nested IEnumerator runs at once and is waited for.</summary>
		static void Step(MonoBehaviour b, Coroutine c)
		{
			while (true)
			{
				IEnumerator top = c.stack.Peek();
				bool more;
				try { more = top.MoveNext(); }
				catch (Exception e) { Debug.LogError(e.GetType().Name + ": " + e.Message); Stop(b, c); return; }
				if (c.done) return;
				if (!more)
				{
					c.stack.Pop();
					if (c.stack.Count == 0) { Stop(b, c); return; }
					continue;
				}
				if (top.Current is IEnumerator inner) { c.stack.Push(inner); continue; }
				c.waitFor = top.Current as Coroutine;
				// A WaitForSeconds resumes after that many whole frames, at least one, not on
				// Unity's scaled clock; every other yield that is not an IEnumerator or Coroutine
				// resumes next frame, so nothing resumes later in the same frame as Unity's
				// WaitForEndOfFrame does.
				c.readyFrame = frame + (top.Current is WaitForSeconds w ? Math.Max(1, Frames(w.seconds)) : 1);
				return;
			}
		}

		internal static T Clone<T>(T original) where T : Object
		{
			GameObject src = original as GameObject ?? ((Component)(Object)original).gameObject;
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			GameObject copy = Copy(src, null, map);
			copy.name = src.name + "(Clone)";
			foreach (Component c in map.Values.OfType<Component>().Where(c => !(c is Transform))) Remap(c, map);
			if (!building) ActiveChanged(copy);
			return (T)map[original];
		}

		static GameObject Copy(GameObject src, Transform parent, Dictionary<Object, Object> map)
		{
			Transform t = (Transform)src.transform.CloneShallow();
			t.Relink(parent, new List<Transform>());
			if (parent != null) parent.children.Add(t);
			GameObject g = new GameObject(src.name, t) { tag = src.tag, layer = src.layer, activeSelf = src.activeSelf };
			map[src] = g;
			map[src.transform] = t;
			foreach (Component c in src.components.Skip(1))
			{
				Component n = (Component)c.CloneShallow();
				n.gameObject = g;
				n.Cloned();
				g.components.Add(n);
				all.Add(n);
				map[c] = n;
			}
			foreach (Transform child in src.transform.children) Copy(child.gameObject, t, map);
			return g;
		}

		/// <summary>Points a copied component's references to objects inside the original at their copies.</summary>
		static void Remap(Component c, Dictionary<Object, Object> map)
		{
			for (Type t = c.GetType(); t != typeof(Component); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					object v = f.GetValue(c);
					if (v is Object o && map.TryGetValue(o, out Object n)) f.SetValue(c, n);
					else if (v is Object[] a)
					{
						Array copy = (Array)a.Clone();
						for (int i = 0; i < a.Length; i++) if (a[i] != null && map.TryGetValue(a[i], out Object e)) copy.SetValue(e, i);
						f.SetValue(c, copy);
					}
					else if (v is IList list && f.FieldType.IsGenericType && typeof(Object).IsAssignableFrom(f.FieldType.GetGenericArguments()[0]))
					{
						IList copy = (IList)Activator.CreateInstance(f.FieldType);
						foreach (Object e in list) copy.Add(e != null && map.TryGetValue(e, out Object m) ? m : e);
						f.SetValue(c, copy);
					}
				}
		}
	}
}

// Stand-in for Unity's object model: Object, GameObject, Component, Transform and MonoBehaviour.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;
		public virtual string name { get; set; }

		public static bool operator ==(Object a, Object b)
		{
			bool an = a is null || a.destroyed, bn = b is null || b.destroyed;
			return an || bn ? an && bn : ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return o != null; }

		public static T Instantiate<T>(T original) where T : Object { return Engine.Clone(original); }
		public static Object FindObjectOfType(Type type) { return Engine.Live<Object>(type).FirstOrDefault(); }
		public static T[] FindObjectsOfType<T>() where T : Object { return Engine.Live<T>(typeof(T)).ToArray(); }
		internal Object CloneShallow() { return (Object)MemberwiseClone(); }
	}

	public sealed class GameObject : Object
	{
		internal List<Component> components = new List<Component>();
		internal bool isAsset;
		public string tag = "Untagged";
		public int layer;
		public bool activeSelf { get; internal set; } = true;
		public Transform transform { get; private set; }
		public GameObject gameObject { get { return this; } }

		public GameObject(string name, params Type[] types) : this(name, types.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform())
		{
			foreach (Type t in types) if (t != typeof(RectTransform)) AddComponent(t);
		}
		internal GameObject(string name, Transform t)
		{
			this.name = name;
			transform = t;
			t.gameObject = this;
			components.Add(t);
			Engine.all.Add(this);
			Engine.all.Add(t);
		}

		public bool activeInHierarchy { get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

		public void SetActive(bool value)
		{
			if (activeSelf == value) return;
			activeSelf = value;
			Engine.ActiveChanged(this);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type type)
		{
			Component c = (Component)Activator.CreateInstance(type);
			c.gameObject = this;
			components.Add(c);
			Engine.Added(c);
			return c;
		}
		public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }
		public T[] GetComponents<T>() { return components.OfType<T>().ToArray(); }
		public T GetComponentInChildren<T>() { return GetComponentsInChildren<T>().FirstOrDefault(); }
		/// <summary>
		/// Every object under this one is searched, inactive ones too, whatever includeInactive
		/// says. Unity's default leaves inactive objects out, so GetComponentInChildren here can
		/// also return a component of an inactive child, which Unity would skip.
		/// </summary>
		public T[] GetComponentsInChildren<T>(bool includeInactive = true) { return transform.Tree().Select(t => t.gameObject).SelectMany(g => g.components.OfType<T>()).ToArray(); }

		public static GameObject Find(string name)
		{
			return Engine.Live<GameObject>(typeof(GameObject)).FirstOrDefault(g => g.name == name || Engine.PathOf(g) == name);
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
		public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
		public T GetComponentInChildren<T>() { return gameObject.GetComponentInChildren<T>(); }
		/// <summary>
		/// includeInactive is dropped here as well, so inactive children are always searched.
		/// </summary>
		public T[] GetComponentsInChildren<T>(bool includeInactive = true) { return gameObject.GetComponentsInChildren<T>(); }
		/// <summary>Called on a fresh copy made by Instantiate, to drop what must not be shared.</summary>
		internal virtual void Cloned() { }
	}

	public class Transform : Component, IEnumerable
	{
		internal List<Transform> children = new List<Transform>();
		public Transform parent { get; private set; }
		public Vector3 localPosition;
		public Vector3 localScale = Vector3.one;
		public Quaternion localRotation;

		public Vector3 position
		{
			// World position is the parent's world position plus the local offset. The parent's
			// rotation and scale are ignored here, whereas Unity applies both to localPosition.
			get { return parent == null ? localPosition : parent.position + localPosition; }
			set { localPosition = parent == null ? value : value - parent.position; }
		}
		public Vector3 lossyScale { get { Vector3 s = parent == null ? Vector3.one : parent.lossyScale; return new Vector3(s.x * localScale.x, s.y * localScale.y, s.z * localScale.z); } }
		public Vector3 localEulerAngles { get { return localRotation.eulerAngles; } set { localRotation = Quaternion.Euler(value.x, value.y, value.z); } }
		public int childCount { get { return children.Count; } }
		public Transform GetChild(int index) { return children[index]; }

		/// <summary>
		/// Adds the Euler angles together instead of composing the two rotations as Unity does, so
		/// the results agree only when both turns are about the same single axis.
		/// </summary>
		public void Rotate(Vector3 eulers) { localEulerAngles = localEulerAngles + eulers; }

		/// <summary>Keeps the world position, as Unity's SetParent does by default.</summary>
		public void SetParent(Transform newParent)
		{
			Vector3 world = position;
			bool wasActive = gameObject.activeInHierarchy;
			if (parent != null) parent.children.Remove(this);
			parent = newParent;
			if (newParent != null) newParent.children.Add(this);
			position = world;
			if (wasActive != gameObject.activeInHierarchy) Engine.ActiveChanged(gameObject);
		}
		internal void Relink(Transform newParent, List<Transform> newChildren) { parent = newParent; children = newChildren; }

		internal IEnumerable<Transform> Tree() { yield return this; foreach (Transform c in children.ToList()) foreach (Transform t in c.Tree()) yield return t; }
		public IEnumerator GetEnumerator() { return children.ToList().GetEnumerator(); }
	}

	public class RectTransform : Transform
	{
		public Vector3 anchoredPosition3D;
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class Coroutine
	{
		internal Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal string methodName;
		internal int readyFrame;
		internal Coroutine waitFor;
		internal bool done;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, live, started;
		internal List<Coroutine> coroutines = new List<Coroutine>();
		internal List<(string method, int due, int every)> invokes = new List<(string, int, int)>();

		internal override void Cloned()
		{
			awoken = live = started = false;
			coroutines = new List<Coroutine>();
			invokes = new List<(string, int, int)>();
		}

		public Coroutine StartCoroutine(IEnumerator routine) { return Engine.Run(this, routine, null); }
		public Coroutine StartCoroutine(string methodName, object value = null)
		{
			object r = Engine.Call(this, methodName, value == null ? new object[0] : new[] { value });
			return r is IEnumerator e ? Engine.Run(this, e, methodName) : null;
		}
		public void StopCoroutine(string methodName) { foreach (Coroutine c in coroutines.Where(c => c.methodName == methodName).ToList()) Engine.Stop(this, c); }
		public void StopAllCoroutines() { foreach (Coroutine c in coroutines.ToList()) Engine.Stop(this, c); }

		public void Invoke(string methodName, float time) { InvokeRepeating(methodName, time, 0); }
		public void InvokeRepeating(string methodName, float time, float repeatRate)
		{
			invokes.Add((methodName, Engine.frame + Engine.Frames(time), repeatRate > 0 ? Math.Max(1, Engine.Frames(repeatRate)) : 0));
		}
	}

	public class WaitForSeconds
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	[AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public class TextAreaAttribute : Attribute { public TextAreaAttribute(int minLines, int maxLines) { } }
	/// <summary>
	/// These attributes drop their constructor arguments, whereas Unity's RangeAttribute keeps min
	/// and max as fields.
	/// </summary>
	[AttributeUsage(AttributeTargets.Field)] public class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
}

// Stand-in for Unity's UI, event-system, events, scene-management and networking namespaces, as far as the scripts use them.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
	public delegate void UnityAction();

	public class UnityEvent
	{
		readonly List<UnityAction> listeners = new List<UnityAction>();
		public void AddListener(UnityAction call) { listeners.Add(call); }
		public void Invoke() { foreach (UnityAction a in listeners.ToArray()) a(); }
	}
}

namespace UnityEngine.UI
{
	public class Text : MonoBehaviour
	{
		public string text = "";
		public RectTransform rectTransform { get { return transform as RectTransform; } }
	}

	public class Image : MonoBehaviour
	{
		public Color color = Color.white;
		public float fillAmount = 1;
		public Sprite sprite;
	}

	public class Scrollbar : MonoBehaviour
	{
		float _value;
		public float value { get { return _value; } set { _value = Mathf.Clamp(value, 0, 1); } }
	}

	public class Button : MonoBehaviour
	{
		public class ButtonClickedEvent : Events.UnityEvent { }
		public ButtonClickedEvent onClick = new ButtonClickedEvent();
		internal override void Cloned() { base.Cloned(); onClick = new ButtonClickedEvent(); }
	}
}

namespace UnityEngine.EventSystems
{
	public class EventSystem : MonoBehaviour
	{
		public bool IsPointerOverGameObject() { return false; }
		/// <summary>The stand-in lays out no UI, so no touch is over it either.</summary>
		public bool IsPointerOverGameObject(int pointerId) { return false; }
	}
}

namespace UnityEngine.SceneManagement
{
	public enum LoadSceneMode { Single }

	/// <summary>A load takes effect at the end of the frame.</summary>
	public static class SceneManager
	{
		public static void LoadScene(string sceneName) { Engine.RequestScene(sceneName); }
		public static void LoadSceneAsync(string sceneName, LoadSceneMode mode = LoadSceneMode.Single) { Engine.RequestScene(sceneName); }
	}
}

namespace UnityEngine.Networking
{
	/// <summary>Holds the namespace that a script imports; nothing in it is called.</summary>
	internal static class Namespace { }
}

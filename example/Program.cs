// The example host: starts at a scene and reads commands from standard input, one a line, playing the engine's part.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Vuforia;

public static class Program
{
	public static void Main(string[] args)
	{
		// Scene builders must be registered before the first LoadScene, which looks the name up in
		// Engine's builder table.
		Scenes.Register();
		// Subscribed before the first load, so the starting scene's name is printed too.
		Engine.SceneLoaded += name => Console.WriteLine("scene: " + name);
		Engine.LoadScene(args.Length > 0 ? args[0] : "Splash");
		string line;
		// Runs until the app requests quit, standard input ends, or Run returns false on a quit
		// command; a line whose error Run catches still keeps the loop going.
		while (!Engine.QuitRequested && (line = Console.ReadLine()) != null && Run(line)) { }
	}

	/// <summary>Carries out one command line; false at quit.</summary>
	public static bool Run(string line)
	{
		// Text after # is dropped, then splitting with a null separator breaks at any whitespace
		// and drops empty entries: "click Menu  Help # note" gives click, Menu, Help.
		string[] w = line.Split('#')[0].Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
		if (w.Length == 0) return true;
		try
		{
			switch (w[0])
			{
				case "quit": return false;
				// Seconds become whole frames at 30 per second, so "wait 2" runs 60 frames unless
				// the app quits first.
				case "wait": Engine.Wait(Number(w[1])); break;
				case "load": Engine.LoadScene(w[1]); break;
				case "click":
					Click(Find(w[1]), w.Length > 2 ? w[2] : null, w.Length > 3 ? w[3] : null);
					// One frame follows the click so Start, Update, coroutines and invokes react
					// before the next command is read.
					Engine.Frame();
					break;
				case "touch":
					var fingers = new List<(Vector2, TouchPhase)>();
					// Words are read in triples of x, y and phase, the phase matched ignoring
					// case; an incomplete trailing triple is ignored, so "touch 10 20 began 30"
					// gives one finger at (10, 20).
					for (int i = 1; i + 2 < w.Length; i += 3) fingers.Add((new Vector2(Number(w[i]), Number(w[i + 1])), Enum.Parse<TouchPhase>(w[i + 2], true)));
					Engine.Touch(fingers.ToArray());
					break;
				case "track":
				case "lose":
					if (!TrackableBehaviour.SetTracked(w[1], w[0] == "track")) Console.WriteLine("no target " + w[1]);
					break;
				// A name with no public static Notify_ method makes GetMethod return null and
				// Invoke throw NullReferenceException, which the catch below reports.
				case "notify": typeof(PLEventManager).GetMethod("Notify_" + w[1]).Invoke(null, null); break;
				case "show":
					// With no argument, every root object, one without a parent, is printed with
					// its whole tree.
					foreach (GameObject g in w.Length > 1 ? new[] { Find(w[1]) } : UnityEngine.Object.FindObjectsOfType<Transform>().Where(t => t.parent == null).Select(t => t.gameObject)) Show(g, 0);
					break;
				default: Console.WriteLine("unknown command: " + w[0]); break;
			}
		}
		catch (Exception e) when (e is IndexOutOfRangeException || e is ArgumentException || e is FormatException || e is NullReferenceException || e is TargetInvocationException)
		{
			// InnerException unwraps the reflection wrapper so the message is the called method's
			// own.
			Console.WriteLine("bad command: " + line.Trim() + " (" + (e.InnerException ?? e).Message + ")");
		}
		return true;
	}

	/// <summary>
	/// Invariant culture, so "0.5" parses the same under any system locale.
	/// </summary>
	static float Number(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

	/// <summary>An active object by name or path; a path's later parts are child names or indexes.</summary>
	public static GameObject Find(string path)
	{
		string[] parts = path.Split('/');
		GameObject g = GameObject.Find(parts[0]) ?? throw new ArgumentException("no active object " + parts[0]);
		foreach (string p in parts.Skip(1))
		{
			// A numeric part picks the child at that index whether or not it is active; a name
			// picks the first active child with that name, so "MainMenu/HelpPanel/2" and
			// "MainMenu/HelpPanel/Next" reach the same button, as Scenes adds Scrollbar, Ok and
			// Next in that order.
			Transform t = int.TryParse(p, out int i) ? g.transform.GetChild(i) : g.transform.Cast<Transform>().FirstOrDefault(c => c.name == p && c.gameObject.activeSelf);
			g = t?.gameObject ?? throw new ArgumentException("no active object " + path);
		}
		return g;
	}

	/// <summary>With a method, calls that public method of the object's component; without, invokes its Button's onClick. The frame it happens in then runs.</summary>
	public static void Click(GameObject g, string method, string arg)
	{
		// Without a Button component, GetComponent gives null and Invoke throws
		// NullReferenceException, which Run reports.
		if (method == null) { g.GetComponent<Button>().onClick.Invoke(); return; }
		foreach (MonoBehaviour c in g.GetComponents<MonoBehaviour>())
		{
			// Components are tried in order; the first public method with that name that takes one
			// parameter when an argument is given, or none otherwise, is called.
			MethodInfo m = c.GetType().GetMethods().FirstOrDefault(x => x.Name == method && x.GetParameters().Length == (arg == null ? 0 : 1));
			if (m == null) continue;
			// The argument text is converted to the parameter's type, so "2" becomes the int 2 for
			// an int parameter.
			m.Invoke(c, arg == null ? null : new[] { Convert.ChangeType(arg, m.GetParameters()[0].ParameterType, CultureInfo.InvariantCulture) });
			return;
		}
		throw new ArgumentException("no public method " + method);
	}

	static void Show(GameObject g, int depth)
	{
		// An inactive object is skipped together with its whole subtree, since the recursion below
		// always passes through this check.
		if (!g.activeSelf) return;
		// Two spaces of indent per level of depth.
		List<string> parts = new List<string> { new string(' ', depth * 2) + g.name };
		foreach (Component c in g.GetComponents<Component>())
		{
			if (c is Text text) parts.Add("text=\"" + text.text + "\"");
			if (c is TextMesh mesh) parts.Add("text=\"" + mesh.text + "\"");
			if (c is Image image) parts.Add((image.enabled ? "" : "hidden ") + "fill=" + image.fillAmount + " color=" + image.color + (image.sprite != null ? " sprite=" + image.sprite.name : ""));
			if (c is Scrollbar bar) parts.Add("value=" + bar.value);
			if (c is Renderer r) parts.Add("renderer " + (r.enabled ? "on" : "off") + (r.sharedMaterial != null ? " color=" + r.sharedMaterial.color : ""));
			if (c is Collider col) parts.Add("collider " + (col.enabled ? "on" : "off"));
			if (c is MediaPlayerCtrl video) parts.Add("video " + video.GetCurrentState() + " volume=" + video._volume);
		}
		Vector3 p = g.transform.localPosition;
		// Position, scale and rotation are printed only when they differ from 0, 1 and 0, which
		// keeps untouched objects to one short line.
		if (p.x != 0 || p.y != 0 || p.z != 0) parts.Add("position=" + p);
		Vector3 s = g.transform.localScale;
		if (s.x != 1 || s.y != 1 || s.z != 1) parts.Add("scale=" + s);
		Vector3 e = g.transform.localEulerAngles;
		if (e.x != 0 || e.y != 0 || e.z != 0) parts.Add("rotation=" + e);
		Console.WriteLine(string.Join(" ", parts));
		foreach (Transform child in g.transform) Show(child.gameObject, depth + 1);
	}
}

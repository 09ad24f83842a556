// Stand-in for Unity's platform services: PlayerPrefs in a text file, Application, WWW over HttpClient and asset bundles in a small text format.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text;

namespace UnityEngine
{
	/// <summary>Kept as key=value lines in PlayerPrefs.txt under persistentDataPath, written on each change.</summary>
	public static class PlayerPrefs
	{
		static string File_ { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); } }

		static Dictionary<string, string> Read()
		{
			return File.Exists(File_) ? File.ReadAllLines(File_).Where(l => l.Contains('=')).ToDictionary(l => l.Substring(0, l.IndexOf('=')), l => l.Substring(l.IndexOf('=') + 1)) : new Dictionary<string, string>();
		}

		static void Write(Dictionary<string, string> prefs) { File.WriteAllLines(File_, prefs.Select(p => p.Key + "=" + p.Value)); }

		public static void SetInt(string key, int value) { Dictionary<string, string> p = Read(); p[key] = value.ToString(); Write(p); }
		public static int GetInt(string key, int defaultValue = 0) { return Read().TryGetValue(key, out string v) && int.TryParse(v, out int i) ? i : defaultValue; }
		public static bool HasKey(string key) { return Read().ContainsKey(key); }
		public static void DeleteAll() { Write(new Dictionary<string, string>()); }
		public static void Save() { }
	}

	public enum NetworkReachability { NotReachable, ReachableViaLocalAreaNetwork }

	public static class Application
	{
		/// <summary>Env PERSISTENT_DATA_PATH, else persistent/ under the working folder.</summary>
		public static string persistentDataPath
		{
			get
			{
				string path = Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH");
				if (string.IsNullOrEmpty(path)) path = Path.Combine(Directory.GetCurrentDirectory(), "persistent");
				Directory.CreateDirectory(path);
				return path.TrimEnd('/');
			}
		}
		public static NetworkReachability internetReachability { get { return NetworkReachability.ReachableViaLocalAreaNetwork; } }
		public static void Quit() { Engine.QuitRequested = true; }
	}

	public static class Caching
	{
		public static bool ready { get { return true; } }
	}

	/// <summary>A plain HTTP GET made in the constructor; env WWW_HOST (host:port), when set, replaces the host of every URL.</summary>
	public class WWW : IDisposable
	{
		static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
		public string error;
		public byte[] bytes = new byte[0];
		public float progress;

		public WWW(string url)
		{
			string host = Environment.GetEnvironmentVariable("WWW_HOST");
			if (!string.IsNullOrEmpty(host)) url = "http://" + host + new Uri(url).PathAndQuery;
			try
			{
				using (HttpResponseMessage r = client.GetAsync(url).Result)
				{
					bytes = r.Content.ReadAsByteArrayAsync().Result;
					if (!r.IsSuccessStatusCode) error = (int)r.StatusCode + " " + r.ReasonPhrase;
				}
			}
			catch (Exception e) { error = (e.InnerException ?? e).Message; }
			progress = 1;
		}

		public string text { get { return Encoding.UTF8.GetString(bytes); } }
		public AssetBundle assetBundle { get { return AssetBundle.Parse(text); } }
		public void Dispose() { }
		public static WWW LoadFromCacheOrDownload(string url, int version) { return new WWW(url); }
	}

	/// <summary>
	/// A bundle is text: one line a prefab or a child of one, "path/inside/bundle [tag:TAG] [ComponentType ...]";
	/// a line whose path has no slash is a prefab that LoadAsset gives by that name.
	/// </summary>
	public class AssetBundle : Object
	{
		static readonly HashSet<string> loadedFiles = new HashSet<string>();
		readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
		string file;

		/// <summary>Null for a missing file, or for one whose bundle is loaded and not unloaded yet, as in Unity.</summary>
		public static AssetBundle LoadFromFile(string path)
		{
			if (!File.Exists(path)) return null;
			if (!loadedFiles.Add(Path.GetFullPath(path))) { Debug.LogError("AssetBundle " + path + " is loaded already"); return null; }
			AssetBundle ab = Parse(File.ReadAllText(path));
			ab.file = Path.GetFullPath(path);
			return ab;
		}

		public void Unload(bool unloadAllLoadedObjects) { if (file != null) loadedFiles.Remove(file); }

		internal static AssetBundle Parse(string text)
		{
			AssetBundle ab = new AssetBundle();
			Dictionary<string, GameObject> made = new Dictionary<string, GameObject>();
			foreach (string line in text.Split('\n'))
			{
				string[] words = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
				if (words.Length == 0) continue;
				string path = words[0];
				int slash = path.LastIndexOf('/');
				GameObject g = new GameObject(path.Substring(slash + 1));
				Engine.MakePrefab(g);
				if (slash < 0) ab.prefabs[path] = g;
				else g.transform.SetParent(made[path.Substring(0, slash)].transform);
				made[path] = g;
				foreach (string w in words.Skip(1))
					if (w.StartsWith("tag:")) g.tag = w.Substring(4);
					else g.AddComponent(ComponentType(w));
			}
			return ab;
		}

		static Type ComponentType(string name)
		{
			return AppDomain.CurrentDomain.GetAssemblies()
				.Where(a => a == typeof(Component).Assembly || a.GetReferencedAssemblies().Any(r => r.Name == "UnityEngine"))
				.SelectMany(a => a.GetTypes()).First(t => t.Name == name && typeof(Component).IsAssignableFrom(t));
		}

		public Object LoadAsset(string name) { return prefabs.TryGetValue(name, out GameObject g) ? g : null; }
	}
}

// Test harness: a loopback content server, a fresh persistent folder and fresh GD state for each test, the example's scenes and commands.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class AppTest : IDisposable
{
	static readonly Dictionary<FieldInfo, object> initialGD = typeof(GD).GetFields(BindingFlags.Static | BindingFlags.Public).Where(f => !f.IsLiteral).ToDictionary(f => f, f => f.GetValue(null));
	protected static readonly string Content = FindContent(AppContext.BaseDirectory);
	protected readonly string Data = Directory.CreateTempSubdirectory("ar-data-").FullName;
	string served;

	protected AppTest()
	{
		Scenes.Register();
		foreach (var field in initialGD) field.Key.SetValue(null, field.Value is Dictionary<string, AssetBundle> ? new Dictionary<string, AssetBundle>() : field.Value);
		Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", Data);
		Environment.SetEnvironmentVariable("WWW_HOST", Server.Host);
		Server.Root = Content;
	}

	public void Dispose()
	{
		Engine.Unload();
		Directory.Delete(Data, true);
		if (served != null) Directory.Delete(served, true);
	}

	static string FindContent(string dir) { return Directory.Exists(Path.Combine(dir, "stubs/content")) ? Path.Combine(dir, "stubs/content") : FindContent(Path.GetDirectoryName(dir.TrimEnd('/'))); }

	/// <summary>Runs host command lines, as the example reads them.</summary>
	protected static void Do(params string[] commands) { foreach (string c in commands) Program.Run(c); }

	protected static GameObject Find(string path) { return Program.Find(path); }
	protected static T Get<T>(string path) { return Find(path).GetComponent<T>(); }
	protected static bool Shown(string name) { return GameObject.Find(name) != null; }
	protected string DataFile(string path) { return Path.Combine(Data, path); }

	/// <summary>Serves a copy of the content with these files changed (null text removes one).</summary>
	protected void Serve(params (string path, string text)[] files)
	{
		string root = served = Directory.CreateTempSubdirectory("ar-content-").FullName;
		foreach (string f in Directory.GetFiles(Content, "*", SearchOption.AllDirectories))
		{
			string target = Path.Combine(root, Path.GetRelativePath(Content, f));
			Directory.CreateDirectory(Path.GetDirectoryName(target));
			File.Copy(f, target);
		}
		foreach (var (path, text) in files)
			if (text == null) File.Delete(Path.Combine(root, path)); else File.WriteAllText(Path.Combine(root, path), text);
		Server.Root = root;
	}

	/// <summary>Serves a copy of the content whose v1 mapping has TEXT replaced.</summary>
	protected void ServeMapV1(string text, string replacement)
	{
		const string map = "demo/assets/unity3d/versions/v1/mapv1.xml";
		Serve((map, File.ReadAllText(Path.Combine(Content, map)).Replace(text, replacement)));
	}

	/// <summary>No server answers: the app is offline.</summary>
	protected static void Offline() { Environment.SetEnvironmentVariable("WWW_HOST", "127.0.0.1:" + Server.ClosedPort); }

	protected static void Prefs(string text) { File.WriteAllText(Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"), text); }

	/// <summary>Splash with the server's two versions: the whole update, then the main menu.</summary>
	protected static void Update() { Do("load Splash", "wait 6"); }

	/// <summary>After an update, the AR view with every data set loaded.</summary>
	protected static void OpenAR() { Update(); Do("click Open", "wait 7"); }

	static class Server
	{
		public static string Root;
		public static readonly string Host;
		public static readonly int ClosedPort = FreePort();

		static int FreePort()
		{
			TcpListener l = new TcpListener(IPAddress.Loopback, 0);
			l.Start();
			int port = ((IPEndPoint)l.LocalEndpoint).Port;
			l.Stop();
			return port;
		}

		static Server()
		{
			int port = FreePort();
			HttpListener listener = new HttpListener();
			listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
			listener.Start();
			Host = "127.0.0.1:" + port;
			new Thread(() =>
			{
				while (true)
				{
					HttpListenerContext c = listener.GetContext();
					string file = Path.Combine(Root, c.Request.Url.AbsolutePath.TrimStart('/'));
					if (File.Exists(file)) { byte[] b = File.ReadAllBytes(file); c.Response.OutputStream.Write(b, 0, b.Length); }
					else if (c.Request.Url.AbsolutePath != "/") c.Response.StatusCode = 404;
					c.Response.Close();
				}
			}) { IsBackground = true }.Start();
		}
	}
}

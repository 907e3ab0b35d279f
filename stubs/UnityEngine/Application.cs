// Stand-in for Unity's Application (scenes), Resources, PlayerPrefs, Input, Debug, Screen, enums and attributes.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;

namespace UnityEngine
{
	public static class Application
	{
		static Dictionary<string, Action> scenes = new Dictionary<string, Action>();

		public static void RegisterScene(string name, Action build) { scenes[name] = build; }
		public static string loadedLevelName { get; internal set; } = "";
		public static void LoadLevel(string name) { Load(name, false); }
		public static AsyncOperation LoadLevelAsync(string name) { return Load(name, false); }
		public static AsyncOperation LoadLevelAdditiveAsync(string name) { return Load(name, true); }

		static AsyncOperation Load(string name, bool additive)
		{
			Action build;
			if (!scenes.TryGetValue(name, out build))
			{
				Debug.LogError("Level '" + name + "' (-1) couldn't be loaded because it has not been added to the build settings.");
				return null;
			}
			var op = new AsyncOperation();
			Frame.Later(() =>
			{
				if (!additive)
				{
					foreach (var go in Frame.objects.Where(g => (object)g.tr.parentT == null && !g.prefab && !g.keep).ToArray()) Frame.Kill(go);
					loadedLevelName = name;
				}
				build();
				op.isDone = true;
			});
			return op;
		}

		public static bool QuitRequested { get; set; }
		/// <summary>
		/// Quit only raises QuitRequested for the host and saves the prefs, and nothing here stops
		/// running, whereas a Unity player exits.
		/// </summary>
		public static void Quit() { QuitRequested = true; PlayerPrefs.Save(); }
		/// <summary>
		/// OpenURL only logs the address, while Unity hands it to the system browser.
		/// </summary>
		public static void OpenURL(string url) { Debug.Log("OpenURL: " + url); }
		// Host: the platform the game runs on (the editor unless set).
		public static RuntimePlatform platform { get; set; } = RuntimePlatform.WindowsEditor;
		public static int targetFrameRate { get; set; } = -1;
	}

	public static class Resources
	{
		static Dictionary<string, Object> assets = new Dictionary<string, Object>();

		// Host: what Load/LoadAsync return for path; a GameObject becomes a prefab asset.
		public static void Register(string path, Object asset)
		{
			assets[path] = asset;
			var go = asset is Component ? ((Component)asset).gameObject : asset as GameObject;
			if ((object)go != null) Frame.Prefab(go);
		}
		public static Object Load(string path) { return Load(path, typeof(Object)); }
		public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }
		public static Object Load(string path, Type type)
		{
			Object a;
			if (!assets.TryGetValue(path, out a)) return null;
			if (type.IsInstanceOfType(a)) return a;
			if (a is GameObject && typeof(Component).IsAssignableFrom(type)) return ((GameObject)a).GetComponent(type);
			return null;
		}
		public static ResourceRequest LoadAsync(string path) { return LoadAsync(path, typeof(Object)); }
		public static ResourceRequest LoadAsync<T>(string path) where T : Object { return LoadAsync(path, typeof(T)); }
		public static ResourceRequest LoadAsync(string path, Type type)
		{
			var r = new ResourceRequest();
			Frame.Later(() => { r.asset = Load(path, type); r.isDone = true; });
			return r;
		}
	}

	public static class PlayerPrefs
	{
		static Dictionary<string, object> data = new Dictionary<string, object>();
		static string path;

		// Host: the plain text file the prefs load from (when set) and Save writes to.
		public static string FilePath
		{
			get { return path; }
			// Setting the path discards every value held in memory and reloads only what that file
			// holds, since the prefs here live in this file rather than in Unity's platform store.
			set
			{
				path = value;
				data.Clear();
				if (value == null || !File.Exists(value)) return;
				foreach (var line in File.ReadAllLines(value))
				{
					var p = line.Split('\t');
					if (p.Length != 3) continue;
					var v = Unescape(p[2]);
					data[Unescape(p[1])] = p[0] == "i" ? int.Parse(v, CultureInfo.InvariantCulture) : p[0] == "f" ? (object)float.Parse(v, CultureInfo.InvariantCulture) : v;
				}
			}
		}
		static string Escape(string s) { return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r"); }
		static string Unescape(string s)
		{
			var sb = new StringBuilder();
			for (int i = 0; i < s.Length; i++)
			{
				if (s[i] != '\\' || i + 1 == s.Length) { sb.Append(s[i]); continue; }
				char c = s[++i];
				sb.Append(c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c);
			}
			return sb.ToString();
		}

		public static void Save()
		{
			// Prefs reach disk only when Save or Quit runs with a FilePath set, unlike Unity,
			// which also writes them when the application closes normally.
			if (path == null) return;
			File.WriteAllLines(path, data.Select(kv => (kv.Value is int ? "i" : kv.Value is float ? "f" : "s") + "\t" + Escape(kv.Key) + "\t" +
				Escape(Convert.ToString(kv.Value is float ? ((float)kv.Value).ToString("R", CultureInfo.InvariantCulture) : kv.Value, CultureInfo.InvariantCulture))));
		}
		static T Get<T>(string key, T def) { object v; return data.TryGetValue(key, out v) && v is T ? (T)v : def; }
		public static int GetInt(string key, int defaultValue = 0) { return Get(key, defaultValue); }
		public static float GetFloat(string key, float defaultValue = 0f) { return Get(key, defaultValue); }
		public static string GetString(string key, string defaultValue = "") { return Get(key, defaultValue); }
		public static void SetInt(string key, int value) { data[key] = value; }
		public static void SetFloat(string key, float value) { data[key] = value; }
		public static void SetString(string key, string value) { data[key] = value; }
		public static bool HasKey(string key) { return data.ContainsKey(key); }
		public static void DeleteKey(string key) { data.Remove(key); }
		public static void DeleteAll() { data.Clear(); }
	}

	public static class Input
	{
		static HashSet<KeyCode> pending = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();

		// Host: the key is down for the next frame only.
		public static void PressKey(KeyCode key) { pending.Add(key); }
		internal static void BeginFrame()
		{
			up = down;
			down = pending;
			pending = new HashSet<KeyCode>();
		}
		internal static void Clear() { pending.Clear(); down.Clear(); up.Clear(); }
		public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
		/// <summary>
		/// GetKey is the same test as GetKeyDown, so a key counts as held only in the one frame
		/// after PressKey, while in Unity it stays true for as long as the key is held.
		/// </summary>
		public static bool GetKey(KeyCode key) { return down.Contains(key); }
		/// <summary>
		/// GetKeyUp is true in the frame after the pressed frame, when BeginFrame moves that set
		/// into up, rather than when a physical key is released.
		/// </summary>
		public static bool GetKeyUp(KeyCode key) { return up.Contains(key); }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
		public static void Log(object message, Object context) { Log(message); }
		public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }
		public static void LogWarning(object message, Object context) { LogWarning(message); }
		public static void LogError(object message) { Console.WriteLine("Error: " + message); }
		public static void LogError(object message, Object context) { LogError(message); }
		public static void LogException(Exception exception) { Console.WriteLine("Exception: " + exception); }
		public static void LogException(Exception exception, Object context) { LogException(exception); }
		/// <summary>
		/// Break does nothing here, while Unity pauses the editor.
		/// </summary>
		public static void Break() { }
	}

	public static class Screen
	{
		/// <summary>
		/// The screen size is fixed at 1280 by 720, whereas Unity reports the real window or
		/// display size.
		/// </summary>
		public static int width { get { return 1280; } }
		public static int height { get { return 720; } }
	}

	public class UnityException : Exception
	{
		public UnityException() { }
		public UnityException(string message) : base(message) { }
		public UnityException(string message, Exception inner) : base(message, inner) { }
	}

	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }
	public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13 }
	public enum KeyCode
	{
		None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
		Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		UpArrow = 273, DownArrow, RightArrow, LeftArrow, Menu = 319, Mouse0 = 323, Mouse1, Mouse2
	}

	[AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
	[AttributeUsage(AttributeTargets.Method, AllowMultiple = true)] public sealed class ContextMenu : Attribute { public ContextMenu(string name) { } }
	[AttributeUsage(AttributeTargets.Class)] public sealed class ExecuteInEditMode : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public class PropertyAttribute : Attribute { }
	public sealed class RangeAttribute : PropertyAttribute { public RangeAttribute(float min, float max) { } }
	public sealed class HeaderAttribute : PropertyAttribute { public HeaderAttribute(string header) { } }
	public sealed class TooltipAttribute : PropertyAttribute { public TooltipAttribute(string tooltip) { } }
	public sealed class MultilineAttribute : PropertyAttribute { public MultilineAttribute() { } public MultilineAttribute(int lines) { } }
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		public Type m_Type0, m_Type1;
		public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
		public RequireComponent(Type requiredComponent, Type requiredComponent2) { m_Type0 = requiredComponent; m_Type1 = requiredComponent2; }
	}
}

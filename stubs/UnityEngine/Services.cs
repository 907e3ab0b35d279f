// Stand-in for Unity's WWW (real HTTP GET and file://), Social (local user), Advertisements (blank ad), AndroidJava* (no device; the Unity player's activity, registered class stand-ins) and IMGUI (host-pressed buttons, readable labels).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
	public sealed class WWW : IDisposable
	{
		static readonly HttpClient http = new HttpClient();
		readonly Task<byte[]> task;
		string err;

		static readonly List<WWW> open = new List<WWW>();

		public WWW(string url)
		{
			this.url = url;
			task = Task.Run(() => Fetch(url));
			lock (open) open.Add(this);
		}

		/// <summary>
		/// For the host: true while a request is under way, and once more after one finishes, so that
		/// the game gets frames to read the reply.
		/// </summary>
		public static bool Pending { get { lock (open) return open.RemoveAll(w => w.isDone) > 0 || open.Count > 0; } }

		bool held;

		/// <summary>
		/// For the host: holds until the requests under way have finished, at most seconds, and waits
		/// on each request once, so the game reads a reply on a frame that does not depend on how
		/// long it took.
		/// </summary>
		public static void Finish(float seconds)
		{
			Task[] tasks;
			lock (open) tasks = open.Where(w => !w.held).Select(w => { w.held = true; return (Task)w.task; }).ToArray();
			Task.WaitAll(tasks, TimeSpan.FromSeconds(seconds));
		}

		async Task<byte[]> Fetch(string url)
		{
			try
			{
				if (url.StartsWith("file://")) return File.ReadAllBytes(new Uri(url).LocalPath);
				using (var res = await http.GetAsync(url))
				{
					var body = await res.Content.ReadAsByteArrayAsync();
					if (!res.IsSuccessStatusCode) err = (int)res.StatusCode + " " + res.ReasonPhrase;
					return body;
				}
			}
			catch (Exception e)
			{
				err = e.InnerException != null ? e.InnerException.Message : e.Message;
				return new byte[0];
			}
		}

		public string url { get; private set; }
		public bool isDone { get { return task.IsCompleted; } }
		/// <summary>
		/// Progress is only ever 0 or 1 here, unlike Unity, which reports fractional progress while
		/// downloading.
		/// </summary>
		public float progress { get { return isDone ? 1f : 0f; } }
		public string error { get { return isDone ? err : null; } }
		public byte[] bytes { get { return isDone ? task.Result : new byte[0]; } }
		public string text { get { return Encoding.UTF8.GetString(bytes); } }
		public Texture2D texture
		{
			get
			{
				var b = bytes;
				// A failed or empty download gives null in this stub, unlike Unity, which gives a
				// small question-mark texture when the data is not an image.
				if (err != null || b.Length == 0) return null;
				var t = new Texture2D(0, 0) { objName = url };
				t.LoadImage(b);
				if (b.Length > 24 && b[1] == 'P' && b[2] == 'N' && b[3] == 'G')
				{
					t.width = b[16] << 24 | b[17] << 16 | b[18] << 8 | b[19];
					t.height = b[20] << 24 | b[21] << 16 | b[22] << 8 | b[23];
				}
				return t;
			}
		}
		/// <summary>
		/// Dispose does nothing here, so the request keeps running, unlike Unity, which aborts it
		/// and frees its data.
		/// </summary>
		public void Dispose() { }
	}

	public static class Social
	{
		public static ISocialPlatform Active { get; set; } = new Local();
		public static ILocalUser localUser { get { return Active.localUser; } }
		public static void ReportProgress(string achievementID, double progress, Action<bool> callback) { Active.ReportProgress(achievementID, progress, callback); }
		public static void ReportScore(long score, string board, Action<bool> callback) { Active.ReportScore(score, board, callback); }
		public static void LoadAchievements(Action<IAchievement[]> callback) { Active.LoadAchievements(callback); }
		public static void ShowAchievementsUI() { Active.ShowAchievementsUI(); }
		public static void ShowLeaderboardUI() { Active.ShowLeaderboardUI(); }
	}

	public class GUIStyle
	{
		public string name = "";
		public int fontSize;
		public GUIStyle() { }
		public GUIStyle(GUIStyle other) { name = other.name; fontSize = other.fontSize; }
		/// <summary>
		/// Unlike Unity, which looks the name up as a style of the current skin, this makes a new
		/// style that holds only the name.
		/// </summary>
		public static implicit operator GUIStyle(string str) { return new GUIStyle { name = str }; }
	}

	public static class GUI
	{
		static HashSet<string> pressed = new HashSet<string>(), down = new HashSet<string>();

		/// <summary>The texts of the buttons and labels drawn in the last OnGUI pass.</summary>
		public static readonly List<string> Buttons = new List<string>(), Labels = new List<string>();

		// Host: the button with this text is pressed in the next OnGUI pass only.
		public static void Press(string text) { pressed.Add(text); }
		internal static void BeginPass()
		{
			down = pressed;
			pressed = new HashSet<string>();
			Buttons.Clear();
			Labels.Clear();
		}
		internal static void Clear() { BeginPass(); down.Clear(); }
		/// <summary>
		/// Ignores position and real input: true only when the host pressed this text for this
		/// pass, unlike Unity, which draws the button and reports a click.
		/// </summary>
		public static bool Button(Rect position, string text) { Buttons.Add(text); return down.Contains(text); }
		public static bool Button(Rect position, string text, GUIStyle style) { return Button(position, text); }
		public static void Label(Rect position, string text) { Labels.Add(text); }
		public static void Label(Rect position, string text, GUIStyle style) { Label(position, text); }
	}

	public class AndroidJavaObject : IDisposable
	{
		protected string className;
		public AndroidJavaObject(string className, params object[] args) { this.className = className; Log("new", args); }
		protected void Log(string member, object[] args) { Debug.Log("Android (no device): " + className + "." + member + "(" + string.Join(", ", args ?? new object[0]) + ")"); }
		public void Call(string methodName, params object[] args) { Log(methodName, args); }
		/// <summary>
		/// Returns default(T) without running any Java, unlike Unity, which calls the Java method
		/// and converts its result.
		/// </summary>
		public T Call<T>(string methodName, params object[] args) { Log(methodName, args); return default(T); }
		public void CallStatic(string methodName, params object[] args) { CallStatic<object>(methodName, args); }
		public T CallStatic<T>(string methodName, params object[] args)
		{
			Func<string, object[], object> java;
			if (AndroidJavaClass.Registered.TryGetValue(className, out java)) return (T)java(methodName, args);
			Log(methodName, args);
			return default(T);
		}
		public T Get<T>(string fieldName) { Log(fieldName, null); return default(T); }
		public void Set<T>(string fieldName, T val) { Log(fieldName, new object[] { val }); }
		public T GetStatic<T>(string fieldName)
		{
			Log(fieldName, null);
			// The Unity player's class hands out the running activity.
			if (className == "com.unity3d.player.UnityPlayer" && fieldName == "currentActivity") return (T)(object)new AndroidJavaObject("com.unity3d.player.UnityPlayerActivity");
			return default(T);
		}
		public void SetStatic<T>(string fieldName, T val) { Log(fieldName, new object[] { val }); }
		public void Dispose() { }
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		// Host: stand-ins of Java classes by name; CallStatic on such a class is answered by its (method, args) => result.
		public static readonly Dictionary<string, Func<string, object[], object>> Registered = new Dictionary<string, Func<string, object[], object>>();
		public AndroidJavaClass(string className) : base(className) { }
	}
}

namespace UnityEngine.SocialPlatforms
{
	public interface IUserProfile
	{
		string userName { get; }
		string id { get; }
	}

	public interface ILocalUser : IUserProfile
	{
		void Authenticate(Action<bool> callback);
		bool authenticated { get; }
		bool underage { get; }
	}

	public interface IAchievement
	{
		string id { get; set; }
		double percentCompleted { get; set; }
		bool completed { get; }
	}

	public interface ISocialPlatform
	{
		ILocalUser localUser { get; }
		void ReportProgress(string achievementID, double progress, Action<bool> callback);
		void ReportScore(long score, string board, Action<bool> callback);
		void LoadAchievements(Action<IAchievement[]> callback);
		void ShowAchievementsUI();
		void ShowLeaderboardUI();
	}

	// The local social platform: one local user that signs in at once; progress kept in memory.
	public class Local : ISocialPlatform
	{
		class User : ILocalUser
		{
			public string userName { get { return "Local User"; } }
			public string id { get { return "local-user"; } }
			public bool authenticated { get; private set; }
			public bool underage { get { return false; } }
			public void Authenticate(Action<bool> callback) { authenticated = true; if (callback != null) callback(true); }
		}
		class Achievement : IAchievement
		{
			public string id { get; set; }
			public double percentCompleted { get; set; }
			public bool completed { get { return percentCompleted >= 100.0; } }
		}
		readonly User user = new User();
		readonly Dictionary<string, Achievement> achievements = new Dictionary<string, Achievement>();

		public ILocalUser localUser { get { return user; } }
		public void ReportProgress(string achievementID, double progress, Action<bool> callback)
		{
			Achievement a;
			if (!achievements.TryGetValue(achievementID, out a)) achievements[achievementID] = a = new Achievement { id = achievementID };
			a.percentCompleted = Math.Max(a.percentCompleted, progress);
			if (callback != null) callback(user.authenticated);
		}
		public void ReportScore(long score, string board, Action<bool> callback) { if (callback != null) callback(user.authenticated); }
		public void LoadAchievements(Action<IAchievement[]> callback) { if (callback != null) callback(achievements.Values.ToArray<IAchievement>()); }
		public void ShowAchievementsUI() { Debug.Log("Social: achievements UI"); }
		public void ShowLeaderboardUI() { Debug.Log("Social: leaderboard UI"); }
	}
}

namespace UnityEngine.Advertisements
{
	public enum ShowResult { Failed, Skipped, Finished }

	public class ShowOptions
	{
		public bool pause;
		public Action<ShowResult> resultCallback;
		public string gamerSid;
	}

	// A blank ad: Show reports Finished through the callback on the next frame.
	public static class Advertisement
	{
		/// <summary>
		/// Fixed true here, unlike Unity, which is true only on platforms that support ads.
		/// </summary>
		public static bool isSupported { get { return true; } }
		public static bool isInitialized { get; private set; }
		public static bool isShowing { get; private set; }
		public static bool testMode { get; set; }
		public static void Initialize(string appId, bool testMode = false) { isInitialized = true; Advertisement.testMode = testMode; }
		public static bool isReady(string zoneId = null) { return isInitialized && !isShowing; }
		public static bool IsReady(string placementId = null) { return isReady(placementId); }
		public static void Show(string zoneId = null, ShowOptions options = null)
		{
			isShowing = true;
			Debug.Log("Advertisement: showing a blank ad" + (zoneId != null ? " (" + zoneId + ")" : ""));
			Frame.Later(() =>
			{
				isShowing = false;
				if (options != null && options.resultCallback != null) options.resultCallback(ShowResult.Finished);
			});
		}
	}
}

namespace UnityEngine.UI
{
	internal static class Namespace { }
}

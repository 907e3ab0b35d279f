// Stand-in for the Facebook SDK's FB: one local user signs in; Graph calls are answered from FB.Graph, in memory.
using System.Collections.Generic;
using Facebook;

public delegate void InitDelegate();
public delegate void HideUnityDelegate(bool isGameShown);
public delegate void FacebookDelegate(FBResult result);

public class FBResult
{
	public string Text { get; private set; }
	public string Error { get; private set; }

	public FBResult(string text, string error = null)
	{
		Text = text;
		Error = error;
	}
}

public static class FB
{
	// The in-memory graph; tests may replace it to start from a fresh one.
	public static FBGraph Graph = new FBGraph();

	public static bool IsInitialized { get; private set; }
	public static bool IsLoggedIn { get { return Graph.LoggedIn; } }
	public static string UserId { get { return Graph.LoggedIn ? Graph.Me.id : string.Empty; } }

	public static void Init(InitDelegate onInitComplete, HideUnityDelegate onHideUnity = null, string authResponse = null)
	{
		IsInitialized = true;
		if (onInitComplete != null)
			onInitComplete();
	}

	/// <summary>
	/// Signs in with no dialog and any scope, calling back before it returns; the SDK asks the user
	/// and answers later.
	/// </summary>
	public static void Login(string scope = "", FacebookDelegate callback = null)
	{
		Graph.LoggedIn = true;
		Answer(callback, Graph.LoginResult());
	}

	public static void Logout()
	{
		Graph.LoggedIn = false;
	}

	public static void ActivateApp()
	{
		Graph.AppActivations++;
	}

	/// <summary>
	/// Ignores formData, which the SDK sends with a POST.
	/// </summary>
	public static void API(string query, HttpMethod method, FacebookDelegate callback = null, Dictionary<string, string> formData = null)
	{
		Answer(callback, Graph.Query(query, method));
	}

	public static void AppRequest(string message, OGActionType actionType, string objectId, string[] to = null, string data = "", string title = "", FacebookDelegate callback = null)
	{
		Answer(callback, Graph.SendRequests(message, actionType, to, data));
	}

	static void Answer(FacebookDelegate callback, FBResult result)
	{
		if (callback != null)
			callback(result);
	}
}

namespace Facebook
{
	public enum HttpMethod { GET, POST, DELETE }

	public enum OGActionType { Send, AskFor, Turn }
}

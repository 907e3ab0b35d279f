using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Newtonsoft.Json;

/// <summary>
/// Client of the game's web service: the cloud save check and restore, redeem codes, and the
/// testers' level comments and names. Requests are GETs through WWW to baseURL; the JSON answers
/// reach the callers through the on... delegates.
/// </summary>
public class APIManager : MonoBehaviour
{
	public static APIManager instance;

	/// <summary>
	/// The service's address, e.g. "http://127.0.0.1:5000/"; empty when there is no service.
	/// </summary>
	public string baseURL = string.Empty;

	public class RestoreResult
	{
		public bool success;

		/// <summary>
		/// The saved data, as EncryptedPlayerPrefs.Restore takes it.
		/// </summary>
		public string result;
	}

	public class HasRecordResult
	{
		public bool hasrecord;

		public string lastmodified;
	}

	public class RedemptionResult
	{
		public bool success;

		/// <summary>
		/// The code's awards: "Coins.&lt;n&gt;", "NoAds", a swag id, "gummy.&lt;id&gt;.&lt;n&gt;".
		/// </summary>
		public List<string> result = new List<string>();
	}

	public class Comment
	{
		public bool you;

		public string text;

		public string name;
	}

	private class CommentsResult
	{
		public List<Comment> comments = new List<Comment>();
	}

	public Action<RestoreResult> onRestore;
	public Action<HasRecordResult> onHasRecord;
	public Action<RedemptionResult> onRedemptionResult;
	public Action<int> onLevelCommentUpdated;

	/// <summary>
	/// The comments of each level fetched so far.
	/// </summary>
	public Dictionary<int, List<Comment>> levelComments = new Dictionary<int, List<Comment>>();

	private const string TesterNameKey = "TesterName";
	private const string TesterIDKey = "TesterID";

	private bool unreachable = false;

	void Awake()
	{
		instance = this;
	}

	/// <summary>
	/// True while a service address is set and the last request did not fail.
	/// </summary>
	public bool IsConnected()
	{
		return !string.IsNullOrEmpty(baseURL) && !unreachable;
	}

	public void Hasrecord(string socialID)
	{
		StartCoroutine(Request<HasRecordResult>("hasrecord?id=" + Escape(socialID), delegate(HasRecordResult result)
		{
			if (onHasRecord != null)
				onHasRecord(result ?? new HasRecordResult());
		}));
	}

	public void Restore(string socialID)
	{
		StartCoroutine(Request<RestoreResult>("restore?id=" + Escape(socialID), delegate(RestoreResult result)
		{
			if (onRestore != null)
				onRestore(result ?? new RestoreResult());
		}));
	}

	public void Redeem(string code)
	{
		StartCoroutine(Request<RedemptionResult>("redeem?code=" + Escape(code), delegate(RedemptionResult result)
		{
			if (onRedemptionResult != null)
				onRedemptionResult(result ?? new RedemptionResult());
		}));
	}

	public void GetLevelComments(int level)
	{
		StartCoroutine(Request<CommentsResult>("comments?level=" + level + "&tester=" + Escape(TesterID()), delegate(CommentsResult result)
		{
			OnLevelComments(level, result);
		}));
	}

	public void AddLevelComment(int level, string text)
	{
		StartCoroutine(Request<CommentsResult>("addcomment?level=" + level + "&tester=" + Escape(TesterID()) + "&text=" + Escape(text), delegate(CommentsResult result)
		{
			OnLevelComments(level, result);
		}));
	}

	public string GetTesterName()
	{
		return PlayerPrefs.GetString(TesterNameKey, string.Empty);
	}

	/// <summary>
	/// Kept on this device; SendSetName tells the service.
	/// </summary>
	public void SetTesterName(string testerName)
	{
		PlayerPrefs.SetString(TesterNameKey, testerName);
		PlayerPrefs.Save();
	}

	public void SendSetName()
	{
		StartCoroutine(Request<object>("setname?tester=" + Escape(TesterID()) + "&name=" + Escape(GetTesterName()), null));
	}

	/// <summary>
	/// A comment's "you" is decided by the service against this id, made once per install.
	/// </summary>
	private string TesterID()
	{
		if (!PlayerPrefs.HasKey(TesterIDKey))
		{
			PlayerPrefs.SetString(TesterIDKey, Guid.NewGuid().ToString("N"));
			PlayerPrefs.Save();
		}
		return PlayerPrefs.GetString(TesterIDKey, string.Empty);
	}

	private void OnLevelComments(int level, CommentsResult result)
	{
		if (result != null)
		{
			levelComments[level] = result.comments;
		}

		if (onLevelCommentUpdated != null)
			onLevelCommentUpdated(level);
	}

	/// <summary>
	/// Gets baseURL + query and hands on the parsed answer, or null when the request failed.
	/// </summary>
	private IEnumerator Request<T>(string query, Action<T> done) where T : class
	{
		T result = null;
		if (!string.IsNullOrEmpty(baseURL))
		{
			WWW www = new WWW(baseURL.TrimEnd('/') + "/" + query);
			yield return www;

			unreachable = !string.IsNullOrEmpty(www.error);
			if (unreachable)
			{
				Debug.LogWarning("APIManager " + query + " failed: " + www.error);
			}
			else
			{
				result = JsonConvert.DeserializeObject<T>(www.text);
			}
		}

		if (done != null)
			done(result);
	}

	private static string Escape(string value)
	{
		return Uri.EscapeDataString(value ?? string.Empty);
	}
}

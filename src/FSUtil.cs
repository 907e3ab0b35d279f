using UnityEngine;
using Newtonsoft.Json.Linq;

/// <summary>
/// Logging and Graph picture helpers for the Facebook calls.
/// </summary>
public static class FSUtil
{
	public static void Log(string message)
	{
		Debug.Log("FB: " + message);
	}

	public static void LogError(string message)
	{
		Debug.LogError("FB: " + message);
	}

	/// <summary>
	/// The Graph query for a user's picture of that size, answered as JSON rather than the image.
	/// </summary>
	public static string GetPictureURL(string facebookID, int width, int height)
	{
		return "/v2.3/" + facebookID + "/picture?width=" + width + "&height=" + height + "&redirect=false";
	}

	/// <summary>
	/// The image address out of a picture query's answer: {"data":{"url":...}}.
	/// </summary>
	public static string DeserializePictureURLString(string response)
	{
		return (string)JObject.Parse(response)["data"]["url"];
	}
}

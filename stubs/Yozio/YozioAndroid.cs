// Stand-in for the referral service's Android library (the Java class com.raster.YozioStrap): logs the tracking calls, keeps a test referral and answers its parameters.
using System;
using System.Globalization;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UnityEngine;

/// <summary>
/// Answers the static calls YozioPlugin makes on com.raster.YozioStrap (the first argument is
/// always the activity); the host registers Call in AndroidJavaClass.Registered under ClassName.
/// </summary>
public class YozioAndroid
{
	public const string ClassName = "com.raster.YozioStrap";

	/// <summary>The referral given to testRefferal (URL-encoded, as sent); null before one.</summary>
	string referral;

	public object Call(string method, object[] args)
	{
		switch (method)
		{
			case "initYozio":
				// The launch carried no referral.
				return string.Empty;
			case "trackSignUp":
			case "trackPayment":
			case "trackEvent":
				Debug.Log("Yozio: " + method + "(" + string.Join(", ", args.Skip(1).Select(a => Convert.ToString(a, CultureInfo.InvariantCulture))) + ")");
				return null;
			case "testRefferal":
				referral = (string)args[1];
				// As the native side does with UnitySendMessage: the referral's parameters go to the strap's callback.
				GameObject.Find("YozioStrap").SendMessage("YozioMetaDataCallback", Parameters());
				return null;
			case "getInstallMetaDataAsUrlParameterString":
				return Parameters();
			case "getInstallMetaDataAsJSON":
				return referral == null ? string.Empty : new JObject(Pairs().Select(p => new JProperty(p[0], p[1]))).ToString(Formatting.None);
			case "getInstallMetadata":
				return string.Join(", ", Pairs().Select(p => p[0] + ": " + p[1]));
		}
		throw new MissingMethodException(ClassName, method);
	}

	/// <summary>The kept referral decoded as URL parameters ("a=1&amp;b=2"); empty before one.</summary>
	string Parameters()
	{
		return referral == null ? string.Empty : Uri.UnescapeDataString(referral);
	}

	string[][] Pairs()
	{
		return Parameters().Split(new char[] { '&' }, StringSplitOptions.RemoveEmptyEntries).Select(p => p.Split(new char[] { '=' }, 2))
			.Select(p => new string[] { p[0], p.Length > 1 ? p[1] : string.Empty }).ToArray();
	}
}

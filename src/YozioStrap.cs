/*
 * Wraps an Android Java class behind a C# object, keeps one copy of it in a persistent singleton
 * component, and adds an on-screen panel for trying it out. YozioPlugin looks up the Java class
 * and Unity's current activity once, then passes that activity as the first argument to each
 * static Java call. YozioStrap owns the plugin, initializes it in Awake, stores the init result
 * and forwards every call to it. YozioDebug uses YozioStrap.instance without a null check in
 * Start, so a YozioStrap's Awake must run first.
 */
using UnityEngine;
using System;

public class YozioPlugin
{
	/// <summary>
	/// Handle to the Java class, created by InitYozio and null until then.
	/// </summary>
	private AndroidJavaClass yozioAndroidLib;
	/// <summary>
	/// Unity's current Android activity, passed as the first argument of every Java call.
	/// </summary>
	private AndroidJavaObject playerActivityContext;

    public YozioPlugin()
    {
    }
	
	public bool initialized
	{
		get
		{
			// True only on Android once both handles resolved, so every guarded method does
			// nothing elsewhere or before init.
			return (Application.platform == RuntimePlatform.Android && this.playerActivityContext != null && this.yozioAndroidLib != null);
		}
	}

	public string InitYozio(string appKey, string secretKey)
	{
		if (Application.platform == RuntimePlatform.Android)
		{
			// A second call skips the lookups and returns String.Empty rather than the first
			// call's result.
			if (!this.initialized)
			{
				yozioAndroidLib = new AndroidJavaClass("com.raster.YozioStrap");
				using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
				{
					playerActivityContext = jc.GetStatic<AndroidJavaObject>("currentActivity");
				}
				
				// Checked again because either lookup may give null; in that case an error is
				// logged and the method returns String.Empty.
				if(this.initialized)
					return yozioAndroidLib.CallStatic<String>("initYozio", new object[] { this.playerActivityContext });
				else
					Debug.LogError("Ruh Roh!, couldnt initYozio for Android");

			}
			return String.Empty;

		}
		
		return String.Empty;
	}

	public void TestRefferal(string refferal)
	{
		if (this.initialized)
			yozioAndroidLib.CallStatic("testRefferal", new object[] { this.playerActivityContext, refferal });
	}

	public string GetInstallMetaData()
	{
		// Starts as String.Empty, so an uninitialized plugin returns an empty string rather than
		// null; the two getters below follow the same pattern.
		string metaData = String.Empty;
		if (this.initialized)
			metaData = yozioAndroidLib.CallStatic<String>("getInstallMetadata", new object[] { this.playerActivityContext});
        return metaData;

	}

	public string GetInstallMetaDataAsUrlParameterString()
	{
		string metaData = String.Empty;
		if (this.initialized)
			metaData = yozioAndroidLib.CallStatic<String>("getInstallMetaDataAsUrlParameterString", new object[] { this.playerActivityContext});
        return metaData;

	}

	public string GetInstallMetaDataAsJSON()
	{
		string metaData = String.Empty;
		if (this.initialized)
			metaData = yozioAndroidLib.CallStatic<String>("getInstallMetaDataAsJSON", new object[] { this.playerActivityContext});
        return metaData;
	}
	
	public void trackSignUp()
	{
		if (this.initialized)
			yozioAndroidLib.CallStatic("trackSignUp", new object[] { this.playerActivityContext });
	}
	
	public void trackPayment(double value)
	{
		if (this.initialized)
			yozioAndroidLib.CallStatic("trackPayment", new object[] { this.playerActivityContext, value });
	}
	
	public void trackEvent(string eventName, double value)
	{
		if (this.initialized)
			yozioAndroidLib.CallStatic("trackEvent", new object[] { this.playerActivityContext, eventName, value });
	}
	
	public void trackEvent(string eventName)
	{
		// An event without a value is sent with a value of 0.
		trackEvent(eventName, 0);
	}
	

}

public class YozioDebug : MonoBehaviour
{

    /// <summary>
    /// Placeholder texts shown until the matching getter or callback replaces them.
    /// </summary>
    string installMetadata = "No Refferal MetaData";
    string installUrlMetadata = "No Refferal MetaData";
    string callbackMetadata = "No Refferal MetaData";
    string jsonkMetaData = "No Callback MetaData";
    
    void Start(){

        // Assigns rather than adds, so it replaces any delegate set earlier on the singleton.
        YozioStrap.instance.onMetaDataCallback = OnMetaDataCallback;
    }
    
    void OnGUI()
    {
        GUIStyle headerStyle = new GUIStyle("button");
        headerStyle.fontSize = 18;

        GUIStyle headerStyle2 = new GUIStyle("label");
        headerStyle2.fontSize = 18;

        // The null check follows GUI.Button, so the button is always drawn and instance is only
        // checked after a click.
        if (GUI.Button(new Rect(10, 10, 180f, 30), "Get InstallMetadata", headerStyle) && YozioStrap.instance != null)
        {
            installMetadata = YozioStrap.instance.GetInstallMetaData();
            installUrlMetadata = YozioStrap.instance.GetInstallMetaDataAsUrlParameterString();
            jsonkMetaData = YozioStrap.instance.GetInstallMetaDataAsJSON();

        }

        if (GUI.Button(new Rect(10, 40, 180f, 30), "Test Refferal", headerStyle) && YozioStrap.instance != null)
        {
            // Sends a fixed, already URL-encoded referral string as is.
            YozioStrap.instance.TestRefferal("__y%3D1%26__ysurl%3Drm.c.d%26campaign%3DinternalTestRefferal");
        }

        if (GUI.Button(new Rect(210, 10, 180f, 30), "Pay Event", headerStyle) && YozioStrap.instance != null)
        {
            YozioStrap.instance.TrackPayment(9.99);
        }

        if (GUI.Button(new Rect(210, 40, 180f, 30), "Rated Event", headerStyle) && YozioStrap.instance != null)
        {
            YozioStrap.instance.TrackEvent("Rated");
        }

        if (GUI.Button(new Rect(420, 10, 180f, 30), "Signup Event", headerStyle) && YozioStrap.instance != null)
        {
            YozioStrap.instance.TrackSignUp();
        }

        // Shows the value YozioStrap stored from InitYozio, or a null placeholder if no singleton
        // exists.
        GUI.Label(new Rect(50, 70, 800, 100), "intent: " + (YozioStrap.instance != null ? YozioStrap.instance.intentMetaData : null), headerStyle2);
        GUI.Label(new Rect(50, 170, 800, 100), "callback: " + callbackMetadata, headerStyle2);
        GUI.Label(new Rect(50, 270, 800, 100), "install: " + installMetadata, headerStyle2);
        GUI.Label(new Rect(50, 370, 800, 100), "as url: " + installUrlMetadata, headerStyle2);
        GUI.Label(new Rect(50, 470, 800, 100), "as JSON: " + jsonkMetaData, headerStyle2);
    }
    
    public void OnMetaDataCallback(string data)
    {
        callbackMetadata = data;
    }

}




public class YozioStrap : MonoBehaviour
{
    public Action<string> onMetaDataCallback;
    
    YozioPlugin yozio = new YozioPlugin();
    
    public string intentMetaData = "No Intent MetaData";

    [HideInInspector]
    public string appKey = "Your App Key";

    [HideInInspector]
    public string secretKey = "Your Secret Key";
    
    public static YozioStrap instance = null;
    /// <summary>
    /// The first YozioStrap becomes the singleton, survives scene loads and runs InitYozio once;
    /// any later one destroys its own GameObject.
    /// </summary>
    void Awake()
    {
        if (instance == null)  
        {
            DontDestroyOnLoad(gameObject);
            instance = this;
            // On non-Android platforms this stores String.Empty, replacing the default text.
            intentMetaData = yozio.InitYozio(appKey, secretKey);
        }
        else
        {
            Destroy(gameObject);  
        }    
    }
    
    public void TestRefferal(string refferal)
    {
        yozio.TestRefferal(refferal);
    }
    
    public string GetInstallMetaData()
    {
        return yozio.GetInstallMetaData();
    }

    public string GetInstallMetaDataAsUrlParameterString()
    {
        return yozio.GetInstallMetaDataAsUrlParameterString();
    }

    public string GetInstallMetaDataAsJSON()
    {
        return yozio.GetInstallMetaDataAsJSON();
    }


    public void TrackSignUp()
    {
        yozio.trackSignUp();
    }
    
    public void TrackPayment(double value)
    {
        yozio.trackPayment(value);
    }
    
    public void TrackEvent(string eventName)
    {
        yozio.trackEvent(eventName);
    }
    
    public void TrackEvent(string eventName, double value)
    {
        yozio.trackEvent(eventName, value);
    }


    /// <summary>
    /// Passes data on only when a listener is assigned; data that arrives before one is set is not
    /// kept.
    /// </summary>
    void YozioMetaDataCallback(string data)
    {
        if (onMetaDataCallback != null)
            onMetaDataCallback(data);
    }

}

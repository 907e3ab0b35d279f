using UnityEngine;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms;

public class SocialManager : MonoBehaviour {

	public enum CenterType { Editor, iOS, Android };

	//------------------------------------------------------------------------
	//	Singleton
	//------------------------------------------------------------------------
	public static SocialManager instance = null;

	//------------------------------------------------------------------------
	//	Private
	//------------------------------------------------------------------------
	private bool _connected;
	
	public CenterType centerType
	{
		get
		{
			// Center is Editor by default...
			CenterType center = CenterType.Editor;

			#if UNITY_IPHONE || UNITY_IOS
			center = CenterType.iOS;
			#endif

			#if UNITY_ANDROID
			center = CenterType.Android;
			#endif

			return center;
		}
	}

	public string id
	{
		get
		{
			if(centerType == CenterType.Editor)
				return "0000";
			
			if(Social.localUser == null)
				return null;
			
			return Social.localUser.id;
		}
	}

	void Awake()
	{
		if(instance == null)
			instance = this;
		else
			Destroy(this);
	}

	// Use this for initialization
	void Start () {
		// Activate the Google Play Games platform
		GooglePlayGames.PlayGamesPlatform.Activate();
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	[HideInInspector] public List<EventDelegate> onConnectionChanged = new List<EventDelegate>();

	public bool isConnected
	{
		get
		{
			if(centerType == CenterType.Editor)
			{
				return _connected;
			}
			
			if(Social.localUser == null)
			return false;
			
			return Social.localUser.authenticated;
		}
	}

	public void Connect()
	{
		if(isConnected)
			return;

		if(centerType == CenterType.Editor)
		{
			_connected = true;
			EventDelegate.Execute(onConnectionChanged);
		}
		else
		{
			Social.localUser.Authenticate(ProcessAuthentication);
		}
	}
	
	public void Disconnect()
	{
		if(isConnected && centerType == CenterType.Editor)
		{
			_connected = false;
			EventDelegate.Execute(onConnectionChanged);
		}
	}
	
	// This function gets called when Authenticate completes
	// Note that if the operation is successful, Social.localUser will contain data from the server. 
	void ProcessAuthentication (bool success) {
		if (success) {
			Debug.Log ("Social Authentication successful");
			string userInfo = "Social Username: " + Social.localUser.userName + 
				"\nUser ID: " + Social.localUser.id + 
				"\nIsUnderage: " + Social.localUser.underage;
			Debug.Log (userInfo); 
		}
		else
			Debug.Log ("Social Failed to authenticate");

		EventDelegate.Execute(onConnectionChanged);
	}

	void ProcessLoadedAchievements (IAchievement[] achievements)
	{
		if (achievements.Length == 0)
			Debug.Log ("Social Error: no achievements found");
		else
			Debug.Log ("Got " + achievements.Length + " achievements");
		
		// You can also call into the functions like this
		Social.ReportProgress("Social Achievement01", 100.0, (bool result) => {
			if (result)
				Debug.Log ("Social Successfully reported achievement progress");
			else
				Debug.Log ("Social Failed to report achievement");
		});
	}
}

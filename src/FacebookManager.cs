/*
 * A singleton MonoBehaviour wraps the Facebook SDK. It starts SDK init on Awake, handles login,
 * and fetches app requests, friends, friend pictures, the player's own picture and profile through
 * Graph API calls. Each public fetch stores the caller's Action<bool> in passFailCallbacks under a
 * fixed key and fires FB.API. The matching private callback then parses the result into public
 * fields, runs EventDelegate lists and calls the stored callback with success or failure. After
 * init with a live session, or after a successful login, messages and friends are fetched
 * automatically, and the friend list then drives a coroutine that downloads each friend's picture
 * into friendsImages.
 */
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.SocialPlatforms;

using Facebook;
using Newtonsoft.Json;

public class FacebookManager : MonoBehaviour 
{
    public const string LIFE_OBJECT_ID = "YOUR_LIFE_OBJECT_ID";
    /// <summary>
    /// These action names are compared against an app request's data string, and
    /// AppRequestsInfo.isRequest is true only when it equals ACTION_REQUEST_LIFE.
    /// </summary>
    public const string ACTION_SENT_LIFE = "sentLife";
    public const string ACTION_REQUEST_LIFE = "requestLife";

    /// <summary>
    /// Set by the first instance to run Awake; any later instance removes its own component there.
    /// </summary>
    public static FacebookManager instance;

    /// <summary>
    /// Fallback texture that myImage holds while the player's own picture loads and again whenever
    /// that load fails.
    /// </summary>
    public Texture noTexture;
    public Texture myImage;
    /// <summary>
    /// Filled by GetMeAPICallback from the /me JSON, while facebookProfileString keeps the same
    /// text unparsed.
    /// </summary>
    public Dictionary<string, object> facebookProfile;
    public string facebookProfileString = string.Empty;
    /// <summary>
    /// Keyed by friend id; downloading a friend's picture again overwrites that entry.
    /// </summary>
    public Dictionary<string, Texture> friendsImages = new Dictionary<string, Texture>();
    /// <summary>
    /// Id of the friend whose picture was stored last, set just before onFriendImageUpdated runs so
    /// listeners can read which entry changed.
    /// </summary>
    public string friendImageUpdated = string.Empty;

    public List<EventDelegate> onFriendImageUpdated = new List<EventDelegate>();

    public List<EventDelegate> onInit = new List<EventDelegate>();
    public List<EventDelegate> onLogin = new List<EventDelegate>();
    public List<EventDelegate> onLoginCanceld = new List<EventDelegate>();

    public List<EventDelegate> onHideUnity = new List<EventDelegate>();
    /// <summary>
    /// Starts true and afterwards mirrors the flag that the SDK passes to OnHideUnity.
    /// </summary>
    private bool _isGameShown = true;

    /// <summary>
    /// Holds one pending caller callback per operation key. A second request of the same kind
    /// replaces the earlier entry, and a null callback is stored but never invoked because every
    /// lookup is null-checked.
    /// </summary>
    private Dictionary<string, Action<bool>> passFailCallbacks = new Dictionary<string, Action<bool>>();

    public string lastError = string.Empty;
    public List<FriendData> friendsData = new List<FriendData>();
    
    public List<AppRequestsInfo> messages = new List<AppRequestsInfo>();
    public List<EventDelegate> onMessagesUpdated = new List<EventDelegate>();

    public List<EventDelegate> onFriendsDataUpdated = new List<EventDelegate>();

    public bool isGameShown
    {
        get { return _isGameShown; }
    }

    /// <summary>
    /// These serializable classes mirror the Graph API friends response: a root friends object
    /// whose data array holds FriendData with a nested picture URL. JSON fields are matched by
    /// name.
    /// </summary>
    [Serializable]
    public class GetFriendsResponse
    {
        public GetFriendsData friends;
    }

    [Serializable]
    public class GetFriendsData
    {
        public FriendData[] data;
    }

    [Serializable]
    public class FriendData
    {
        public string first_name;
        public string id;
        public PictureInfo picture;
    }

    [Serializable]
    public class PictureInfo
    {
        public PictureData data;
    }

    [Serializable]
    public class PictureData
    {
        public string url;
        public int width;
        public int height;
        public bool is_silhouette;
    }

    /// <summary>
    /// Mirrors the app requests response; each entry's data string carries one of the action
    /// constants above.
    /// </summary>
    [Serializable]
		public class AppRequestsResponse
		{
				public AppRequestsInfo[] data;
		}

		[Serializable]
		public class AppRequestsInfo
		{
				public string id;
				public ApplicationInfo application;
				public string created_time;
				public string data;
				public RequestUser from;
				public RequestUser to;
				public string message;

				public bool isRequest
				{
						get { return data == FacebookManager.ACTION_REQUEST_LIFE; }
				}
		}

		[Serializable]
		public class RequestUser
		{
			public string id;
			public string name;
		}

		[Serializable]
		public class ApplicationInfo
		{
				public string name;
				public string id;
		}

    private void Awake() 
    {
        // The first FacebookManager becomes the singleton and starts SDK init. A later one
        // destroys only this component, so its GameObject stays in the scene.
        if (FacebookManager.instance == null) 
        {
            FacebookManager.instance = this;
            this.CallFBInit();
        } else {
            Destroy(this);
        }
    }

    // Use this for initialization
    void Start() 
    {
    }

    // Update is called once per frame
    void Update() 
    {
    }

    public void CallFBInit() 
    {
        // OnInitComplete runs once the SDK is ready, and OnHideUnity runs whenever the SDK reports
        // that the game is being shown or hidden.
        FB.Init(OnInitComplete, OnHideUnity);
    }

    public bool IsLoggedIn()
    {
        return FB.IsLoggedIn;
    }

    private void OnInitComplete() 
    {
        EventDelegate.Execute(this.onInit);

        // The PlayerPrefs flag limits ActivateApp to the first init on this device; later inits
        // find the key and skip it.
        if (!PlayerPrefs.HasKey("FBActivateApp")) 
        {
            this.CallFBActivateApp();
            PlayerPrefs.SetInt("FBActivateApp", 1);
            PlayerPrefs.Save();
        }

        // A session already logged in at init gets the same messages and friends refresh as a
        // fresh login.
        if (FB.IsLoggedIn)
        {
            this.GetMessages(null);
            this.GetFriends(null);
        }
    }

    private void OnHideUnity(bool isGameShown) 
    {
        this._isGameShown = isGameShown;
        EventDelegate.Execute(this.onHideUnity);
    }

    public void CallFBLogin() 
    {
        this.CallFBLogin("public_profile, email, user_friends");
    }

    public void CallFBLogin(string permissions) 
    {
        FB.Login(permissions, this.LoginCallback);
    }

    public void CallFBLoginForPublish() 
    {
        this.CallFBLogin("publish_actions, public_profile, email, user_friends");
    }

    private void LoginCallback(FBResult result) 
    {
        string logMessage = string.Empty;

        // Three outcomes: an SDK error raises no event, a result without a logged-in session
        // counts as a cancellation, and otherwise login succeeded and the data refresh starts.
        if (result.Error != null) 
        {
            logMessage = "Error Response:\n" + result.Error;
        }
        else if (!FB.IsLoggedIn) 
        {
            logMessage = "Login cancelled by Player";
            EventDelegate.Execute(this.onLoginCanceld);
        }
        else
        {
            EventDelegate.Execute(this.onLogin);
            logMessage = "Login was successful!";
            this.GetMessages(null);
            this.GetFriends(null);
        }
    }

    public void CallFBLogout() 
    {
        FB.Logout();
    }

    public void CallFBActivateApp() 
    {
        FB.ActivateApp();
    }
    
    public void GetMessages(Action<bool> callback)
		{
			// The callback is stored before the request goes out so GetMessagesAPICallback finds
			// it under the same key.
			passFailCallbacks["getMessagesCallback"] = callback;
	
			string query = "/v2.3/me/apprequests";

            FSUtil.Log("GetMessages for me ");
            FB.API(query, HttpMethod.GET, GetMessagesAPICallback);
		}

		private void GetMessagesAPICallback(FBResult result) 
		{
			FSUtil.Log("GetMessagesAPICallback");

			if (result.Error != null) 
			{
				lastError = "GetMessagesAPICallback ERROR " + result.Error;
				Debug.LogWarning("GetMessagesAPICallback ERROR " + result.Error);
	
				if (passFailCallbacks["getMessagesCallback"] != null) 
				{
					passFailCallbacks["getMessagesCallback"](false);
				}
			} else {
				AppRequestsResponse deserializedResult = JsonConvert.DeserializeObject<AppRequestsResponse>(result.Text);
				if (deserializedResult != null)
				{
					// The message list is replaced wholesale, and onMessagesUpdated listeners run
					// before the caller's callback gets true.
					this.messages = new List<AppRequestsInfo>(deserializedResult.data);
					EventDelegate.Execute(this.onMessagesUpdated);
				}
				
				if (passFailCallbacks["getMessagesCallback"] != null) 
				{
					passFailCallbacks["getMessagesCallback"](true);
				}
			}
		}
		
		public void DeleteMessage(string id, Action<bool> callback)
		{
			passFailCallbacks["deleteMessageCallback"] = callback;
	
			// The app request id is appended to the path and sent as a DELETE. The local messages
			// list is left unchanged, so it only reflects the deletion after another GetMessages.
			string query = "/v2.3/" + id;

			FSUtil.Log("DeleteMessage " + id);
			FB.API(query, HttpMethod.DELETE, DeleteMessageAPICallback);
		}

		private void DeleteMessageAPICallback(FBResult result) 
		{
		    FSUtil.Log("DeleteMessageAPICallback");

			if (result.Error != null) 
			{
				lastError = "DeleteMessageAPICallback ERROR " + result.Error;
				Debug.LogWarning("DeleteMessageAPICallback ERROR " + result.Error);
	
				if (passFailCallbacks["deleteMessageCallback"] != null) 
				{
					passFailCallbacks["deleteMessageCallback"](false);
				}
			} else {

				if (passFailCallbacks["deleteMessageCallback"] != null) 
				{
					passFailCallbacks["deleteMessageCallback"](true);
				}
			}
		}
    
    public void GetFriends(Action<bool> callback)
		{
			passFailCallbacks["getFriendsCallback"] = callback;
	
			// Requests the user's id and first name plus up to 100 friends, each with first name,
			// id and a 128x128 picture, nested under friends as GetFriendsResponse expects.
			string query = "/v2.3/me?fields=id,first_name,friends.limit(100).fields(first_name,id,picture.width(128).height(128))";

			FSUtil.Log("GetFriends for ID: " + FB.UserId + " Q:" + query);
			FB.API(query, HttpMethod.GET, GetFriendsAPICallback);
		}

		private void GetFriendsAPICallback(FBResult result) 
		{
			FSUtil.Log("GetFriendsAPICallback");

			if (result.Error != null) 
			{
				lastError = "GetFriends ERROR " + result.Error;
				Debug.LogError("GetFriends ERROR " + result.Error);
	
				if (passFailCallbacks["getFriendsCallback"] != null) 
				{
					passFailCallbacks["getFriendsCallback"](false);
				}
			} else {
				GetFriendsResponse deserializedResult = JsonConvert.DeserializeObject<GetFriendsResponse>(result.Text);
				if (deserializedResult != null)
				{
					// friendsData keeps its previous contents when the response has no friends
					// block or no data array.
					if (deserializedResult.friends != null && deserializedResult.friends.data != null)
					{
						this.friendsData = new List<FriendData>(deserializedResult.friends.data);
					}
				}
				
				if (passFailCallbacks["getFriendsCallback"] != null) 
				{
					passFailCallbacks["getFriendsCallback"](true);
				}

				// The caller has already been told true at this point; the picture downloads then
				// start for whatever friendsData now holds.
				this.DownloadFriendImages();
			}
		}
		
		public void DownloadFriendImages()
		{
			// The ids are copied first so the coroutine walks a fixed list. Each friend is looked
			// up again by id when its turn comes, so a friend missing from a newer friendsData is
			// skipped.
			List<string> idlist = new List<string>();
			
			foreach(FriendData o in this.friendsData)
			{
				idlist.Add(o.id);
			}
			
			StartCoroutine(DownloadFriendImagesCoroutine(idlist));
		}
		
		private IEnumerator DownloadFriendImagesCoroutine(List<string> idlist)
		{
			foreach(string id in idlist)
			{
				FriendData friend =  this.friendsData.Find(o => o.id == id);
                if (friend != null)
                {
                    FSUtil.Log("DownloadFriendImagesCoroutine " + friend.first_name + " " + friend.picture.data.url);
                    WWW www = new WWW(friend.picture.data.url);
				    yield return www;

				    if (string.IsNullOrEmpty(www.error))
				    {
					    if (this.friendsImages.ContainsKey(id))
					    {
						    this.friendsImages[id] = www.texture;
					    } else {
						    this.friendsImages.Add(id, www.texture);
					    }
					    this.friendImageUpdated = id;
					    EventDelegate.Execute(this.onFriendImageUpdated);
				    }

			    }
			}
			
			// After all downloads, the callback stored by GetFriends is called with true a second
			// time, and then onFriendsDataUpdated fires.
			if (passFailCallbacks["getFriendsCallback"] != null) 
			{
				passFailCallbacks["getFriendsCallback"](true);
			}
			
			EventDelegate.Execute(this.onFriendsDataUpdated);
		}
    
    public void GetMyPicture(Action<bool> callback)
		{
			// myImage shows noTexture until the download below completes.
			this.myImage = this.noTexture;
			passFailCallbacks["GetMyPictureCallback"] = callback;
	
			// The Graph request returns picture JSON. Its URL is extracted in the callback and
			// then loaded by a second, plain WWW request.
			FB.API(FSUtil.GetPictureURL("me", 128, 128), HttpMethod.GET, GetMyPictureAPICallback);
		}

		private void GetMyPictureAPICallback(FBResult result) 
		{
			FSUtil.Log("GetMyPictureAPICallback");

			if (result.Error != null) 
			{
				lastError = "GetMyPicture ERROR " + result.Error;
				FSUtil.LogError(result.Error);
				Debug.LogError("GetMyPicture ERROR " + result.Error);
                this.myImage = this.noTexture;
		
				if (passFailCallbacks["GetMyPictureCallback"] != null) 
				{
				    passFailCallbacks["GetMyPictureCallback"](false);
				}
			} else {
			    string url = FSUtil.DeserializePictureURLString(result.Text);
                StartCoroutine(this.LoadMyPictureEnumerator(url));
			}
		}
		
		private IEnumerator LoadMyPictureEnumerator(string url)
		{
            WWW www = new WWW(url);
            yield return www;
            
            if (www.texture != null)
            {
                this.myImage = www.texture;
                if (passFailCallbacks["GetMyPictureCallback"] != null) 
    		    {
    			    passFailCallbacks["GetMyPictureCallback"](true);
    		    }
            } else {
                this.myImage = this.noTexture;
                if (passFailCallbacks["GetMyPictureCallback"] != null) 
    		    {
    			    passFailCallbacks["GetMyPictureCallback"](false);
    		    }
            }
		}
    
    public void GetMyProfile(Action<bool> callback)
		{
			passFailCallbacks["GetMyProfileCallback"] = callback;
	
			// The whole /me response is kept both as a dictionary and as raw text.
			FB.API("/v2.2/me", HttpMethod.GET, GetMeAPICallback);
		}

		private void GetMeAPICallback(FBResult result) 
		{
			FSUtil.Log("GetMeAPICallback");

			if (result.Error != null) 
			{
				lastError = "GetMyProfile ERROR " + result.Error;
				FSUtil.LogError(result.Error);
				Debug.LogError("GetMyProfile ERROR " + result.Error);
		
				if (passFailCallbacks["GetMyProfileCallback"] != null) 
				{
				    passFailCallbacks["GetMyProfileCallback"](false);
				}
			} else {
				this.facebookProfile = JsonConvert.DeserializeObject<Dictionary<string, object>>(result.Text);
                this.facebookProfileString = result.Text;
				if (passFailCallbacks["GetMyProfileCallback"] != null) 
				{
				    passFailCallbacks["GetMyProfileCallback"](true);
				}
			}
		}
}

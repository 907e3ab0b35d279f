/*
 * Puts a Facebook image on this object's renderer material from one of three sources: a Graph API
 * call that yields a picture URL, a direct URL download, or FacebookManager's cached friend images
 * keyed by id. Failed loads fall back to FacebookManager.noTexture. Friend images also follow
 * onFriendImageUpdated, which swaps the texture only when the updated id matches the stored one.
 */
using UnityEngine;
using System.Collections;

public class UIFacebookPicture : MonoBehaviour
{
	private string facbookFriendID = string.Empty;
	
	// Use this for initialization
	void Start ()
	{
	}
	
	void Update ()
	{
	}

	void OnDestroy ()
	{
		EventDelegate.Remove(FacebookManager.instance.onFriendImageUpdated, OnFriendImageUpdate);
	}

	public void LoadPictureAPI(string api)
	{
		// The placeholder shows while the request is in flight.
		renderer.material.mainTexture = FacebookManager.instance.noTexture;

		FB.API (api, Facebook.HttpMethod.GET, delegate (FBResult result) {
			if (result.Error != null) {
				Debug.LogWarning ("UIFaceBookPictureWidget unable to LoadPicture: " + result.Error);
				SetTexture(FacebookManager.instance.noTexture);

				return;
			}

			string url = FSUtil.DeserializePictureURLString (result.Text);
			LoadPictureURL(url);
		});
	}
	
	public void LoadPictureURL(string imageUrl)
	{
		StartCoroutine (LoadPictureEnumerator(imageUrl));
	}

	public void SetTexture(Texture tex)
	{
		renderer.material.mainTexture = tex;
	}
	
	public void SetFacebookFriendImage(string id)
	{
		// A null id leaves texture and subscription unchanged.
		if(id == null){
			return;
		}

		if(FacebookManager.instance.friendsImages.ContainsKey(id))
		{
			SetTexture(FacebookManager.instance.friendsImages[id]);
		}
		else
		{
			SetTexture(FacebookManager.instance.noTexture);
		}

		facbookFriendID = id;
		// Adding again is skipped for a handler already listed; OnDestroy removes it.
		EventDelegate.Add(FacebookManager.instance.onFriendImageUpdated, OnFriendImageUpdate);
	}

	void OnFriendImageUpdate()
	{
		// With a match, the id is expected to be present in friendsImages, since it is indexed
		// directly.
		if(FacebookManager.instance.friendImageUpdated == facbookFriendID)
		{
			SetTexture(FacebookManager.instance.friendsImages[facbookFriendID]);
		}
	}
	
	private IEnumerator LoadPictureEnumerator(string url)
	{
		WWW www = new WWW (url);
		yield return www;
		
		if(string.IsNullOrEmpty(www.error)){
			SetTexture(www.texture);
		}else{
			Debug.LogWarning("UIFaceBookPictureWidget unable to load image for: "+url);
			SetTexture(FacebookManager.instance.noTexture);
		}
	}
}

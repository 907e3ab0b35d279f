/*
 * A settings window that is shown and hidden by activating its GameObject. Start wires the close
 * button, the audio toggles, the link buttons and SocialManager's connection event, then sets the
 * social buttons once. Show syncs the toggles and subscribes the FB toggle handler. Hide
 * unsubscribes that handler before deactivating.
 */
using UnityEngine;
using System.Collections.Generic;

public class UISettingsWindow : MonoBehaviour
{
    public UIToggle soundEnabledToggle;
    public UIToggle musicEnabledToggle;
    public UIToggle facebookDisconnectToggle;

    public UIMeshButton closeButton;
    public UIMeshButton privacyPolicyButton;
    public UIMeshButton termsOfServiceButton;
	
	public UIMeshButton gameCenterConnectedButton;
	public UIMeshButton gameCenterDisconnectedButton;
	
	public UIMeshButton googlePlayConnectedButton;
	public UIMeshButton googlePlayDisconnectedButton;

	public UIMeshButton restoreGameDataButton;

	
    // Use this for initialization
    void Start()
    {
        EventDelegate.Add(closeButton.onClick, Hide);

        EventDelegate.Add(soundEnabledToggle.onChange, SoundChanged);
        EventDelegate.Add(musicEnabledToggle.onChange, MusicChanged);

        EventDelegate.Add(privacyPolicyButton.onClick, PrivacyPolicyClicked);
        EventDelegate.Add(termsOfServiceButton.onClick, TermsOfServiceClicked);

        // Nothing in this class removes this subscription. Button visibility keeps following
        // connection changes even while the window is inactive.
        EventDelegate.Add(SocialManager.instance.onConnectionChanged, UpdateSocialButtons);

        // A direct call, so the buttons reflect the current state before any change event arrives.
        UpdateSocialButtons();
    }
	
	void UpdateSocialButtons()
	{
		// Exactly one of the four buttons ends up active. On iOS the first pair shows connected or
		// disconnected, on any other center type the second pair does, and the unused pair is
		// hidden.
		if(SocialManager.instance.centerType == SocialManager.CenterType.iOS)
		{
			gameCenterConnectedButton.gameObject.SetActive(SocialManager.instance.isConnected);
			gameCenterDisconnectedButton.gameObject.SetActive(!SocialManager.instance.isConnected);
			
			
			googlePlayConnectedButton.gameObject.SetActive(false);
			googlePlayDisconnectedButton.gameObject.SetActive(false);
		}
		else {
			gameCenterConnectedButton.gameObject.SetActive(false);
			gameCenterDisconnectedButton.gameObject.SetActive(false);
			
			
			googlePlayConnectedButton.gameObject.SetActive(SocialManager.instance.isConnected);
			googlePlayDisconnectedButton.gameObject.SetActive(!SocialManager.instance.isConnected);
		}
		
	}

    void PrivacyPolicyClicked() 
    { 
        Application.OpenURL("http://studio.example/p/privacy-policy.html");
    }

    void TermsOfServiceClicked()
    {
        Application.OpenURL("http://studio.example/p/terms-of-service.html");
    }


    // Update is called once per frame
    void Update()
    {
    }

    public void Show()
    {
        soundEnabledToggle.value = AudioManager.instance.GetSoundEnabled();
        musicEnabledToggle.value = AudioManager.instance.GetMusicEnabled();
        facebookDisconnectToggle.value = FB.IsLoggedIn;

        // Added only after the toggle has been set from FB.IsLoggedIn, so that sync cannot trigger
        // a logout or login.
        EventDelegate.Add(facebookDisconnectToggle.onChange, FacebookChanged);


        transform.localPosition = Vector3.zero; // position in front
        gameObject.SetActive(true);
    }

    public void Hide()
    {
        EventDelegate.Remove(facebookDisconnectToggle.onChange, FacebookChanged);
        gameObject.SetActive(false);
    }

    public void SoundChanged()
    {
        Debug.Log("SoundChanged " + soundEnabledToggle.value);
        AudioManager.instance.SetSoundEnabled(soundEnabledToggle.value);
    }

    public void MusicChanged()
    {
        Debug.Log("MusicChanged " + musicEnabledToggle.value);
        AudioManager.instance.SetMusicEnabled(musicEnabledToggle.value);
    }

    public void FacebookChanged() 
    {
        if (FB.IsLoggedIn)
        {
            FB.Logout();
            facebookDisconnectToggle.value = false;
        }
        else 
        {
            // Hiding first also unsubscribes this handler, so toggle changes during login do not
            // re-enter it.
            Hide();
            FacebookManager.instance.CallFBLogin();
        }
    }
}

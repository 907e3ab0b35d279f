/*
 * A settings panel that the gear button toggles open and closed. It holds its visible state in
 * _isShowing. Show and Hide play a sound and an animation only when that state changes. The sound
 * and music toggles write to AudioManager only while the panel is showing.
 */
using UnityEngine;

public class UISettingsWidget : MonoBehaviour
{

    /// <summary>
    /// Set in Awake, so the last widget to awake is the one other code reaches through this field.
    /// </summary>
    public static UISettingsWidget instance;

    public string InAnimation;
    public string OutAnimation;

    public UIToggle soundToggle;
    public UIToggle musicToggle;
    public UIMeshButton GearButton;

    private bool _isShowing;
    public bool isShowing { get { return _isShowing; } }

    [SoundGroup]
    public string openSoundGroup = "[None]";

    [SoundGroup]
    public string closeSoundGroup = "[None]";

    void Awake()
    {
        instance = this;
    }



    public void Show() 
    {
        // The toggles are synced before _isShowing becomes true. On a first open, any onChange
        // raised by these assignments is ignored by the handlers' guard.
        soundToggle.value = AudioManager.instance.GetSoundEnabled();
        musicToggle.value = AudioManager.instance.GetMusicEnabled();


        // Calling Show again while already open only resyncs the toggles, with no sound or
        // animation.
        if (!_isShowing) 
        {
            AudioManager.PlaySound(openSoundGroup);
            animation.Play(InAnimation);
        }

        _isShowing = true;
    }

    public void Hide() 
    {
        if (_isShowing)
        {
            AudioManager.PlaySound(closeSoundGroup);
            animation.Play(OutAnimation);
        }

        _isShowing = false;
    }
    // Use this for initialization
    void Start()
    {
        EventDelegate.Add(GearButton.onClick, OnGearClicked);
        EventDelegate.Add(soundToggle.onChange, OnSoundChange);
        EventDelegate.Add(musicToggle.onChange, OnMusicChange);
    }

    // Update is called once per frame
    void Update()
    {

    }

    private void OnGearClicked()
    {
        if (_isShowing)
        {
            Hide();
        }
        else 
        {
            Show();
        }
    }

    private void OnSoundChange()
    {
        if (_isShowing)
        {
            Debug.Log("SoundChanged " + soundToggle.value);
            AudioManager.instance.SetSoundEnabled(soundToggle.value);
        }
    }

    private void OnMusicChange()
    {
        if (_isShowing)
        {
            Debug.Log("MusicChanged " + musicToggle.value);
            AudioManager.instance.SetMusicEnabled(musicToggle.value);
        }
    }

    public void NotifyClose() 
    {
        if (_isShowing)
        {
            Hide();
        }
    }

}

/*
 * One achievement plaque. SetAchievment sets the label text, switches its colour, and shows either
 * the dim or the lit background and ribbon. PlaySparks and PlayBounceAnimation are separate
 * effects that a caller triggers on its own.
 */
using UnityEngine;

public class UILevelAchievment : MonoBehaviour {

    public BaseSpecialsEffect sparkEffect;
    public GameObject dimBackground;
    public GameObject litBackground;
    public GameObject dimRibon;
    public GameObject litRibon;
    public UILabel label;
    public Color litLabelColor;
    public Color dimLabelColor;
    public string achievmentBounceAnimationName;
    /// <summary>
    /// Only stored by SetAchievment; it defaults to false when that argument is omitted.
    /// </summary>
    public bool achievedPrevously = false;

    [SoundGroup]
    public string achievedSG = "[None]";

    /// <summary>
    /// 设置该木牌上显示的成就
    /// </summary>
    /// <param name="text"></param>
    /// <param name="achieved"></param>
    /// <param name="achievedPrevously"></param>
    public void SetAchievment(string text, bool achieved, bool achievedPrevously = false)
    {
        label.text = text;
        // Achieved picks the lit colour and lit art; otherwise the dim pair is shown.
        label.color = achieved ? litLabelColor : dimLabelColor;
        dimBackground.SetActive(!achieved);
        dimRibon.SetActive(!achieved);
        litBackground.SetActive(achieved);
        litRibon.SetActive(achieved);
        this.achievedPrevously = achievedPrevously;
    }

    public void PlaySparks()
    {
        if (sparkEffect != null)
        {
            // The spark effect is optional, but the sound plays either way.
            sparkEffect.PlayAndDestory();
        }
        AudioManager.PlaySound(achievedSG);
    }

    public void PlayBounceAnimation()
    {
        // Bounces only when an Animation component exists and a clip name is set.
        if (animation != null && !string.IsNullOrEmpty(achievmentBounceAnimationName))
        {
            animation.Play(achievmentBounceAnimationName);
        }
    }

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}

/*
 * A one-shot message that starts hidden. When shown, it plays a sound and its legacy animation
 * clip, then notifies listeners and hides itself again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UISingleAnimationMessage : MonoBehaviour 
{
    public static UISingleAnimationMessage current = null;

    [SoundGroup]
    public string showSoundGroup = "[None]";
    public List<EventDelegate> onSingleAnimationMessageFinished = new List<EventDelegate>();
    

	// Use this for initialization
	void Start () 
    {
        gameObject.SetActive(false);
	}

    // Update is called once per frame
    void Update()
    {

    }


    [ContextMenu("Test")]
    public void Show()
    {
        gameObject.SetActive(true);
        StartCoroutine(CoroutineAnimationPlay());
    }

    /// <summary>
    /// Waits until the frame ends, then plays the clip and waits its full length. Without an
    /// Animation component or clip, the listeners run at once.
    /// </summary>
    IEnumerator CoroutineAnimationPlay()
    {
        yield return new WaitForEndOfFrame();
        AudioManager.PlaySound(showSoundGroup);
        if(animation != null && animation.clip != null)
        {
            animation.Play();
            yield return new WaitForSeconds(animation.clip.length);
        }
        current = this;
        EventDelegate.Execute(onSingleAnimationMessageFinished);
        current = null;
        gameObject.SetActive(false);
    }
}

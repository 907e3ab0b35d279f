/*
 * A one-shot message driven by an Animator. It starts hidden. Show plays a sound, activates the
 * object, and waits while the named state runs on layer 0, then notifies listeners and hides
 * itself.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UISingleAnimatorMessage : MonoBehaviour 
{
    public static UISingleAnimatorMessage current = null;

    public Animator animator;

    public string StateName = string.Empty;
    [SoundGroup]
    public string showSoundGroup = "[None]";
    public List<EventDelegate> onSingleAnimatorMessageFinished = new List<EventDelegate>();

	// Use this for initialization
	void Start () 
    {
        // Replaces any Animator assigned in the inspector with the one on this object.
        animator = this.gameObject.GetComponent<Animator>();
        gameObject.SetActive(false);
	}

    // Update is called once per frame
    void Update()
    {

    }


    [ContextMenu("Test")]
    public void Show()
    {
        AudioManager.PlaySound(showSoundGroup);

        gameObject.SetActive(true);
        StartCoroutine(CoroutineAnimationPlay());
    }

    IEnumerator CoroutineAnimationPlay()
    {
        // The animator takes up its state on its first update after the reactivation.
        yield return null;
        if(animator != null)
        {
            // Polls once per frame until layer 0 leaves StateName; if that state is not current
            // after the first frame, the message finishes at once.
            while (animator.GetCurrentAnimatorStateInfo(0).IsName(StateName))
            {
                yield return new WaitForEndOfFrame();
            }
        }


        current = this;
        EventDelegate.Execute(onSingleAnimatorMessageFinished);
        current = null;
        gameObject.SetActive(false);
    }
}

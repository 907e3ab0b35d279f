/*
 * Moves a target object into or out of view, either by playing named clips on its legacy Animation
 * component or by driving a TweenPosition between two positions, and plays a sound group each
 * time. When a fly finishes, the onFinished listeners run while the static current field points at
 * this instance. In tween mode, Start must run before FlyIn or FlyOut, because Start finds or adds
 * the tween and registers the finish handler. Ticking Test in the inspector triggers one fly in
 * the direction chosen by TestDirectionIn.
 */
using UnityEngine;
using System.Collections;

public class UIFlyInOut : MonoBehaviour {

    /// <summary>
    /// Holds the instance whose fly just finished, but only while its onFinished listeners execute;
    /// it is null at all other times.
    /// </summary>
    public static UIFlyInOut current;

    public System.Collections.Generic.List<EventDelegate> onFinished = new System.Collections.Generic.List<EventDelegate>();

    public bool UseAnimation = false;

    public string AnimationInName = string.Empty;

    public string AnimationOutName = string.Empty;

    [SoundGroup]
    public string flyInSoundGroup = "[None]";
    [SoundGroup]
    public string flyOutSoundGroup = "[None]";

    [HideInInspector]
    public float TweenDuration = 0.25f;

    [HideInInspector]
    public Vector3 TweenInPosition = Vector3.zero;

    [HideInInspector]
    public Vector3 TweenOutPosition = Vector3.one;

    [HideInInspector]
    public AnimationCurve TweenInCurve = new AnimationCurve(new Keyframe(0,0,0,1), new Keyframe(1,1,1,0));

    [HideInInspector]
    public AnimationCurve TweenOutCurve = new AnimationCurve(new Keyframe(0,0,0,1), new Keyframe(1,1,1,0));

    public GameObject target;


    private TweenPosition tween;

    public bool Test = false;

    public bool TestDirectionIn = true;

    // Use this for initialization
    void Start () {
        // With no target assigned, the component flies its own GameObject.
        if (target == null)
        {
            target = this.gameObject;
        }
        if (!UseAnimation)
        {
            // Reuses a TweenPosition already on the target, or adds one, so a single tween serves
            // both directions.
            this.tween = target.GetComponent<TweenPosition>();
            if (tween == null)
            {
                this.tween = target.AddComponent<TweenPosition>();
            }
            tween.to = TweenInPosition;
            tween.from = TweenOutPosition;
			tween.animationCurve = TweenInCurve;
            tween.duration = TweenDuration;
            // Registered once here, so every later tween finish reports through OnTweenFinished.
            EventDelegate.Add(tween.onFinished, this.OnTweenFinished);
            // Disabled so the freshly configured tween does not play on its own at start.
            tween.enabled = false;
        }
	}

    void Update()
    {
        if (Test)
        {
            // Cleared at once so one tick of Test triggers exactly one fly.
            Test = false;
            if (TestDirectionIn)
            {
                FlyIn();
            }
            else
            {
                FlyOut();
            }
        }
    }

    #region Public Methods

    public void FlyIn()
    {
        AudioManager.PlaySound(flyInSoundGroup);
        if (UseAnimation)
        {
            // If the clip is missing, nothing plays and onFinished never runs for this call.
            if (target.animation != null && target.animation[AnimationInName] != null)
                this.StartCoroutine(this.PlayAnimationCoroutine(this.AnimationInName));
        }
        else
        {
            // From, to and curve are rewritten on every call because FlyOut swaps them on the same
            // tween.
            tween.from = TweenOutPosition;
            tween.to = TweenInPosition;
            tween.animationCurve = TweenInCurve;
            tween.duration = TweenDuration;

            // Resetting before PlayForward restarts from the from position, even if the previous
            // fly was cut off mid-way.
            tween.ResetToBeginning();
            tween.PlayForward();
        }
    }

    public void FlyOut()
    {
        AudioManager.PlaySound(flyOutSoundGroup);
        if (UseAnimation)
        {
            if (target.animation != null && target.animation[AnimationOutName] != null)
                this.StartCoroutine(this.PlayAnimationCoroutine(this.AnimationOutName));
        }
        else
        {
            tween.from = TweenInPosition;
            tween.to = TweenOutPosition;
            tween.animationCurve = TweenOutCurve;
            tween.duration = TweenDuration;
            tween.ResetToBeginning();
            tween.PlayForward();
        }
    }
    #endregion

    private void OnTweenFinished()
    {
        current = this;
        EventDelegate.Execute(onFinished);
        current = null;
    }
    private IEnumerator PlayAnimationCoroutine(string animName)
    {
        this.target.animation.Play(animName);
        // Waits the clip's full length, so a clip of 0.5 seconds fires the listeners about 0.5
        // seconds after it starts.
        yield return new WaitForSeconds(target.animation[animName].length);
        current = this;
        EventDelegate.Execute(onFinished);
        current = null;
    }
}

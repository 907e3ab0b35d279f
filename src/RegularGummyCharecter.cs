/*
 * Drives one pooled board piece: Start sets up the layers of its animation clips, whose names are
 * AnimationPrefix plus a fixed suffix. Add, Remove, Slide, Fall and Special each set GummyState,
 * play a sound and the clip if it exists, and fire the matching completion event when a tween or
 * coroutine finishes. Init sets the state to IDLE and clears the completion and release events, so
 * listeners must subscribe again after each Init. Update tracks the movement direction that picks
 * the path-end clip, times random blinks, polls the special and splat effects, and writes
 * LitBlendValue into the material while lit. Removal ends by waiting for both effects to finish
 * and then raising the release request.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class RegularGummyCharecter : BaseGummyCharecter {
  
    public GameObject MeshObject = null;
    public Material NormalMaterial = null;
    public Material LitMaterial = null;
    /// <summary>
    /// Set by Highlight and cleared by the highlight coroutine; while it is true, Update copies
    /// LitBlendValue into the material's "_Blend" every frame.
    /// </summary>
    private bool isLit = false;
    /// <summary>
    /// These three flags act as one-shot inspector triggers: Update acts on each one and resets it
    /// in the same frame.
    /// </summary>
    public bool TestAdd = false;
    public bool TestRemove = false;
    public bool ToggleHighlight = false;
    public float LitBlendValue = 0.0f;
    /// <summary>
    /// Holds only the latest drag delta, which each OnDrag call overwrites instead of adding to.
    /// </summary>
    public Vector2 TestDragAccumulated = new Vector2(0.0f, 0.0f);
    /// <summary>
    /// Update recomputes MovementDirection only when the position changes, so it keeps the unit
    /// vector of the last real move after the piece stops. FallPathTweenComplete depends on this.
    /// </summary>
    private Vector3 LastPosition = Vector3.zero;
    private Vector3 MovementDirection = Vector3.zero;
    /// <summary>
    /// The last scale applied through Scale; DragOutGrow tweens back to it.
    /// </summary>
    private float savedScale = 1.0f;
    /// <summary>
    /// Target of the current drag-over scale tween. Starting at -1 means the first DragOverShrink
    /// or DragOutGrow call differs from it and starts a tween.
    /// </summary>
    private float dragOverScalingTo = -1f;
    /// <summary>
    /// Destroyed before each new drag-over tween, so only one scale tween runs on the transform at
    /// a time.
    /// </summary>
    GoTween dragOverTween = null;
    
    public ParticleSystem radiationParticleSystem = null;
    /// <summary>
    /// Captured once in Awake so Scale multiplies from the original size. Rescaling from the
    /// current size would compound over repeated calls.
    /// </summary>
    public float radiationStartSize = 0.0f;
    
    override public void LookAt(Vector2 position)
    {
    }
    
    List<Vector3> lastPath = null;
    GoSpline lastSpline = null;
    
    // Use this for initialization
    void Awake()
    {
    	if(radiationParticleSystem != null) {
	    	radiationStartSize = radiationParticleSystem.startSize;
    	}
    }

    void Start()
    {
        // Indexing the animation with a missing clip name gives null, which tests false, so every
        // setup block is skipped when its clip does not exist. Idle loops on layer 1 and starts at
        // a random normalized time, so pieces on the board do not idle in step.
        if (animation[AnimationPrefix + "Idle"])
        {
            animation[AnimationPrefix + "Idle"].layer = 1;
            animation[AnimationPrefix + "Idle"].wrapMode = WrapMode.Loop;
            animation[AnimationPrefix + "Idle"].normalizedTime = UnityEngine.Random.value;
            animation.Play(AnimationPrefix + "Idle");
        }
        // Blink goes on layer 10, above the movement clips on layer 1, so it plays over them.
        // HasBlinkAnimation turns on the blink timer in Update.
        if (animation[AnimationPrefix + "Blink"])
        {
            animation[AnimationPrefix + "Blink"].layer = 10;
            HasBlinkAnimation = true;
        }
        // The three fall clips take their playback speeds from the base-class speed modifiers.
        if (animation[AnimationPrefix + "StartFall"])
        {
            animation[AnimationPrefix + "StartFall"].speed = AnimSpeedModStartFall;
            animation[AnimationPrefix + "StartFall"].layer = 1;
        }
        if (animation[AnimationPrefix + "Fall"])
        {
            animation[AnimationPrefix + "Fall"].speed = AnimSpeedModFall;
            animation[AnimationPrefix + "Fall"].layer = 1;
        }
        if (animation[AnimationPrefix + "EndFall"])
        {
            animation[AnimationPrefix + "EndFall"].speed = AnimSpeedModEndFall;
            animation[AnimationPrefix + "EndFall"].layer = 1;
        }

        if (animation[AnimationPrefix + "SlideRight"])
        {
            animation[AnimationPrefix + "SlideRight"].layer = 1;
        }
        if (animation[AnimationPrefix + "SlideLeft"])
        {
            animation[AnimationPrefix + "SlideLeft"].layer = 1;
        }
        if (animation[AnimationPrefix + "SlideUp"])
        {
            animation[AnimationPrefix + "SlideUp"].layer = 1;
        }
        if (animation[AnimationPrefix + "SlideDown"])
        {
            animation[AnimationPrefix + "SlideDown"].layer = 1;
        }
        if (animation[AnimationPrefix + "PathEndRight"])
        {
            animation[AnimationPrefix + "PathEndRight"].layer = 1;
        }
        if (animation[AnimationPrefix + "PathEndLeft"])
        {
            animation[AnimationPrefix + "PathEndLeft"].layer = 1;
        }
        if (animation[AnimationPrefix + "PathEndUp"])
        {
            animation[AnimationPrefix + "PathEndUp"].layer = 1;
        }
        if (animation[AnimationPrefix + "PathEndDown"])
        {
            animation[AnimationPrefix + "PathEndDown"].layer = 1;
        }
        // In and Out use layer 5 and Lit uses layer 15, so in Unity's layered blending they take
        // precedence over idle, slide and fall.
        if (animation[AnimationPrefix + "Out"])
        {
            animation[AnimationPrefix + "Out"].layer = 5;
        }
        if (animation[AnimationPrefix + "In"])
        {
            animation[AnimationPrefix + "In"].layer = 5;
        }
        if (animation[AnimationPrefix + "Lit"])
        {
            animation[AnimationPrefix + "Lit"].layer = 15;
        }
        // The first blink fires after a random time from BlinkMinTime up to BlinkMinTime +
        // BlinkMaxTime. For example, min 2, max 3 and a random value of 0.5 give 3.5 seconds.
        BlinkTriggerTime = BlinkMinTime + UnityEngine.Random.value * BlinkMaxTime;
        
        // Each particle system is wrapped in a ParticleSystemRef so Scale can resize it later. A
        // Unity exception here is logged and does not abort Start.
        try{
        	foreach(ParticleSystem ps in ParticleSystemsToStopOnRemove) {
        		ParticleSystems.Add(new ParticleSystemRef(ps));
        	}
        } catch(UnityException ue) {
        	Debug.LogError("RegularGummyCharecter " + name + " Exception: " + ue.Message);
        }
    }

    // Update is called once per frame
    void Update()
    {
        if(LastPosition != transform.position) {
        MovementDirection = (transform.position - LastPosition).normalized;
        LastPosition = transform.position;
        }
        if (HasBlinkAnimation)
        {
            // When the accumulated time passes the trigger time, the blink plays, the counter
            // restarts at zero and a new random trigger time is drawn.
            BlinkAccumilatedTime += Time.deltaTime;
            if (BlinkAccumilatedTime > BlinkTriggerTime)
            {
                if (animation[AnimationPrefix + "Blink"])
                {
                    animation.Play(AnimationPrefix + "Blink");
                }
                BlinkAccumilatedTime = 0.0f;
                BlinkTriggerTime = BlinkMinTime + UnityEngine.Random.value * BlinkMaxTime;
            }
        }
        
        
        // SpecialWasTriggerd is cleared as soon as the effect reports done, so the
        // special-complete event fires once per trigger.
        if(SpecialEffect != null && SpecialWasTriggerd) {
        	if(SpecialEffect.Done()) {
        		SpecialWasTriggerd = false;
        		if(OnSpecialAnimationCompleteEvent != null) {
        			OnSpecialAnimationCompleteEvent.Invoke(this);
        		}
        	}
        }
        
        if(SplatEffect != null && SplatWasTriggerd) {
        	if(SplatEffect.Done()) {
        		SplatWasTriggerd = false;
        	}
        }

        if (TestAdd)
        {
            TestAdd = false;
            if (animation[AnimationPrefix + "In"])
            {
                animation.Play(AnimationPrefix + "In");
            }
        }
        if (TestRemove)
        {
            TestRemove = false;
            if (animation[AnimationPrefix + "Out"])
            {
                animation.Play(AnimationPrefix + "Out");
            }
        }
        if (ToggleHighlight)
        {
            ToggleHighlight = false;
            Highlight();
        }
        
        // Every link of the chain is checked, and the shader must expose "_Blend", before the lit
        // blend value is written.
        if(isLit==true && MeshObject!=null && MeshObject.renderer!=null && MeshObject.renderer.material!=null && MeshObject.renderer.material.HasProperty("_Blend")) {
       		MeshObject.renderer.material.SetFloat("_Blend", LitBlendValue);
        }
    }

    public void OnPress(bool isDown)
    {
        // DragAccumulated is reset on both press and release.
        DragAccumulated = Vector2.zero;
        if (isDown)
        {
        }
    }

    public void OnDrag(Vector2 delta)
    {
    	TestDragAccumulated = delta;
        // The raw per-event delta is forwarded to OnDragEvent listeners without accumulation.
        if (OnDragEvent != null)
        {
            OnDragEvent(this, delta);
        }
    }
    
    void LateUpdate() {
        if (DragAccumulated.magnitude > DragDeadZone && GummyState==BaseGummyCharecter.GummyStateEnum.IDLE)
        {
            DragAccumulated = Vector2.zero;
        }
        else
        {
            DragAccumulated = Vector2.zero;
        }
    	
    }

    /// <summary>
    /// The pooled object may be reused, so Init returns it to IDLE, restarts its particles, plays
    /// the In clip and restores the normal material. Clearing the events keeps handlers from an
    /// earlier use from firing.
    /// </summary>
    override public void Init(PoolingSystemEx<BaseGummyCharecter> pool)
    {
        this.pool = pool;
        GummyState = BaseGummyCharecter.GummyStateEnum.IDLE;
        foreach(ParticleSystem P in ParticleSystemsToStopOnRemove) {
        P.Play(); }
        AudioManager.PlaySound(initSG);
        if (animation[AnimationPrefix + "In"])
        {
            animation.Play(AnimationPrefix + "In");
        }
        if (NormalMaterial != null)
        {
            MeshObject.renderer.material = NormalMaterial;
        }
        OnRemoveAnimationCompleteEvent = null;
        OnAddAnimationCompleteEvent = null;
        OnSlideAnimationCompleteEvent = null;
        OnFallAnimationCompleteEvent = null;
        OnSpecialAnimationCompleteEvent = null;
        OnReleaseRequestEvent = null;

    }

    override public void Add()
    {
        // An unexpected state is only logged; the add goes ahead and the state is overwritten on
        // the next line.
        if (GummyState!=BaseGummyCharecter.GummyStateEnum.REMOVED && GummyState!=BaseGummyCharecter.GummyStateEnum.IDLE)
        {
            Debug.LogError("Cant ADD " + name + " because state is: " + GummyState);
        }
        GummyState = BaseGummyCharecter.GummyStateEnum.ADDING;
        // A splat still running from an earlier removal is stopped so it does not show on the
        // re-added piece.
        if(SplatEffect != null) {
	        SplatEffect.Stop();
	        SplatWasTriggerd = false;
        }
        AudioManager.PlaySound(addSG);
        if (animation[AnimationPrefix + "In"])
        {
            animation.Play(AnimationPrefix + "In");
        }
        // The coroutine waits out the In clip, fires OnAddAnimationCompleteEvent and then returns
        // the state to IDLE.
        StartCoroutine(CoroutineAddAnimationComplete());
    }
    override public void Remove()
    {
        if (GummyState!=BaseGummyCharecter.GummyStateEnum.IDLE)
        {
            Debug.LogError("Cant REMOVE " + name + " because state is: " + GummyState);
        }
        GummyState = BaseGummyCharecter.GummyStateEnum.REMOVING;
        AudioManager.PlaySound(removeSG);
        // Particles stop at the start of removal, so they are gone while the Out clip plays.
        foreach(ParticleSystem P in ParticleSystemsToStopOnRemove) {
        P.Stop(); }
        if (animation[AnimationPrefix + "Out"])
        {
            animation.Play(AnimationPrefix + "Out");
        }
        // Unity cannot start a coroutine on an inactive GameObject, so an inactive piece raises
        // the remove-complete and release events right away.
        if (gameObject.activeSelf)
        {
            StartCoroutine(CoroutineRemoveAnimationComplete());
        }
        else
        {
            // Should not really happen, but still better go through the "normal" channels.
            if (OnRemoveAnimationCompleteEvent != null)
            {
                OnRemoveAnimationCompleteEvent(this);
            }

            if (OnReleaseRequestEvent != null)
            {
                OnReleaseRequestEvent(this);
            }
        }
    }

    override public void Slide(Vector3 StartPos, Vector3 EndPos)
    {
        if (GummyState!=BaseGummyCharecter.GummyStateEnum.IDLE)
        {
            Debug.LogError("Cant SLIDE " + name + " because state is: " + GummyState);
        }
        GummyState = BaseGummyCharecter.GummyStateEnum.SLIDING;

        AudioManager.PlaySound(slideSG);

        transform.position = StartPos;
        // The tween moves the piece to EndPos over SlideTime; SlideTweenComplete then restores
        // IDLE and fires the slide event.
        Go.to(transform, SlideTime, new GoTweenConfig().position(EndPos).onComplete(SlideTweenComplete));

        // Fake Directional animations... should be replaced with proper directional animations.
        Vector2 dir = (StartPos - EndPos).normalized;
        if (dir.x > 0.5f)
        {
            if (animation[AnimationPrefix + "SlideRight"])
            {
                animation.Play(AnimationPrefix + "SlideRight");
            }
        }
        else if (dir.x < -0.5f)
        {
            if (animation[AnimationPrefix + "SlideLeft"])
            {
                animation.Play(AnimationPrefix + "SlideLeft");
            }
        }
        else if (dir.y < -0.5f)
        {
            if (animation[AnimationPrefix + "SlideUp"])
            {
                animation.Play(AnimationPrefix + "SlideUp");
            }
        }
        else if (dir.y > 0.5)
        {
            if (animation[AnimationPrefix + "SlideDown"])
            {
                animation.Play(AnimationPrefix + "SlideDown");
            }
        }
        // Idle is queued to cross-fade in over 0.5 s once the slide clip ends.
        if (animation[AnimationPrefix + "Idle"])
        {
            animation.CrossFadeQueued(AnimationPrefix + "Idle", 0.5f);
        }
    }

    override public void Fall(Vector3 StartPos, Vector3 EndPos)
    {
        if (GummyState != BaseGummyCharecter.GummyStateEnum.IDLE)
        {
            Debug.LogError("Cant FALL 1 " + name + " because state is: " + GummyState);
        }
        AudioManager.PlaySound(fallSG);
        
        GummyState = BaseGummyCharecter.GummyStateEnum.FALLING;
        transform.position = StartPos;
        if (animation[AnimationPrefix + "StartFall"])
        {
            animation.Play(AnimationPrefix + "StartFall");
        }
        if (animation[AnimationPrefix + "Fall"])
        {
            animation.PlayQueued(AnimationPrefix + "Fall");
        }
        
        // Duration grows with distance because FallTime is time per unit. FallTime 0.1 and a
        // distance of 3 give a 0.3 s fall, eased with SineIn so it speeds up.
        float distance = Vector3.Distance(StartPos, EndPos);
        float fallTime = FallTime * distance;
        
        Go.to(transform, fallTime, new GoTweenConfig().position(EndPos).setEaseType(GoEaseType.SineIn).onComplete(FallTweenComplete));
    }

    /// <summary>
    /// Defaults to following the path in world space.
    /// </summary>
    override public void Fall(List<Vector3> path)
    {
        Fall(path, false);
    }
    
    override public void Fall(List<Vector3> path, bool useLocalPosition)
    {
        if (GummyState!=BaseGummyCharecter.GummyStateEnum.IDLE)
        {
            Debug.LogError("Cant FALL 2 " + name + " because state is: " + GummyState);
        }
        AudioManager.PlaySound(fallSG);
        
        GummyState = BaseGummyCharecter.GummyStateEnum.FALLING;
        lastPath = path;
        GoSpline spline = new GoSpline(path, true);
        lastSpline = spline;
        if (UseFallAnimationsOnPaths)
        {
            if (animation[AnimationPrefix + "StartFall"])
            {
                animation.Play(AnimationPrefix + "StartFall");
            }
            
            if (animation[AnimationPrefix + "Fall"])
            {
                animation.PlayQueued(AnimationPrefix + "Fall");
            }
        }
        
        // Path length is the sum of segment lengths. Points (0,0), (0,-1), (1,-2) give 1 + 1.414 =
        // 2.414. A path with fewer than two points gives length 0 and a zero-duration tween.
        float length = 0.0f;
        for (int i=1; i<path.Count; ++i)
        {
          length += Vector3.Distance(path[i-1], path[i]);
        }
        
        float fallTime = FallTime * length; 
        // The spline path tween moves the piece in local or world space, depending on
        // useLocalPosition.
        PositionPathTweenProperty ppt = new PositionPathTweenProperty(spline, false, useLocalPosition);
        GoTweenConfig sc = new GoTweenConfig();
        sc.addTweenProperty(ppt);
        sc.setEaseType(GoEaseType.SineIn);
        sc.onComplete(FallPathTweenComplete);
        Go.to(transform, fallTime, sc);
    }
    public void FallPathTweenComplete(AbstractGoTween tween)
    {
        // State returns to IDLE before the fall event fires, so a handler can start the next move
        // without tripping the IDLE checks.
        GummyState = BaseGummyCharecter.GummyStateEnum.IDLE;
        AudioManager.PlaySound(fallStopSG);
        if (UseFallAnimationsOnPaths)
        {
            if (animation[AnimationPrefix + "EndFall"])
            {
                animation.Play(AnimationPrefix + "EndFall");
            }
            if (animation[AnimationPrefix + "Idle"])
            {
                animation.CrossFadeQueued(AnimationPrefix + "Idle", SlideToIdleFadeTime);
            }
        }
        else
        {
            // Without fall clips, the landing clip comes from the last movement direction. Moving
            // right (x > 0.5) plays PathEndLeft, moving left plays PathEndRight, moving up plays
            // PathEndUp and moving down plays PathEndDown. A last move of (0.6,-0.8) takes the
            // first branch and plays PathEndLeft.
            if (MovementDirection.x > 0.5f)
            {
                if (animation[AnimationPrefix + "PathEndLeft"])
                {
                    animation.Play(AnimationPrefix + "PathEndLeft");
                }
            }
            else if (MovementDirection.x < -0.5f)
            {
                if (animation[AnimationPrefix + "PathEndRight"])
                {
                    animation.Play(AnimationPrefix + "PathEndRight");
                }
            }
            else if (MovementDirection.y > 0.5f)
            {
                if (animation[AnimationPrefix + "PathEndUp"])
                {
                    animation.Play(AnimationPrefix + "PathEndUp");
                }
            }
            else if (MovementDirection.y < -0.5)
            {
                if (animation[AnimationPrefix + "PathEndDown"])
                {
                    animation.Play(AnimationPrefix + "PathEndDown");
                }
            }
        }
        if (animation[AnimationPrefix + "Idle"])
        {
            animation.CrossFadeQueued(AnimationPrefix + "Idle", SlideToIdleFadeTime);
        }
        

 

      if (OnFallAnimationCompleteEvent != null)
      {
        OnFallAnimationCompleteEvent(this);
      }
    }

    public void FallTweenComplete(AbstractGoTween tween)
    {
        AudioManager.PlaySound(fallStopSG);
      
        // Straight-line falls always use the EndFall clip, whatever UseFallAnimationsOnPaths is
        // set to.
        GummyState = BaseGummyCharecter.GummyStateEnum.IDLE;
        if (animation[AnimationPrefix + "EndFall"])
        {
            animation.Play(AnimationPrefix + "EndFall");
        }
        if (animation[AnimationPrefix + "Idle"])
        {
            animation.CrossFadeQueued(AnimationPrefix + "Idle", SlideToIdleFadeTime);
        }


        
        if (OnFallAnimationCompleteEvent != null)
        {
            OnFallAnimationCompleteEvent(this);
        }
    }

    public void SlideTweenComplete(AbstractGoTween tween)
    {
        GummyState = BaseGummyCharecter.GummyStateEnum.IDLE;
        if (animation[AnimationPrefix + "Idle"])
        {
            animation.CrossFadeQueued(AnimationPrefix + "Idle", SlideToIdleFadeTime);
        }
        // Drag input collected during the slide is discarded so it does not carry into the next
        // gesture.
        DragAccumulated = Vector2.zero;

        if (OnSlideAnimationCompleteEvent != null)
        {
            OnSlideAnimationCompleteEvent(this);
        }
    }

    public override void Special()
    {
        if (GummyState!=BaseGummyCharecter.GummyStateEnum.IDLE)
        {
            Debug.LogError("Cant SPECIAL " + name + " because state is: " + GummyState);
        }
        GummyState = BaseGummyCharecter.GummyStateEnum.SPECIAL;
        AudioManager.PlaySound(specialSG);
        // With an effect, completion is reported later by Update once the effect is done. A repeat
        // call while it is still running does not replay it. Without an effect, the event fires at
        // once.
        if (SpecialEffect != null)
        {
            if (!SpecialWasTriggerd)
            {
                SpecialEffect.Play();
                SpecialWasTriggerd = true;
            }
        }
        else
        {
            if(OnSpecialAnimationCompleteEvent != null)
            {
                OnSpecialAnimationCompleteEvent(this);
            }
        }
    }

    override public void Scale(float scale)
    {
        // Nothing happens when the x scale already matches, so repeated calls do not rescale the
        // particle systems again. Scale 0.8 with radiationStartSize 2 sets the radiation start
        // size to 1.6.
        if (transform.localScale.x != scale)
        {
            savedScale = scale;
            transform.localScale = new Vector3(scale, scale, scale);
            foreach (ParticleSystemRef p in ParticleSystems)
            {
                p.Scale(scale);
            }
            if (radiationParticleSystem != null)
            {
                radiationParticleSystem.startSize = radiationStartSize * scale;
            }
        }
    }

    /// <summary>
    /// Waits for at least one end of frame, then keeps waiting frame by frame while either the
    /// special or the splat effect is still playing, and only then raises the release request.
    /// </summary>
    private IEnumerator CoroutineRequestRelease()
    {
        bool wait = true;
        while (wait)
        {
            wait = false;
            yield return new WaitForEndOfFrame();
            if(SpecialEffect != null && !SpecialEffect.Done()) {
            	wait = true;
            }
            if(SplatEffect != null && !SplatEffect.Done()) {
            	wait = true;
            }
        }
        if (OnReleaseRequestEvent != null)
        {
            OnReleaseRequestEvent(this);
        }
    }
    private IEnumerator CoroutineRemoveAnimationComplete()
    {
        bool wait = true;
        // The loop body runs at most once because wait is cleared first. It waits the length of
        // the Out clip, or not at all when there is no Out clip.
        while (wait && animation[AnimationPrefix + "Out"]!=null)
        {
            wait = false;
            yield return new WaitForSeconds(animation[AnimationPrefix + "Out"].length);
        }
        if (OnRemoveAnimationCompleteEvent != null)
        {
            OnRemoveAnimationCompleteEvent(this);
        }
        
        // State is set to IDLE after this branch, so remove-complete handlers still see REMOVING,
        // and the release request arrives later with the state already IDLE.
        if (gameObject.activeSelf)
        {
            StartCoroutine(CoroutineRequestRelease());
        }
        else
        {
            if (OnReleaseRequestEvent != null)
            {
                OnReleaseRequestEvent(this);
            }
        }
        GummyState = BaseGummyCharecter.GummyStateEnum.IDLE;
    }

    private IEnumerator CoroutineAddAnimationComplete()
    {
        bool wait = true;
        // Same single wait as removal, using the In clip length. Particles restart only after the
        // add event, and handlers still see ADDING.
        while (wait && animation[AnimationPrefix + "In"]!=null)
        {
            wait = false;
            yield return new WaitForSeconds(animation[AnimationPrefix + "In"].length);
        }
        if (OnAddAnimationCompleteEvent != null)
        {
            OnAddAnimationCompleteEvent(this);
        }
        foreach (ParticleSystem P in ParticleSystemsToStopOnRemove)
        {
            P.Play();
        }
        GummyState = BaseGummyCharecter.GummyStateEnum.IDLE;
    }

    private IEnumerator CoroutineHighlightAnimationComplete()
    {
    		// It waits out the Lit clip, if there is one. When the wait ends, the normal material
    		// is restored and the per-frame blend updates stop.
    		if (animation[AnimationPrefix + "Lit"] != null)
    		{
    			yield return new WaitForSeconds(animation[AnimationPrefix + "Lit"].length);
    		}
            isLit = false;
            if (NormalMaterial != null)
            {
                MeshObject.renderer.material = NormalMaterial;
            }
    }

    /// <summary>
    /// Without a mesh nothing happens. Otherwise the lit material is swapped in, isLit lets Update
    /// drive "_Blend", and the coroutine restores NormalMaterial after the Lit clip's length.
    /// </summary>
    public override void Highlight()
    {
        if (MeshObject == null)
        {
            return;
        }
        if (LitMaterial != null)
        {
            MeshObject.renderer.material = LitMaterial;
        }
        isLit = true;
        if (animation[AnimationPrefix + "Lit"])
        {
            animation.Play(AnimationPrefix + "Lit");
        }
        StartCoroutine(CoroutineHighlightAnimationComplete());
    }

    public void DragOverShrink(float scale) {
    	// Repeat calls with the same target do nothing, so a caller can invoke this every frame
    	// without restarting the 0.15 s tween. Particles stop while the piece is shrunk, and
    	// savedScale is left untouched so DragOutGrow can return to it.
    	if(dragOverScalingTo!=scale) {
    		if(dragOverTween!=null) {
    			dragOverTween.destroy();
    		}
    		dragOverScalingTo = scale;
    		dragOverTween = Go.to(transform, 0.15f, new GoTweenConfig().scale(dragOverScalingTo));
	        foreach (ParticleSystem P in ParticleSystemsToStopOnRemove)
	        {
	            P.Stop();
	        }
    	}
    }
    
    public void DragOutGrow() {
    	// The piece tweens back to savedScale and particles restart. The call is skipped when that
    	// target is already set. Because dragOverScalingTo starts at -1, a first call with no
    	// shrink before it still runs the tween.
    	if(savedScale!=dragOverScalingTo) {
    		if(dragOverTween!=null) {
    			dragOverTween.destroy();
    		}
    		dragOverScalingTo = savedScale;
    		dragOverTween = Go.to(transform, 0.15f, new GoTweenConfig().scale(dragOverScalingTo));
	        foreach (ParticleSystem P in ParticleSystemsToStopOnRemove)
	        {
	            P.Play();
	        }
    	}
    }
}

// Stand-in for GoKit's tweens (AbstractGoTween, GoTween, GoTweenChain), their states and ease types.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public enum GoTweenState { Paused, Running, Complete, Destroyed }

/// <summary>
/// GoKit's enum has many more ease types, such as back, bounce and elastic; only these seven exist
/// here.
/// </summary>
public enum GoEaseType { Linear, SineIn, SineOut, SineInOut, QuadIn, QuadOut, QuadInOut }

public abstract class AbstractGoTween
{
	public GoTweenState state = GoTweenState.Paused;
	protected Action<AbstractGoTween> onCompleteHandler;

	// Advances by dt; false once the tween is over (completed or destroyed).
	internal abstract bool tick(float dt);

	public abstract void complete();

	public virtual void destroy()
	{
		state = GoTweenState.Destroyed;
	}

	public IEnumerator waitForCompletion()
	{
		while (state == GoTweenState.Running)
			yield return null;
	}

	protected void finish()
	{
		if (state == GoTweenState.Complete || state == GoTweenState.Destroyed)
			return;
		state = GoTweenState.Complete;
		if (onCompleteHandler != null)
			onCompleteHandler(this);
	}
}

public class GoTween : AbstractGoTween
{
	public object target;
	public float duration;
	readonly GoTweenConfig config;
	float elapsed;
	bool started;

	public GoTween(object target, float duration, GoTweenConfig config)
	{
		this.target = target;
		this.duration = duration;
		this.config = config ?? new GoTweenConfig();
		onCompleteHandler = this.config.onCompleteHandler;
	}

	internal override bool tick(float dt)
	{
		if (state != GoTweenState.Running)
			return false;
		UnityEngine.Object unityTarget = target as UnityEngine.Object;
		if (target == null || (unityTarget is object && unityTarget == null))
		{
			destroy();
			return false;
		}
		elapsed += dt;
		apply(duration > 0f ? Mathf.Clamp01(elapsed / duration) : 1f);
		return state == GoTweenState.Running;
	}

	public override void complete()
	{
		if (state == GoTweenState.Complete || state == GoTweenState.Destroyed)
			return;
		apply(1f);
	}

	void apply(float t)
	{
		if (!started)
		{
			started = true;
			foreach (AbstractTweenProperty p in config.tweenProperties)
				p.prepare(target);
		}
		float eased = Ease(config.easeType, t);
		foreach (AbstractTweenProperty p in config.tweenProperties)
			p.apply(eased, t >= 1f);
		if (t >= 1f)
			finish();
	}

	static float Ease(GoEaseType type, float t)
	{
		switch (type)
		{
			case GoEaseType.SineIn: return 1f - Mathf.Cos(t * Mathf.PI / 2f);
			case GoEaseType.SineOut: return Mathf.Sin(t * Mathf.PI / 2f);
			case GoEaseType.SineInOut: return (1f - Mathf.Cos(t * Mathf.PI)) / 2f;
			case GoEaseType.QuadIn: return t * t;
			case GoEaseType.QuadOut: return t * (2f - t);
			case GoEaseType.QuadInOut: return t < 0.5f ? 2f * t * t : 1f - 2f * (1f - t) * (1f - t);
			default: return t;
		}
	}
}

// Plays the appended tweens one after another.
public class GoTweenChain : AbstractGoTween
{
	readonly List<AbstractGoTween> items = new List<AbstractGoTween>();
	int current;

	public GoTweenChain append(AbstractGoTween tween)
	{
		items.Add(tween);
		return this;
	}

	public void play()
	{
		Go.addTween(this);
	}

	internal override bool tick(float dt)
	{
		if (state != GoTweenState.Running)
			return false;
		for (; current < items.Count; current++, dt = 0f)
		{
			AbstractGoTween item = items[current];
			if (item.state == GoTweenState.Paused)
				item.state = GoTweenState.Running;
			if (item.tick(dt))
				return true;
		}
		finish();
		return false;
	}

	public override void complete()
	{
		if (state == GoTweenState.Complete || state == GoTweenState.Destroyed)
			return;
		for (; current < items.Count; current++)
			items[current].complete();
		finish();
	}

	public override void destroy()
	{
		foreach (AbstractGoTween item in items)
			item.destroy();
		base.destroy();
	}
}

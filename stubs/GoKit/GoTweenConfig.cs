// Stand-in for GoKit's GoTweenConfig: the properties a tween drives, its ease and its onComplete.
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// GoKit's version is a flags enum that can also shake Euler angles; here a shake moves either
/// position or scale, not both.
/// </summary>
public enum GoShakeType { Position, Scale }

public class GoTweenConfig
{
	public List<AbstractTweenProperty> tweenProperties = new List<AbstractTweenProperty>();
	public GoEaseType easeType = GoEaseType.Linear;
	public Action<AbstractGoTween> onCompleteHandler;

	public GoTweenConfig addTweenProperty(AbstractTweenProperty property)
	{
		tweenProperties.Add(property);
		return this;
	}

	public GoTweenConfig position(Vector3 endValue, bool isRelative = false)
	{
		return addTweenProperty(new PositionTweenProperty(endValue, isRelative));
	}

	public GoTweenConfig scale(float endValue, bool isRelative = false)
	{
		return scale(new Vector3(endValue, endValue, endValue), isRelative);
	}

	public GoTweenConfig scale(Vector3 endValue, bool isRelative = false)
	{
		return addTweenProperty(new ScaleTweenProperty(endValue, isRelative));
	}

	public GoTweenConfig shake(Vector3 shakeMagnitude, GoShakeType shakeType, int frameMod = 1, bool useLocalProperties = false)
	{
		return addTweenProperty(new ShakeTweenProperty(shakeMagnitude, shakeType, frameMod, useLocalProperties));
	}

	public GoTweenConfig setEaseType(GoEaseType easeType)
	{
		this.easeType = easeType;
		return this;
	}

	public GoTweenConfig onComplete(Action<AbstractGoTween> onComplete)
	{
		onCompleteHandler = onComplete;
		return this;
	}
}

// Stand-ins for GoKit's tween properties: each takes its start value when the tween starts and moves toward its end.
using System.Reflection;
using UnityEngine;

public abstract class AbstractTweenProperty
{
	protected Transform transform;

	/// <summary>
	/// Takes a Transform, or the transform of a Component or GameObject, whereas GoKit's position
	/// and scale properties accept only a Transform target.
	/// </summary>
	internal virtual void prepare(object target)
	{
		transform = target as Transform;
		if (transform == null && target is Component)
			transform = ((Component)target).transform;
		if (transform == null && target is GameObject)
			transform = ((GameObject)target).transform;
	}

	// t is the eased progress, last is true on the last step.
	internal abstract void apply(float t, bool last);

	protected Vector3 GetPosition(bool local)
	{
		return local ? transform.localPosition : transform.position;
	}

	protected void SetPosition(Vector3 p, bool local)
	{
		if (local)
			transform.localPosition = p;
		else
			transform.position = p;
	}
}

public class PositionTweenProperty : AbstractTweenProperty
{
	readonly Vector3 endValue;
	readonly bool isRelative, useLocalPosition;
	Vector3 start, end;

	public PositionTweenProperty(Vector3 endValue, bool isRelative = false, bool useLocalPosition = false)
	{
		this.endValue = endValue;
		this.isRelative = isRelative;
		this.useLocalPosition = useLocalPosition;
	}

	internal override void prepare(object target)
	{
		base.prepare(target);
		start = GetPosition(useLocalPosition);
		end = isRelative ? start + endValue : endValue;
	}

	internal override void apply(float t, bool last)
	{
		SetPosition(last ? end : start + (end - start) * t, useLocalPosition);
	}
}

public class ScaleTweenProperty : AbstractTweenProperty
{
	readonly Vector3 endValue;
	readonly bool isRelative;
	Vector3 start, end;

	public ScaleTweenProperty(Vector3 endValue, bool isRelative = false)
	{
		this.endValue = endValue;
		this.isRelative = isRelative;
	}

	internal override void prepare(object target)
	{
		base.prepare(target);
		start = transform.localScale;
		end = isRelative ? start + endValue : endValue;
	}

	internal override void apply(float t, bool last)
	{
		transform.localScale = last ? end : start + (end - start) * t;
	}
}

// Jolts the position (or scale) by a random part of the magnitude every frameMod steps, fading out, and ends at rest.
public class ShakeTweenProperty : AbstractTweenProperty
{
	static readonly System.Random random = new System.Random();
	readonly Vector3 magnitude;
	readonly GoShakeType shakeType;
	readonly int frameMod;
	readonly bool useLocal;
	Vector3 rest;
	int steps;

	public ShakeTweenProperty(Vector3 magnitude, GoShakeType shakeType, int frameMod = 1, bool useLocalProperties = false)
	{
		this.magnitude = magnitude;
		this.shakeType = shakeType;
		this.frameMod = frameMod < 1 ? 1 : frameMod;
		useLocal = useLocalProperties;
	}

	Vector3 value
	{
		get { return shakeType == GoShakeType.Scale ? transform.localScale : GetPosition(useLocal); }
		set
		{
			if (shakeType == GoShakeType.Scale)
				transform.localScale = value;
			else
				SetPosition(value, useLocal);
		}
	}

	internal override void prepare(object target)
	{
		base.prepare(target);
		rest = value;
	}

	internal override void apply(float t, bool last)
	{
		if (last)
		{
			value = rest;
			return;
		}
		if (steps++ % frameMod != 0)
			return;
		float fade = 1f - t;
		value = rest + new Vector3(Jolt() * magnitude.x, Jolt() * magnitude.y, Jolt() * magnitude.z) * fade;
	}

	static float Jolt()
	{
		return (float)(random.NextDouble() * 2.0 - 1.0);
	}
}

public class PositionPathTweenProperty : AbstractTweenProperty
{
	readonly GoSpline path;
	readonly bool isRelative, useLocalPosition;
	Vector3 offset;

	public PositionPathTweenProperty(GoSpline path, bool isRelative = false, bool useLocalPosition = false)
	{
		this.path = path;
		this.isRelative = isRelative;
		this.useLocalPosition = useLocalPosition;
	}

	internal override void prepare(object target)
	{
		base.prepare(target);
		offset = isRelative ? GetPosition(useLocalPosition) : Vector3.zero;
	}

	internal override void apply(float t, bool last)
	{
		if (path.nodes.Count == 0)
			return;
		SetPosition(offset + path.getPointOnPath(last ? 1f : t), useLocalPosition);
	}
}

// Drives a Color field or property of the target, found by name.
public class ColorTweenProperty : AbstractTweenProperty
{
	readonly string propertyName;
	readonly Color endValue;
	readonly bool isRelative;
	object target;
	PropertyInfo property;
	FieldInfo field;
	Color start, end;

	public ColorTweenProperty(string propertyName, Color endValue, bool isRelative = false)
	{
		this.propertyName = propertyName;
		this.endValue = endValue;
		this.isRelative = isRelative;
	}

	internal override void prepare(object target)
	{
		this.target = target;
		const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
		property = target.GetType().GetProperty(propertyName, flags);
		if (property == null)
			field = target.GetType().GetField(propertyName, flags);
		start = (Color)(property != null ? property.GetValue(target) : field.GetValue(target));
		end = isRelative ? new Color(start.r + endValue.r, start.g + endValue.g, start.b + endValue.b, start.a + endValue.a) : endValue;
	}

	internal override void apply(float t, bool last)
	{
		if (last)
			t = 1f;
		Color c = new Color(start.r + (end.r - start.r) * t, start.g + (end.g - start.g) * t, start.b + (end.b - start.b) * t, start.a + (end.a - start.a) * t);
		if (property != null)
			property.SetValue(target, c);
		else
			field.SetValue(target, c);
	}
}

// Stand-in for NGUI's TweenPosition: moves its transform's local position from `from` to `to` over `duration`.
using System.Collections.Generic;
using UnityEngine;

public class TweenPosition : MonoBehaviour
{
	public Vector3 from;
	public Vector3 to;
	public float duration = 1f;
	public AnimationCurve animationCurve = new AnimationCurve(new Keyframe(0f, 0f, 0f, 1f), new Keyframe(1f, 1f, 1f, 0f));
	public List<EventDelegate> onFinished = new List<EventDelegate>();
	float factor;

	public void ResetToBeginning()
	{
		factor = 0f;
		Sample();
	}

	public void PlayForward()
	{
		enabled = true;
	}

	void Update()
	{
		// Uses scaled time, while NGUI by default ignores the time scale.
		factor = duration > 0f ? Mathf.Min(1f, factor + Time.deltaTime / duration) : 1f;
		Sample();
		if (factor >= 1f)
		{
			enabled = false;
			EventDelegate.Execute(onFinished);
		}
	}

	void Sample()
	{
		float t = animationCurve != null ? animationCurve.Evaluate(factor) : factor;
		transform.localPosition = from + (to - from) * t;
	}
}

using UnityEngine;

/// <summary>
/// Plays the tutorial's instruction animation: each step is a legacy clip named after the step.
/// Stepping back plays the step's clip in reverse from its end.
/// </summary>
public class TurotialAnimationManager : MonoBehaviour
{
	public string currentStep = string.Empty;

	public void SetAnimationStep(string stepName, bool forward = true)
	{
		currentStep = stepName;
		// Steps without a clip are only recorded.
		if (animation == null || animation[stepName] == null)
		{
			return;
		}
		AnimationState step = animation[stepName];
		step.speed = forward ? 1f : -1f;
		step.time = forward ? 0f : step.length;
		animation.Play(stepName);
	}
}

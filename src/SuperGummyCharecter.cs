using UnityEngine;
using System.Collections;

/// <summary>
/// The piece of a super gummy dropped from the HUD. It behaves as a regular piece (the sheriff stays
/// on the board as one), but Special plays its AnimationPrefix + "Special" clip, whose animation
/// events call the super script on the same object (DoBombKills, DoCyborgBlast, DoMagnetShift,
/// DoNinjaKills), and raises OnSpecialAnimationCompleteEvent when the clip has run its length.
/// </summary>
public class SuperGummyCharecter : RegularGummyCharecter
{
	public override void Special()
	{
		GummyState = BaseGummyCharecter.GummyStateEnum.SPECIAL;
		AudioManager.PlaySound(specialSG);
		StartCoroutine(CoroutineSpecialAnimationComplete());
	}

	private IEnumerator CoroutineSpecialAnimationComplete()
	{
		string clipName = AnimationPrefix + "Special";
		// Without the clip the completion is reported on the next frame, and no event fires.
		if (animation != null && animation[clipName] != null)
		{
			animation.Play(clipName);
			yield return new WaitForSeconds(animation[clipName].length);
		}
		else
		{
			yield return null;
		}
		GummyState = BaseGummyCharecter.GummyStateEnum.IDLE;
		if (OnSpecialAnimationCompleteEvent != null)
		{
			OnSpecialAnimationCompleteEvent(this);
		}
	}
}

using UnityEngine;

/// <summary>
/// The coin that flips where a coin was earned (Resources "CoinFlipEffect"). It plays its flip clip
/// and lasts as long as that clip.
/// </summary>
public class CoinEffect : BaseSpecialsEffect
{
	public override void Play()
	{
		base.Play();
		if (animation != null && animation.clip != null)
		{
			duration = animation.clip.length;
			animation.Play();
		}
	}
}

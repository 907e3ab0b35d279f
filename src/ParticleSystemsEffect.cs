using UnityEngine;

/// <summary>
/// An effect made of the particle systems on its object and its children, started and stopped
/// together.
/// </summary>
public class ParticleSystemsEffect : BaseSpecialsEffect
{
	public override void Play()
	{
		base.Play();
		foreach (ParticleSystem particleSystem in GetComponentsInChildren<ParticleSystem>(true))
		{
			particleSystem.Play();
		}
	}

	public override void Stop(bool withChildren = true)
	{
		base.Stop(withChildren);
		foreach (ParticleSystem particleSystem in GetComponentsInChildren<ParticleSystem>(true))
		{
			particleSystem.Stop();
		}
	}
}

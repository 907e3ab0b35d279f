using UnityEngine;

/// <summary>
/// An effect made of the particle systems on its object and its children, started and stopped
/// together.
/// </summary>
public class ParticleSystemsEffect : BaseSpecialsEffect
{
	/// <summary>
	/// The effect lasts as long as its longest system's duration; without systems, its own.
	/// </summary>
	public override void Play()
	{
		base.Play();
		ParticleSystem[] particleSystems = GetComponentsInChildren<ParticleSystem>(true);
		if (particleSystems.Length > 0)
		{
			duration = 0;
		}
		foreach (ParticleSystem particleSystem in particleSystems)
		{
			duration = Mathf.Max(duration, particleSystem.duration);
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

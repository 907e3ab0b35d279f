using UnityEngine;

/// <summary>
/// Wraps a particle system with the size it was made with, so Scale can set an absolute scale
/// without compounding: made at size 0.5, Scale(2) gives 1 however often it is called.
/// </summary>
[System.Serializable]
public class ParticleSystemRef
{
	public ParticleSystem particleSystem;
	public float startSize;

	public ParticleSystemRef(ParticleSystem particleSystem)
	{
		this.particleSystem = particleSystem;
		startSize = particleSystem.startSize;
	}

	public void Scale(float scale)
	{
		particleSystem.startSize = startSize * scale;
	}
}

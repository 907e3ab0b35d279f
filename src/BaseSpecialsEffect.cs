using UnityEngine;

/// <summary>
/// A one-shot board effect (splat, special, clear, coin). It plays for duration seconds and is then
/// Done; an effect that never played is Done too. PlayAndDestory removes the object once it is Done.
/// </summary>
public class BaseSpecialsEffect : MonoBehaviour
{
	public float duration = 1.0f;

	protected bool playing = false;
	protected float playTime = 0;
	protected bool destroyWhenDone = false;

	protected void Update()
	{
		if (playing)
		{
			playTime += Time.deltaTime;
			if (playTime >= duration)
			{
				Stop();
			}
		}
		if (destroyWhenDone && Done())
		{
			Destroy(gameObject);
		}
	}

	public virtual void Play()
	{
		playTime = 0;
		playing = true;
	}

	/// <summary>
	/// withChildren is kept from Unity's particle call; an effect always stops as a whole.
	/// </summary>
	public virtual void Stop(bool withChildren = true)
	{
		playing = false;
	}

	public bool Done()
	{
		return !playing;
	}

	public void PlayAndDestory()
	{
		destroyWhenDone = true;
		Play();
	}

	/// <summary>
	/// A copy of this effect at a world position, under parent (none by default).
	/// </summary>
	public BaseSpecialsEffect Instantiate(Transform parent = null, Vector3 position = default(Vector3), Quaternion rotation = default(Quaternion))
	{
		BaseSpecialsEffect effect = (BaseSpecialsEffect)Object.Instantiate(this, position, rotation);
		effect.transform.parent = parent;
		return effect;
	}
}

using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// The scientist's hint before play: shows the text, plays one of the scientist animations and
/// runs onComplete when it ends.
/// </summary>
public class UILevelInstructions : MonoBehaviour
{
	public static UILevelInstructions instance;

	public UILabel textLabel;

	/// <summary>
	/// Clip names of the scientist animations 1, 2 and 3.
	/// </summary>
	public string[] animationNames = { "ScientistA", "ScientistB", "ScientistC" };

	/// <summary>
	/// Seconds the hint stays up when its clip is missing.
	/// </summary>
	public float displayTime = 2f;

	public List<EventDelegate> onComplete = new List<EventDelegate>();

	void Awake()
	{
		instance = this;
		gameObject.SetActive(false);
	}

	/// <summary>
	/// anim is 1, 2 or 3.
	/// </summary>
	public void Play(string text, int anim)
	{
		gameObject.SetActive(true);
		textLabel.text = text;
		StartCoroutine(PlayCO(animationNames[anim - 1]));
	}

	IEnumerator PlayCO(string clipName)
	{
		float length = displayTime;
		if (animation != null && animation[clipName] != null)
		{
			animation.Play(clipName);
			length = animation[clipName].length;
		}
		yield return new WaitForSeconds(length);

		gameObject.SetActive(false);
		EventDelegate.Execute(onComplete);
	}
}

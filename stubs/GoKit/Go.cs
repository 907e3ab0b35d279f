// Stand-in for GoKit's Go: runs the added tweens on the engine's frame loop through a hidden driver object.
using System.Collections.Generic;
using UnityEngine;

public static class Go
{
	static readonly List<AbstractGoTween> tweens = new List<AbstractGoTween>();
	static GoDriver driver;

	public static GoTween to(object target, float duration, GoTweenConfig config)
	{
		GoTween tween = new GoTween(target, duration, config);
		addTween(tween);
		return tween;
	}

	public static void addTween(AbstractGoTween tween)
	{
		if (driver == null)
		{
			// A new driver means the old one went with the scene objects (or never was): old tweens go too.
			tweens.Clear();
			GameObject go = new GameObject("GoKit");
			Object.DontDestroyOnLoad(go);
			driver = go.AddComponent<GoDriver>();
		}
		if (tweens.Contains(tween))
			return;
		tween.state = GoTweenState.Running;
		tweens.Add(tween);
	}

	internal static void Tick(float dt)
	{
		foreach (AbstractGoTween tween in tweens.ToArray())
		{
			bool running = false;
			try
			{
				running = tween.tick(dt);
			}
			catch (System.Exception e)
			{
				Debug.LogError("GoKit tween: " + e);
			}
			if (!running)
				tweens.Remove(tween);
		}
	}
}

public class GoDriver : MonoBehaviour
{
	void Update()
	{
		Go.Tick(Time.deltaTime);
	}
}

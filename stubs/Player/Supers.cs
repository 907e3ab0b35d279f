// The start: the six super gummy prefabs, each with its special clip carrying the animation events its script is reached by.
using System.Collections.Generic;
using UnityEngine;
using Type = BaseGummyCharecter.GummyTypeEnum;

public static class Supers
{
	public const string Bomb = "gummy.super.bomb";
	public const string Cyborg = "gummy.super.cyborg";
	public const string Magnet = "gummy.super.magnet.right";
	public const string Ninja = "gummy.super.ninja";
	public const string Rainbow = "gummy.super.rainbow";
	public const string Sheriff = "gummy.super.sheriff.gumdrop";

	public static void Build(Dictionary<string, GameObject> prefabs)
	{
		prefabs.Clear();

		BombGummySuper bomb = Super<BombGummySuper>("BombSuper", Type.NONE, "DoBombKills");
		bomb.bomb9ClearEffect = Boards.Effect<ParticleSystemsEffect>(Kit.Go("Bomb9ClearEffect", bomb.gameObject), 0.4f);
		bomb.bomb9ClearSmallEffect = Boards.Effect<ParticleSystemsEffect>(Kit.Go("Bomb9ClearSmallEffect", bomb.gameObject), 0.4f);
		bomb.bomb25ClearEffect = Boards.Effect<ParticleSystemsEffect>(Kit.Go("Bomb25ClearEffect", bomb.gameObject), 0.4f);
		bomb.bombClonePoof = Boards.Effect<ParticleSystemsEffect>(Kit.Go("BombClonePoof", bomb.gameObject), 0.2f);
		GameObject shrapnel = Kit.Prefab("Shrapnel");
		bomb.shrapnelObject = shrapnel.AddComponent<ShrapnelObject>();
		prefabs[Bomb] = bomb.gameObject;

		CyborgGummySuper cyborg = Super<CyborgGummySuper>("CyborgSuper", Type.NONE, "PlayNormalBlastSound", "DoCyborgBlast");
		cyborg.cyborgAntenaAnimationName = "Cyborg_Antena";
		Kit.Clips(cyborg.gameObject, 0.6f, cyborg.cyborgAntenaAnimationName);
		cyborg.antenaAnimationName = "Antena";
		cyborg.antenaAnimationObject = Kit.DefaultClip(Kit.Go("Antena", cyborg.gameObject), "Antena", 0.6f);
		cyborg.topCannonAnimation = Kit.DefaultClip(Kit.Go("TopCannon", cyborg.gameObject), "TopCannon", 0.3f);
		cyborg.bottomCannonAnimation = Kit.DefaultClip(Kit.Go("BottomCannon", cyborg.gameObject), "BottomCannon", 0.3f);
		GameObject cyberBomb = Kit.Prefab("CyborgBomb");
		cyborg.cyberBombPrefab = cyberBomb.AddComponent<CyborgBombObject>();
		cyborg.cyberBombPrefab.explosionParticleSystem = Boards.Effect<ParticleSystemsEffect>(Kit.Go("Explosion", cyberBomb), 0.3f);
		prefabs[Cyborg] = cyborg.gameObject;

		MagnetGummySuper magnet = Super<MagnetGummySuper>("MagnetSuper", Type.NONE, "PlayNormalMagnetSound", "DoMagnetShift");
		magnet.RootObject = Kit.Go("Root", magnet.gameObject);
		magnet.Vortex = Kit.Go("Vortex", magnet.RootObject);
		magnet.SpinningMagnet = Kit.Go("SpinningMagnet", magnet.RootObject);
		magnet.magnetClonePoof = Boards.Effect<ParticleSystemsEffect>(Kit.Go("MagnetClonePoof", magnet.gameObject), 0.2f);
		prefabs[Magnet] = magnet.gameObject;

		NinjaGummySuper ninja = Super<NinjaGummySuper>("NinjaSuper", Type.NONE, "DoNinjaKills");
		ninja.horizontalStarsAnimation = Kit.DefaultClip(Kit.Go("HorizontalStars", ninja.gameObject), "HorizontalStars", 0.3f);
		prefabs[Ninja] = ninja.gameObject;

		RainbowGummySuper rainbow = Super<RainbowGummySuper>("RainbowSuper", Type.NONE);
		Kit.Clips(rainbow.gameObject, rainbow.outAnimationLength, rainbow.outAnimationName);
		GameObject beam = Kit.Prefab("RainbowBeam");
		beam.AddComponent<LineRenderer>();
		rainbow.rainbowEfectObject = beam.AddComponent<RainbowObject>();
		rainbow.allmighty_effect = Boards.Effect<ParticleSystemsEffect>(Kit.Go("AllmightyEffect", rainbow.gameObject), 0.4f);
		prefabs[Rainbow] = rainbow.gameObject;

		SheriffGummySuper sheriff = Super<SheriffGummySuper>("SheriffSuper", Type.GUMDROP);
		sheriff.placementEffect = Boards.Effect<ParticleSystemsEffect>(Kit.Go("PlacementEffect", sheriff.gameObject), 0.2f);
		prefabs[Sheriff] = sheriff.gameObject;
	}

	/// <summary>
	/// A super gummy prefab: its script, the SuperGummyCharecter piece with a gummy's clips, and a
	/// special clip whose events (spread over its first half) call the script.
	/// </summary>
	static T Super<T>(string name, Type type, params string[] events) where T : BaseGummySuper
	{
		GameObject go = Kit.Prefab(name);
		SuperGummyCharecter g = go.AddComponent<SuperGummyCharecter>();
		g.GummyType = type;
		g.GummyID = name;
		g.AnimationPrefix = name + "_";
		Boards.GummyClips(go, g.AnimationPrefix);
		AnimationClip special = Kit.Clip(g.AnimationPrefix + "Special", 0.6f);
		for (int i = 0; i < events.Length; i++)
		{
			AnimationEvent e = new AnimationEvent();
			e.functionName = events[i];
			e.time = 0.1f + 0.2f * i;
			special.AddEvent(e);
		}
		go.GetComponent<Animation>().AddClip(special, special.name);
		return go.AddComponent<T>();
	}
}

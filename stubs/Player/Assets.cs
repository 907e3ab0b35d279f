// The start: the game's data assets in their plainest form - the level list, the super gummy lists, swag, coin packs - and the UI prefabs they name.
using System.Collections.Generic;
using UnityEngine;

public static class Assets
{
	public static GummyLabLevelList Levels;
	public static SuperGummyList SuperGummies;
	public static SuperGummyList MultiPacks;
	public static SwagObjectList SwagList;
	public static CoinPackList CoinPacks;
	public static UIShopScreenItem ShopItemPrefab;

	public const string CoinPackA = "com.examplegames.coin.pack.a";
	public const string CoinPackB = "com.examplegames.coin.pack.b";

	/// <summary>
	/// Builds the data assets; the super gummy prefabs come from Boards, so it runs after them.
	/// </summary>
	public static void Build()
	{
		Levels = Kit.Asset<GummyLabLevelList>("LevelList");
		GummyLabLevelInfo one = Level(1, "Lab Training", 10, 0, 0, 100, 300, 600);
		one.LevelDescription = "Swap two gummies to line up three of a kind.";
		one.ScientistSaying = "Drag the gumdrop up to make three in a row!";
		one.levelAchivmentKeys = new string[] { "chainreactions;2", "nosupergummyused" };
		GummyLabLevelInfo two = Level(2, "First Steps", 15, 0, 0, 500, 1000, 1500);
		two.LevelDescription = "Make matches of three or more.";
		two.levelAchivmentKeys = new string[] { "chainreactions;3", "completeinlessmoves;12", "nosupergummyused", "supercombos;1" };
		GummyLabLevelInfo three = Level(3, "Against the Clock", 0, 60, 0, 800, 1600, 2400);
		three.LevelDescription = "Score as much as you can in a minute.";
		three.ScientistSaying = "Score %s in %t seconds!";
		three.MovieUnityLevelName = Scenes.Movie;
		three.levelAchivmentKeys = new string[] { "completeinlesstime;30", "nosupergummyused" };
		GummyLabLevelInfo four = Level(4, "Virus Outbreak", 25, 0, 2, 300, 900, 1500);
		four.LevelDescription = "Bring the viruses down to the bottom row.";
		four.ScientistSaying = "Clear %i viruses in %m moves!";
		four.levelAchivmentKeys = new string[] { "removeditems;2", "nosupergummyused" };
		GummyLabLevelInfo five = Level(5, "Gummy Pipes", 20, 0, 0, 600, 1200, 1800);
		five.LevelDescription = "New gummies come down the pipes.";
		GummyLabLevelInfo six = Level(6, "Viruses in the Pipes", 25, 0, 2, 300, 900, 1500);
		six.LevelDescription = "Bring the viruses down the pipes to the bottom row.";
		six.ScientistSaying = "Clear %i viruses in %m moves!";
		six.levelAchivmentKeys = new string[] { "removeditems;2", "nosupergummyused" };
		Levels.Levels.AddRange(new GummyLabLevelInfo[] { one, two, three, four, five, six });
		Levels.HighestLevel = 6;

		SuperGummies = Kit.Asset<SuperGummyList>("SuperGummyList");
		SuperGummies.SuperGummyAssets.Add(MenuItem(Supers.Bomb, "Fat Boy", "Blows up the gummies around it.", 99));
		SuperGummies.SuperGummyAssets.Add(MenuItem(Supers.Cyborg, "Ion", "Clears the row it lands on.", 99));
		SuperGummies.SuperGummyAssets.Add(MenuItem(Supers.Magnet, "Cobalt", "Pulls the gummies of a row aside.", 99));
		SuperGummies.SuperGummyAssets.Add(MenuItem(Supers.Ninja, "Ninjaro", "Slices through the column it lands on.", 99));
		SuperGummies.SuperGummyAssets.Add(MenuItem(Supers.Rainbow, "Prism", "Clears every gummy of the colour it lands on.", 99));
		SuperGummies.SuperGummyAssets.Add(MenuItem(Supers.Sheriff, "Sheriff Larry", "Takes the place of any gummy.", 99));

		MultiPacks = Kit.Asset<SuperGummyList>("MultiPackList");
		MultiPacks.SuperGummyAssets.Add(MenuItem("gummy.pack.supers", "Super Pack", "One of each super gummy.", 299));
		MultiPacks.SuperGummyAssets.Add(MenuItem("gummy.pack.sheriffs", "Sheriff Pack", "One of each sheriff.", 199));

		SwagList = Kit.Asset<SwagObjectList>("SwagList");
		SwagList.SwagAssets.Add(Swag.Object("Swag.Hat.TopHat", "Hat", SwagObject.UIGroupEnum.HatsAndWigs, Swag.HatDummy, "Top Hat", 50));
		SwagList.SwagAssets.Add(Swag.Object("Swag.Glasses.Shades", "Glasses", SwagObject.UIGroupEnum.Glasses, Swag.GlassesDummy, "Shades", 80));
		SwagList.Init();

		CoinPacks = Kit.Asset<CoinPackList>("CoinPackList");
		CoinPacks.CoinPacks.Add(CoinPack(CoinPackA, "100 Coins.", 100));
		CoinPacks.CoinPacks.Add(CoinPack(CoinPackB, "500 Coins.", 500));

		ShopItemPrefab = ShopItem();
	}

	static GummyLabLevelInfo Level(int n, string title, int moves, int time, int items, int min, int two, int three)
	{
		GummyLabLevelInfo info = Kit.Asset<GummyLabLevelInfo>("Level" + n);
		info.LevelNumber = n;
		info.ZoneNumber = 1;
		info.LevelTitle = title;
		info.TargetMovesLimit = moves;
		info.TargetTimeLimit = time;
		info.TargetItems = items;
		info.TargetMinScore = min;
		info.Target2StarScore = two;
		info.Target3StarScore = three;
		info.BaseUnityLevelName = Scenes.LevelBase;
		return info;
	}

	/// <summary>
	/// A super gummy menu item prefab: silhouette, icon, packaged icon, count, and the super's
	/// prefab when there is one (packs have none).
	/// </summary>
	static UISuperGummyMenuItem MenuItem(string id, string name, string description, int cost)
	{
		GameObject go = Kit.Prefab(id);
		UISuperGummyMenuItem item = go.AddComponent<UISuperGummyMenuItem>();
		item.SuperGummyItemID = id;
		item.GummyName = name;
		item.GummyDescription = description;
		item.coinCost = cost;
		item.SilhouetteGO = Kit.Go("Silhouette", go);
		item.IconGO = Kit.Go("Icon", go);
		item.PackagedIconGO = Kit.Go("PackagedIcon", go);
		item.CountLabel = Kit.Label(go, "Count", "0");
		GameObject super;
		if (Boards.SuperPrefabs.TryGetValue(id, out super))
		{
			item.SuperGummyPrefab = super;
		}
		return item;
	}

	static CoinPack CoinPack(string id, string name, int coins)
	{
		CoinPack pack = Kit.Asset<CoinPack>(id);
		pack.id = id;
		pack.packName = name;
		pack.description = "A Pack of " + coins + " Coins";
		pack.coins = coins;
		return pack;
	}

	/// <summary>
	/// The shop's item prefab, every field set.
	/// </summary>
	static UIShopScreenItem ShopItem()
	{
		GameObject go = Kit.Prefab("ShopItem");
		UIShopScreenItem item = go.AddComponent<UIShopScreenItem>();
		item.Title_Label = Kit.Label(go, "Title_Label");
		item.Description_Label = Kit.Label(go, "Description_Label");
		item.Cost_Label = Kit.Label(go, "Cost_Label");
		item.Package_Dummy = Kit.Go("Package_Dummy", go).transform;
		item.Unpackaged_Dummy = Kit.Go("Unpackaged_Dummy", go).transform;
		item.SuperGummy_Packaged_Dummy = Kit.Go("SuperGummy_Packaged_Dummy", go).transform;
		item.SuperGummy_Unpackaged_Dummy = Kit.Go("SuperGummy_Unpackaged_Dummy", go).transform;
		item.Sold_Icon = Kit.Go("Sold_Icon", go);
		item.Purchase_Button = Kit.Button(go, "Purchase_Button");
		item.Buy_More_Button = Kit.Button(go, "Buy_More_Button");
		item.noAdsGO = Kit.Go("NoAds", go);
		return item;
	}
}

public static class Swag
{
	public const string HatDummy = "Hat_Dummy";
	public const string GlassesDummy = "Glasses_Dummy";

	/// <summary>
	/// A swag object with one SwagInfo prefab worn by all six gummy kinds on the given dummy.
	/// </summary>
	public static SwagObject Object(string id, string type, SwagObject.UIGroupEnum group, string dummy, string name, int cost)
	{
		SwagObject swag = Kit.Asset<SwagObject>(id);
		swag.SwagID = id;
		swag.SwagType = type;
		swag.UIGroup = group;
		swag.ItemName = name;
		swag.ItemDescription = name + " for your gummies.";
		swag.ObjectCoinCost = cost;
		swag.IconObejct = Icon("Icon_" + id, id);
		swag.PackagedIconObject = Icon("Packaged_" + id, id);
		GameObject wear = Kit.Prefab(id);
		SwagInfo info = wear.AddComponent<SwagInfo>();
		info.DummyName = dummy;
		swag.mGumdropSwag = new List<SwagInfo> { info };
		swag.mConeSwag = new List<SwagInfo> { info };
		swag.mCubeSwag = new List<SwagInfo> { info };
		swag.mDoughnutSwag = new List<SwagInfo> { info };
		swag.mSpringSwag = new List<SwagInfo> { info };
		swag.mStarSwag = new List<SwagInfo> { info };
		return swag;
	}

	public static UISwagIcon Icon(string name, string id)
	{
		UISwagIcon icon = Kit.Prefab(name).AddComponent<UISwagIcon>();
		icon.SwagID = id;
		return icon;
	}
}

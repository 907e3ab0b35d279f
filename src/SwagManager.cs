using UnityEngine;
using System.Collections.Generic;
using Newtonsoft.Json;

/// <summary>
/// The swag the player owns, by SwagID, and dressing gummies in it; saved on every change.
/// </summary>
public class SwagManager : MonoBehaviour
{
	public static SwagManager Instance;

	public SwagObjectList swagObjectList;

	private const string SwagKey = "Swag";

	private List<string> ownedSwag = new List<string>();

	void Awake()
	{
		Instance = this;
		LoadFromDisk();
	}

	public bool IsOwned(string swagID)
	{
		return ownedSwag.Contains(swagID);
	}

	public void PurchaseSwag(string swagID)
	{
		if (!IsOwned(swagID))
		{
			ownedSwag.Add(swagID);
		}
		SaveSwagDBToDisk();
	}

	public SwagObject GetSwagObject(string swagID)
	{
		return swagObjectList.SwagAssets.Find(o => o.SwagID == swagID);
	}

	/// <summary>
	/// Puts each owned swag's pieces for the gummy's kind on it; a later swag of the same type
	/// replaces an earlier one.
	/// </summary>
	public void DressGummy(BaseGummyCharecter gummy)
	{
		foreach (SwagObject swag in swagObjectList.SwagAssets)
		{
			if (IsOwned(swag.SwagID))
			{
				gummy.AddSwag(SwagForType(swag, gummy.GummyType));
			}
		}
	}

	public List<SwagInfo> SwagForType(SwagObject swag, BaseGummyCharecter.GummyTypeEnum type)
	{
		switch (type)
		{
			case BaseGummyCharecter.GummyTypeEnum.DOUGHNUT: return swag.mDoughnutSwag;
			case BaseGummyCharecter.GummyTypeEnum.GUMDROP: return swag.mGumdropSwag;
			case BaseGummyCharecter.GummyTypeEnum.CONE: return swag.mConeSwag;
			case BaseGummyCharecter.GummyTypeEnum.SPRING: return swag.mSpringSwag;
			case BaseGummyCharecter.GummyTypeEnum.CUBE: return swag.mCubeSwag;
			case BaseGummyCharecter.GummyTypeEnum.STAR: return swag.mStarSwag;
		}
		return null;
	}

	public void ResetWagDB()
	{
		ownedSwag.Clear();
		SaveSwagDBToDisk();
	}

	public void SaveSwagDBToDisk()
	{
		EncryptedPlayerPrefs.SetString(SwagKey, JsonConvert.SerializeObject(ownedSwag));
		EncryptedPlayerPrefs.Save();
	}

	public void LoadFromDisk()
	{
		ownedSwag = JsonConvert.DeserializeObject<List<string>>(EncryptedPlayerPrefs.GetString(SwagKey, "[]"));
	}
}

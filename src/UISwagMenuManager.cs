using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The dress-up screen: one icon per swag object, unwrapped when owned and packaged when not.
/// Picking packaged swag raises onSelectedPackagedItem with its id in selectedPackagedSwagID.
/// </summary>
public class UISwagMenuManager : MonoBehaviour
{
	public SwagManager swagManager;
	public SwagObjectList swagList;
	public UIGrid iconGrid;

	public string selectedPackagedSwagID = string.Empty;
	public List<EventDelegate> onSelectedPackagedItem = new List<EventDelegate>();

	List<UISwagIcon> icons = new List<UISwagIcon>();

	void Awake()
	{
		swagManager = SwagManager.Instance;
	}

	void Start()
	{
		ShowIcons();
	}

	/// <summary>
	/// Shows each icon as owned or packaged as it is now; the menu's in animation calls it each
	/// time the menu comes in.
	/// </summary>
	public void ShowIcons()
	{
		foreach (UISwagIcon old in icons)
		{
			old.gameObject.SetActive(false);
			Destroy(old.gameObject);
		}
		icons.Clear();
		foreach (SwagObject swag in swagList.SwagAssets)
		{
			UISwagIcon prefab = swagManager.IsOwned(swag.SwagID) ? swag.IconObejct : swag.PackagedIconObject;
			UISwagIcon icon = Instantiate(prefab);
			icon.transform.parent = iconGrid.transform;
			icon.SwagID = swag.SwagID;
			EventDelegate.Add(icon.onClick, OnSwagIconClicked);
			icons.Add(icon);
		}
		iconGrid.Reposition();
	}

	void OnSwagIconClicked()
	{
		string swagID = UISwagIcon.current.SwagID;
		if (!swagManager.IsOwned(swagID))
		{
			selectedPackagedSwagID = swagID;
			EventDelegate.Execute(onSelectedPackagedItem);
		}
	}
}

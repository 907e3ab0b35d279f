using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The dress-up screen: one icon per swag object, unwrapped when owned and packaged when not.
/// Picking owned swag puts it on the preview gummies; picking packaged swag raises
/// onSelectedPackagedItem with its id in selectedPackagedSwagID.
/// </summary>
public class UISwagMenuManager : MonoBehaviour
{
	public SwagManager swagManager;
	public SwagObjectList swagList;
	public UIGrid iconGrid;
	public List<BaseGummyCharecter> previewGummies = new List<BaseGummyCharecter>();

	public string selectedPackagedSwagID = string.Empty;
	public List<EventDelegate> onSelectedPackagedItem = new List<EventDelegate>();

	void Awake()
	{
		swagManager = SwagManager.Instance;
	}

	void Start()
	{
		foreach (SwagObject swag in swagList.SwagAssets)
		{
			UISwagIcon prefab = swagManager.IsOwned(swag.SwagID) ? swag.IconObejct : swag.PackagedIconObject;
			UISwagIcon icon = (UISwagIcon)Instantiate(prefab);
			icon.transform.parent = iconGrid.transform;
			icon.SwagID = swag.SwagID;
			EventDelegate.Add(icon.onClick, OnSwagIconClicked);
		}
		iconGrid.Reposition();
	}

	void OnSwagIconClicked()
	{
		string swagID = UISwagIcon.current.SwagID;
		if (swagManager.IsOwned(swagID))
		{
			SwagObject swag = swagManager.GetSwagObject(swagID);
			foreach (BaseGummyCharecter gummy in previewGummies)
			{
				gummy.AddSwag(swagManager.SwagForType(swag, gummy.GummyType));
			}
		}
		else
		{
			selectedPackagedSwagID = swagID;
			EventDelegate.Execute(onSelectedPackagedItem);
		}
	}
}

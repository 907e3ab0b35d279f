using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Represents a basic swag object.
/// </summary>
public class SwagObject : ScriptableObject
{	
	/// <summary>
	/// Groups of Swag.
	/// </summary>
	public enum UIGroupEnum
	{
		Other,
		HatsAndWigs,
		Glasses,
		FacialHair
	}

	[Header("Swag Item stuff")]

	public string SwagID;
 
	public UIGroupEnum UIGroup;
	
	public string SwagType;

	public UISwagIcon IconObejct;
	
	public UISwagIcon PackagedIconObject;

	public bool IsNoneType;

	[Header("Multi Swag Prefabs")]

	public List<SwagInfo> mGumdropSwag;	
	public List<SwagInfo> mConeSwag;	
	public List<SwagInfo> mCubeSwag;	
	public List<SwagInfo> mDoughnutSwag;	
	public List<SwagInfo> mSpringSwag;	
	public List<SwagInfo> mStarSwag;	

	[Header("In App Purchase stuff")]

	public int ObjectCoinCost;

	public string ItemName = "Swag Item";

	[Multiline]
	public string ItemDescription = "A swag item for your gummies.";
	
	public bool IsPurchasable = true;


	/// <summary>
	/// Copies SwagType and SwagID into both icons and every per-character SwagInfo, so run it again
	/// after editing either. A null list throws in its loop, after the earlier lists were already
	/// updated.
	/// </summary>
	[ContextMenu("Init")]
	public void Init()
	{
		if(IconObejct != null)
		{
			IconObejct.SwagID = this.SwagID;
		}

		if (PackagedIconObject != null) {
			PackagedIconObject.SwagID = this.SwagID;
		}

		foreach(var s in mGumdropSwag)
		{
			s.SwagType = this.SwagType;
			s.SwagID = this.SwagID;
		}

		foreach(var s in mConeSwag)
		{
			s.SwagType = this.SwagType;
			s.SwagID = this.SwagID;
		}
		
		foreach(var s in mCubeSwag)
		{
			s.SwagType = this.SwagType;
			s.SwagID = this.SwagID;
		}

		foreach(var s in mDoughnutSwag)
		{
			s.SwagType = this.SwagType;
			s.SwagID = this.SwagID;
		}
		
		foreach(var s in mSpringSwag)
		{
			s.SwagType = this.SwagType;
			s.SwagID = this.SwagID;
		}
		
		foreach(var s in mStarSwag)
		{
			s.SwagType = this.SwagType;
			s.SwagID = this.SwagID;
		}

	}

#region Methods

	public override bool Equals(object o)
	{
		return base.Equals(o);
	}

	/// <summary>
	/// Determines whether the specified <see cref="SwagObject"/> is equal to this instance.
	/// </summary>
	/// <param name='s'>
	/// The swag object to compare with.
	/// </param>
	public bool Equals(SwagObject s)
	{
		// Equality here is by SwagID only, so separate assets sharing an id compare equal. Calls
		// typed as object go to the base Equals instead.
		if(s == null) return false;
		return s.SwagID == this.SwagID;
	}

	/// <summary>
	/// Gets the hash code.
	/// </summary>
	/// <returns>
	/// The hash code.
	/// </returns>
	public override int GetHashCode ()
	{
		// Matches the id-based Equals. A null SwagID throws here.
		return SwagID.GetHashCode();
	}

	/// <summary>
	/// Determines whether this instance is no swag object.
	/// </summary>
	/// <returns>
	/// <c>true</c> if this instance is no swag object; otherwise, <c>false</c>.
	/// </returns>
	public bool IsNoneObject()
	{
		// Case-insensitive suffix check, so "HatNone" counts. It does not read IsNoneType.
		return this.SwagID.ToLower().EndsWith("none");
	}

	private void InitList(ref List<SwagInfo> l, SwagInfo o)
	{
		// A null list becomes a new list holding o, even when o is null. The ref lets the caller's
		// field receive it.
		if(l == null)
		{
			l = new List<SwagInfo>();
			l.Add(o);
			return;
		}
		
		if(o == null) return;
		
		if(!l.Contains(o)) l.Add(o);		
	}


#endregion

	/// <summary>
	/// Returns a <see cref="System.String"/> that represents the current <see cref="SwagObject"/>.
	/// </summary>
	/// <returns>
	/// A <see cref="System.String"/> that represents the current <see cref="SwagObject"/>.
	/// </returns>
	public override string ToString ()
	{
		return string.Format ("[SwagObject: SwagID={0}, UIGroup={1}, SwagType={2}, ItemName={3}, ItemDescription={4}, ObjectCoinCost={5}, IsPurchasable={6}]", SwagID, UIGroup, SwagType, ItemName, ItemDescription, ObjectCoinCost, IsPurchasable);
	}
	
}

/*
 * Holds the catalogue of customization options for one weapon, grouped by customization type.
 * WeaponCustomizationInfo owns WeaponCustomizationList groups, one per CustomizationType, and each
 * group holds SingleCustomizationInfo entries with a boxed enum value, coin and diamond costs and
 * a name array. AddCustomization creates a group the first time a type is used. The lookups scan
 * the groups in order and return null when nothing matches.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The customization value is stored as object, so an enum value is boxed; customizationTypeEnum
/// records which enum it came from.
/// </summary>
public class SingleCustomizationInfo
{
	public Type customizationTypeEnum;
    public object customization; 
    public int costCoins;
    public int costDiamonds;
    public string[] name;
	
	public SingleCustomizationInfo(Type customizationTypeEnum, object customization, int costCoins, int costDiamonds, string[] name)
    {
		this.customizationTypeEnum = customizationTypeEnum;
        this.customization = customization;
        this.costCoins = costCoins;
        this.costDiamonds = costDiamonds;
		this.name = name;
    }
}

public class WeaponCustomizationList
{
	public CustomizationType customizationType;
	public Type customizationTypeEnum;
	
	public List<SingleCustomizationInfo> customizations;
	
	public WeaponCustomizationList(CustomizationType customizationType, Type enumType)
	{
		this.customizationType = customizationType;
		this.customizationTypeEnum = enumType;
		
		customizations = new List<SingleCustomizationInfo>();
	}
}

public class WeaponCustomizationInfo
{
	private List<WeaponCustomizationList> customizations;
	
	public WeaponCustomizationInfo(WeaponID weaponID)
	{
		this.weaponID = weaponID;
		customizations = new List<WeaponCustomizationList>();
	}
	
	public WeaponID weaponID{get; private set;}
	
	/// <summary>
	/// Linear search for an existing group of this type. If there is none, a new one is appended
	/// using this call's enumType, so the group keeps the first enumType while each entry stores
	/// its own. Duplicates are not checked: adding the same value twice stores two entries.
	/// </summary>
	public void AddCustomization(CustomizationType customizationType, Type enumType, object customization, int costCoins, int costDiamonds, string[] name)
    {		
		WeaponCustomizationList targetWeaponCustomizationList = null;
		bool found = false;
		foreach(WeaponCustomizationList weaponCustomizationList in customizations)
		{
			if(weaponCustomizationList.customizationType == customizationType)
			{
				targetWeaponCustomizationList = weaponCustomizationList;
				found = true;
				break;
			}
		}
		if(!found)  //List doesn't exist, create new one
		{
			targetWeaponCustomizationList = new WeaponCustomizationList(customizationType, enumType);
			customizations.Add(targetWeaponCustomizationList);
		}
		SingleCustomizationInfo singleCustomizationInfo = new SingleCustomizationInfo(enumType, customization, costCoins, costDiamonds, name);
		targetWeaponCustomizationList.customizations.Add(singleCustomizationInfo);
	}
	
	public WeaponCustomizationList GetWeaponCustomizationList(CustomizationType customizationType)
	{
		foreach(WeaponCustomizationList currWeaponCustomizationList in customizations)
		{
			if(currWeaponCustomizationList.customizationType == customizationType)
				return currWeaponCustomizationList;
		}
		return null;
	}
	
	/// <summary>
	/// Object.Equals compares boxed enums by type and value, so a value from another enum with the
	/// same number does not match. The first equal entry wins. A missing group or entry is logged
	/// and returns null.
	/// </summary>
	public SingleCustomizationInfo GetSingleCustomizationInfo(CustomizationType customizationType, Type type, object customization)
	{
		WeaponCustomizationList targetWeaponCustomizationList = null;
		bool found = false;
		foreach(WeaponCustomizationList weaponCustomizationList in customizations)
		{
			if(weaponCustomizationList.customizationType == customizationType)
			{
				targetWeaponCustomizationList = weaponCustomizationList;
				found = true;
				break;
			}
		}
		if(!found)
		{
			Debug.Log("Couldn't find list of type " + customizationType);
			return null;
		}
		foreach(SingleCustomizationInfo singleCustomizationInfo in targetWeaponCustomizationList.customizations)
		{
			if(Equals(singleCustomizationInfo.customization, customization))
				return singleCustomizationInfo;
		}
		Debug.Log("Couldn't find customization of type ");
		return null;
	}
}

using System;
using UnityEngine;

/// <summary>
/// A weapon tip of the missions screen: what a blocking needs and the item that answers it.
/// </summary>
public class TipInfo
{
	public WeaponType wType;
	public int powerRequirement;
	public int powerCurrentWeapon;
	public RequirementType requirementType;
	public CommonShopItem item;
	public Action refresh;
	public string text;
	public Color color;
}

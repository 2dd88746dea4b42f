/*
 * Revive consumable read from XML. Its name fills count into the localized nameId format. Give
 * logs analytics before adding count to the player's revive total. Override and Clone add no
 * fields of their own.
 */
using System.Xml.Serialization;
using Zenmetor.Localization;
using UnityEngine;

// ReSharper disable once CheckNamespace
[XmlType("reviveItem")]
public class ReviveShopItem : ConsumableShopItem
{

	public override void Override(ShopConfigItem other)
	{
		base.Override(other);
	}

	public override ShopConfigItem Clone()
	{
		var newItem = new ReviveShopItem();
		Override(newItem);
		return newItem;
	}

	#region Публичный интерфейс
	public override string name
	{
		get
		{
			return Strings.GetStringFormat (nameId, new object[] { count });
		}
	}

	public override void Give()
    {
		GameAnalytics.ReceiveItem (this);

		MainSingleton.PlayerData.RevivesAmount += count;
	}

	#endregion //Публичный интерфейс
}

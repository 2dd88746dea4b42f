/*
 * Holds exactly two consumable shop items looked up by ID. An ID that does not resolve to a
 * ConsumableShopItem is stored as null, and an index outside 0..1 also returns null.
 */
using UnityEngine;
using System;

public class InMissionStoreContext
{
    private const int _itemsCount = 2;
    private ConsumableShopItem[] _item;

    private Type _type;

    public InMissionStoreContext(string firstItemID, string secondItemID)
    {
        _item = new ConsumableShopItem[_itemsCount];

        _item[0] = MainSingleton.ShopData.ShopConfig.FindItemById(firstItemID) as ConsumableShopItem;
        _item[1] = MainSingleton.ShopData.ShopConfig.FindItemById(secondItemID) as ConsumableShopItem;
    }

    public int GetItemCount()
    {
        return _itemsCount;
    }

    public ConsumableShopItem GetItemByIndex(int index)
    {
        if (index < 0 || index >= _itemsCount)
        {
            return null;
        }

        return _item[index];
    }
}

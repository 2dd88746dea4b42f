/*
 * Adds nothing of its own; all behaviour comes from CommonShopItemPlate.
 */
using UnityEngine;

public class AbilityShopItemPlate : CommonShopItemPlate
{
}

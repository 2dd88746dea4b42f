using System;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Controls any TO business.
/// </summary>
public class TimeOffersManager
{
    /// <summary>
    /// Only those OTO packs that are connected to missions ahead of player's state
    /// </summary>
    private List<string> _OTOmissions;

    private List<PackShopItem> _allOTOPacks;
    private List<PackShopItem> _allLTOPacks;

    public TimeOffersManager()
    {
    }

    /// <summary>
    /// Must be called when the Shop config is ready
    /// </summary>
    public void Init()
    {
        List<PackShopItem> packs = MainSingleton.ShopData.ShopConfig.GetItemsByType<PackShopItem>();
        // A pack is a mission offer when it names a mission, and a time offer when its LTO flag is
        // true; an unset flag counts as false.
        _allOTOPacks = packs.FindAll(p => !String.IsNullOrEmpty(p.OTOmissionId));
        _allLTOPacks = packs.FindAll(p => p.LTO ?? false);

        // Mission ids keep pack order and may repeat, once for each pack that names the same
        // mission.
        _OTOmissions = new List<string>(_allOTOPacks.Select(p => p.OTOmissionId));
    }

    #region OTO Methods

    /// <summary>
    /// Tries to return a list of packs that has just became available
    /// </summary>
    /// <returns>OTO packs for completed mission or null</returns>
    public List<PackShopItem> TryGetNextOTOPacks()
    {
        List<PackShopItem> nextPacks = null;
        // The scan runs from the last entry back. It stops at the first mission that is already
        // spent, since the ones before it are taken to be spent as well.
        for (int i = _OTOmissions.Count; i > 0; i--)
        {
            string missionId = _OTOmissions[i - 1];

            if (MainSingleton.PlayerData.IsOTOMissionSpent(missionId))
            {
                // All next OTOs must be spent
                break;
            }

            // It returns the unpurchased packs for the latest passed mission, sorted by TOOrder.
            // That list may be empty, which is not the same as null.
            if (MainSingleton.LevelProgression.IsMissionPassed(missionId))
            {
                // WE HAVE A LUCKY WINNER!
                nextPacks = new List<PackShopItem>(_allOTOPacks
                    .FindAll(p => p.OTOmissionId == missionId && !p.IsPurchased()).OrderBy(p=>p.TOOrder));
                break;
            }
        }

        return nextPacks;
    }

    public List<PackShopItem> OTOPacksForMission(string missionId)
    {
        return new List<PackShopItem>(_allOTOPacks
            .FindAll(p => p.OTOmissionId == missionId).OrderBy(p => p.TOOrder));
    }
    #endregion

    #region LTO Methods

    /// <summary>
    /// Tries to return a list of not yet spent LTOs
    /// </summary>
    /// <returns>available for purchase LTO packs or null</returns>
    public List<PackShopItem> TryGetLTOPacks()
    {
        List<PackShopItem> spentLTOPacks = null;

        for (int i = 0; i < _allLTOPacks.Count; i++)
        {
            PackShopItem p = _allLTOPacks[i];

            // Check timer
            if (CommonShopItem.IsWithTimerItem(p) && p.overrideEnd.HasValue)
            {
                if (!MainSingleton.PlayerData.IsLTOPackSpent(p.overrideEnd.Value))
                {
                    // Lucky winner LTO
                    if (spentLTOPacks == null) { spentLTOPacks = new List<PackShopItem>(); }
                    spentLTOPacks.Add(_allLTOPacks[i]);
                }
            }
        }

        // Returns null, not an empty list, when no time offer is left.
        return spentLTOPacks != null ? new List<PackShopItem>(spentLTOPacks.OrderBy(p => p.TOOrder)) : null;
    }

    public void SpendLTOPacks(List<PackShopItem> LTOpacks)
    {
        for (int i = 0; i < LTOpacks.Count; i++)
        {
            // Packs with no end time are skipped, matching the filter in TryGetLTOPacks.
            if (LTOpacks[i].overrideEnd != null)
            {
                MainSingleton.PlayerData.SpendLTOPacks(LTOpacks[i].overrideEnd.Value);
            }
        }
    }
    #endregion
}

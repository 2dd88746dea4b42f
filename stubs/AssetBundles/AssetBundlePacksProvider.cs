// Stand-in for the asset bundle packs served by the maker's servers: every pack is on this machine
// and loads at once, so each entity's pack is always loaded.
using System.Collections.Generic;

public static class AssetBundlePacksProvider
{
	/// <summary>The packs an entity (a weapon, suit piece or region) needs: one named after it.</summary>
	public static IList<string> GetAllPacksForEntity(string entityId)
	{
		return new List<string> { entityId };
	}

	public static IList<string> GetPackUrlsForPacks(IList<string> packs)
	{
		List<string> urls = new List<string>();
		foreach (string pack in packs)
		{
			urls.Add("packs/" + pack);
		}
		return urls;
	}

	public static IList<string> GetAllUrlsForEntity(string entityId)
	{
		return GetPackUrlsForPacks(GetAllPacksForEntity(entityId));
	}

	public static bool ArePacksAlreadyLoaded(IList<string> urls)
	{
		return true;
	}

	public static bool IsEntityLoaded(string entityId)
	{
		return true;
	}

	/// <summary>Nothing is left to download.</summary>
	public static long CalculateOfflineSizeToDownloadForPacks(IList<string> packs)
	{
		return 0;
	}
}

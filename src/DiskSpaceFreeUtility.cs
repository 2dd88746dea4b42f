/*
 * GetCurrentDiskFreeSpace forwards to a private helper that returns the fixed value 1073741824
 * (2^30) without querying any drive.
 */
using UnityEngine;

public static class DiskSpaceFreeUtility
{
	public static ulong GetCurrentDiskFreeSpace()
	{
		return DiskSpaceFreeUtility.GetFreeDiskSpace();
	}

	private static ulong GetFreeDiskSpace()
	{
		return 1073741824ul;
	}
}

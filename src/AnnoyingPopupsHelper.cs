/// <summary>
/// Decides whether the free video reward popup can be offered after a mission, so that ads and the
/// popup never compete.
/// </summary>
public static class AnnoyingPopupsHelper
{
	public enum CVADialogState
	{
		UNKNOWN,
		AVAILABLE,
		UNAVAILABLE
	}

	public static CVADialogState CVADlgState = CVADialogState.UNKNOWN;

	/// <summary>
	/// The popup can be offered when a mission video reward waits and is not locked, and videos are
	/// on; the answer is kept in CVADlgState.
	/// </summary>
	public static bool CVAPopupCanBeShown()
	{
		PlayerData player = MainSingleton.PlayerData;
		bool canBeShown = VideoAdsHelper.IsTurnedOn && player.IsCVAMissionRewardAvailable() && !player.IsCVAMissionLocked();
		CVADlgState = canBeShown ? CVADialogState.AVAILABLE : CVADialogState.UNAVAILABLE;
		return canBeShown;
	}
}

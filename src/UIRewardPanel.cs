/// <summary>
/// A mission's rewards: warcash, gold and gems for a win (children SC, HC, GC, each with a label).
/// </summary>
public class UIRewardPanel : NUIElement
{
	private UILabel _sc;
	private UILabel _hc;
	private UILabel _gc;

	private void Awake()
	{
		GetComponent(ref _sc, "SC");
		GetComponent(ref _hc, "HC");
		GetComponent(ref _gc, "GC");
	}

	/// <summary>
	/// A currency the mission does not give is hidden.
	/// </summary>
	public void Init(MissionData mission)
	{
		Show(_sc, mission.RewardSC());
		Show(_hc, mission.RewardHC);
		Show(_gc, mission.RewardTC);
	}

	private static void Show(UILabel label, int amount)
	{
		label.text = amount.ToString();
		label.gameObject.SetActive(amount > 0);
	}
}

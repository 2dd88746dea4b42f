/// <summary>
/// Offers to revive the fallen player. Child: Title (UILabel).
/// </summary>
public class RevivePopup : BasePopup
{
	public static RevivePopup Open()
	{
		return Open<RevivePopup>();
	}

	public void Init(string title)
	{
		Util.FindComponentInChilds<UILabel>(transform, "Title").text = title;
	}
}

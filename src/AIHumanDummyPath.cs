/// <summary>
/// The way to another fire point.
/// </summary>
[System.Serializable]
public class AIHumanDummyPath
{
	public AIHumanFirePoint_Base dummy;
}

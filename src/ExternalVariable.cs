/// <summary>
/// A named value of a mission's tree, set from outside (a spreadsheet) or left at its default.
/// </summary>
public class ExternalVariable : GameplayElement
{
	public string id;
	public string value;
}

/// <summary>
/// A pair of strings that XmlSerializer can store.
/// </summary>
public class StringVector2
{
	public string x;
	public string y;

	public StringVector2()
	{
	}

	public StringVector2(string x, string y)
	{
		this.x = x;
		this.y = y;
	}
}

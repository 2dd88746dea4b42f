/// <summary>
/// The external variables' settings, read from Externals.xml.
/// </summary>
public class ExternalsConfig
{
}

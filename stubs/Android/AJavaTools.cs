// Stand-in for the Android Java tools plugin: the build's properties. This build is not the Amazon one.
public static class AJavaTools
{
	public static readonly BuildProperties Properties = new BuildProperties();

	public class BuildProperties
	{
		public bool IsBuildAmazon()
		{
			return false;
		}
	}
}

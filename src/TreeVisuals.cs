/// <summary>
/// How trees are drawn in the editor.
/// </summary>
public class TreeVisuals
{
	public static readonly TreeVisuals Instance = new TreeVisuals();

	public float zoom = 1f;
}

/// <summary>
/// What holds a scene's mission script tree; the tree of the highest priority runs.
/// </summary>
public interface ITreeCreator
{
	IActionTree ActionTree { get; }

	int Priority { get; set; }
}

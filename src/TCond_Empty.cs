/// <summary>
/// An empty condition slot of the editor, dropped when the tree is flattened.
/// </summary>
public class TCond_Empty : Cond_Base
{
}

/// <summary>
/// A tree creator that also binds scene objects (dummies) and external variables to its nodes.
/// </summary>
public interface IRefsTreeCreator
{
}

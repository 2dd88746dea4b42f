using UnityEngine;

/// <summary>
/// A point of the tree that stands for a scene object (dummy) or holds an external variable; binds
/// join it to the elements that use it.
/// </summary>
public class GameplayRef : GameplayElement
{
	public MonoBehaviour _dummiesOwner;
	public GameObject _dummy;
	public ExternalVariable externalVariable;

	[HideInInspector]
	public bool Visible = true;

	public GameObject Dummy
	{
		get { return _dummy; }
		set { _dummy = value; }
	}

	public void SetDummiesOwner(IRefsTreeCreator dummiesOwner)
	{
		_dummiesOwner = (MonoBehaviour)dummiesOwner;
	}
}

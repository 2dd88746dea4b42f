/*
 * Holds a ref point's data: the dummy it stands for, the MonoBehaviour that owns it, its display
 * color and text, a visibility flag and an optional external variable.
 */
using UnityEngine;

[ExecuteInEditMode]
public class ScreenplayRef : ScreenplayElement
{
	public MonoBehaviour _dummiesOwner;
	public GameObject _dummy;
	
	public Color _color = new Color(1, 0.4f, 0.4f);
	public string _text = "?";

	public GameObject Dummy
	{
		get{return _dummy;}
		set{_dummy = value;}
	}
	
	[HideInInspector]
	public bool Visible = true;
	
	public ExternalVariable externalVariable;
	
	public void SetDummiesOwner(IRefsTreeCreator dummiesOwner)
	{
		_dummiesOwner = (MonoBehaviour)dummiesOwner;
	}
	
	public void TuneVisuals(Color color, string text)
	{
		_color = color;
		_text = text;
	}
}

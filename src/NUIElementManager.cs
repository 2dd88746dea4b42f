using System;
using System.Collections.Generic;

/// <summary>
/// Keeps the UI elements made from prefab views.
/// </summary>
public class NUIElementManager
{
	private readonly List<NUIElement> _elements = new List<NUIElement>();

	public void Add(NUIElement element)
	{
		_elements.RemoveAll(e => e == null);
		_elements.Add(element);
	}

	/// <summary>
	/// Whether an element of the type has been made and still exists.
	/// </summary>
	public bool ElementCreated(Type type)
	{
		return _elements.Exists(e => e != null && e.GetType() == type);
	}
}

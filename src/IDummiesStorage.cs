using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A list of scene objects (dummies) that a tree creator's refs point at.
/// </summary>
public interface IDummiesStorage
{
	/// <summary>
	/// Whether the dummy belongs here and was newly added.
	/// </summary>
	bool TryAddGameplayRef(GameObject dummy);

	void AddRangeToList(List<GameObject> list);
}

using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A tree element that refers to scene objects (dummies).
/// </summary>
public interface IRefTarget
{
	void Init();

	List<GameObject> GetAllDummies();

	bool TryAddDummyRef(GameObject dummy);
}

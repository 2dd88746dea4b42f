/*
 * Base for editor markers that carry a Visible flag. SetVisible only stores the flag; subclasses
 * override it to add effects.
 */
using System.Runtime.CompilerServices;
using UnityEngine;

public class GizmoMonoBehaviour : MonoBehaviour
{
	public bool Visible = true;

	public virtual void SetVisible(bool visible)
	{
		Visible = visible;
	}
}

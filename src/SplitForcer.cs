/*
 * Holds a single ForceSaveType value; this component never reads it.
 */
using UnityEngine;

public class SplitForcer : MonoBehaviour
{
	public ForceSaveType SaveType;
}

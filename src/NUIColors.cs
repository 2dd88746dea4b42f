using System;
using UnityEngine;

/// <summary>
/// Colours shared by the UI.
/// </summary>
[Serializable]
public class NUIColors
{
	public Color statsPositive = new Color(0.4f, 0.9f, 0.2f);
	public Color statsNegative = new Color(0.9f, 0.2f, 0.15f);
	public Color mainButtonPositive = new Color(0.3f, 0.6f, 0.1f);
	public Color mainButtonNegative = new Color(0.6f, 0.1f, 0.1f);
}

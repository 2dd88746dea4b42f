using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A blocking's vantage points, by their ids from left to right.
/// </summary>
public class BlockingPointsController : MonoBehaviour
{
	public List<VantagePoint> VantagePoints = new List<VantagePoint>();

	/// <summary>
	/// The point with the index, or null past either end.
	/// </summary>
	public VantagePoint GetVantagePointByIdx(int idx)
	{
		return idx >= 0 && idx < VantagePoints.Count ? VantagePoints[idx] : null;
	}
}

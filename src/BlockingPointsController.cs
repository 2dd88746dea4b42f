using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A blocking's vantage points, by their ids from left to right, and its soldiers' fire points.
/// </summary>
public class BlockingPointsController : MonoBehaviour
{
	public List<VantagePoint> VantagePoints = new List<VantagePoint>();
	public List<AIHumanFirePoint_Base> FirePoints = new List<AIHumanFirePoint_Base>();

	public void AddFirePoint(AIHumanFirePoint_Base firePoint)
	{
		FirePoints.Add(firePoint);
	}

	public void RemoveFirePoint(AIHumanFirePoint_Base firePoint)
	{
		FirePoints.Remove(firePoint);
	}

	/// <summary>
	/// The point with the index, or null past either end.
	/// </summary>
	public VantagePoint GetVantagePointByIdx(int idx)
	{
		return idx >= 0 && idx < VantagePoints.Count ? VantagePoints[idx] : null;
	}
}

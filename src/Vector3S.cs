/*
 * Turns text like "1,2,3;4,5,6" into Vector3s; null or empty text gives an empty array, and empty
 * entries between semicolons are dropped.
 */
using System.Globalization;
using System.Linq;
using UnityEngine;

/// <summary>
/// Points written as text: "x,y,z;x,y,z".
/// </summary>
public static class Vector3S
{
	public static Vector3[] Parse(string text)
	{
		return (text ?? string.Empty).Split(new[] { ';' }, System.StringSplitOptions.RemoveEmptyEntries).Select(point =>
		{
			// Invariant culture keeps '.' as the decimal mark; a point with fewer than three
			// numbers throws at n[2], and extra numbers are ignored.
			float[] n = point.Split(',').Select(v => float.Parse(v.Trim(), CultureInfo.InvariantCulture)).ToArray();
			return new Vector3(n[0], n[1], n[2]);
		}).ToArray();
	}
}

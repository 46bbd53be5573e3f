/*
 * Float comparisons with a fixed absolute tolerance of 0.001, so 1.0 and 1.0009 count as equal
 * while 1.0 and 1.002 do not.
 */
using UnityEngine;

internal class Comparison
{
	private const float FLOATING_POINT_TOLERANCE = 0.001f;

	private Comparison()
	{
	}

	public static bool TolerantEquals (float a, float b)
	{
		return Mathf.Abs(a - b) < FLOATING_POINT_TOLERANCE;
	}
	
	public static bool TolerantGreaterThanOrEquals (float a, float b)
	{
		return (a > b) || TolerantEquals(a, b);
	}
	
	public static bool TolerantLesserThanOrEquals (float a, float b)
	{
		return (a < b) || TolerantEquals(a, b);
	}
}

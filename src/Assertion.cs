/*
 * Static checks that throw InvalidOperationException with the given message when a condition is
 * false.
 */
using UnityEngine;

public class Assertion
{
	private Assertion()
	{
	}
	
	public static void Assert (bool expression, string assertErrorMessage)
	{
		if (!expression)
		{
			throw new System.InvalidOperationException(assertErrorMessage);
		}
	}
	
	public static void AssertNotNull(object pointer, string name)
	{
		Assert(pointer != null, name + " should not be null");
	}
}

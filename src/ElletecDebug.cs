/*
 * Wraps Unity's Debug logging in static methods marked Conditional, so a call to them, along with
 * the evaluation of its arguments, is compiled out unless the matching scripting symbol is
 * defined. Log and LogLow both write through Debug.Log but are switched by separate symbols, and
 * LogWarning and LogError each have their own symbol. The params overloads run string.Format
 * before logging. Assert calls are kept when either UNITY_EDITOR or DEBUG_ASSERT is defined, and
 * every Assert overload ends in the three-argument form.
 */
using UnityEngine;

public static class ElletecDebug {
	private const string DEBUG_LOG = "DEBUG_LOG";
	private const string DEBUG_LOG_LOW_PRIORITY = "DEBUG_LOG_LOW_PRIORITY";
	private const string DEBUG_WARNING = "DEBUG_WARNING";
	private const string DEBUG_ERROR = "DEBUG_ERROR";
	private const string DEBUG_ASSERT = "DEBUG_ASSERT";
	//-----------------------------------------------------------------
	// Methods
	//-----------------------------------------------------------------
	#region Methods
	
	//-----------------------------------------------------------------
	// Debug Log
	//-----------------------------------------------------------------
	#region Debug Log
	[System.Diagnostics.Conditional("DEBUG_LOG")]
	public static void Log(object message) {
		Debug.Log(message);
	}
	
	[System.Diagnostics.Conditional("DEBUG_LOG")]
	public static void Log(string message, params object[] paramList) {
		// Formatting happens here, and only in builds where the symbol is defined; for example
		// Log("{0} hits", 3) logs "3 hits". A placeholder index with no matching argument makes
		// string.Format throw a FormatException.
		Debug.Log(string.Format(message, paramList));
	}
	
	[System.Diagnostics.Conditional("DEBUG_LOG_LOW_PRIORITY")]
	public static void LogLow(object message) {
		Debug.Log(message);
	}
	
	[System.Diagnostics.Conditional("DEBUG_LOG_LOW_PRIORITY")]
	public static void LogLow(string message, params object[] paramList) {
		// Same as Log, but gated by DEBUG_LOG_LOW_PRIORITY, so verbose output can be switched off
		// without losing the normal logs.
		Debug.Log(string.Format(message, paramList));
	}
	#endregion
	
	//-----------------------------------------------------------------
	// Debug Warning
	//-----------------------------------------------------------------
	#region Debug Warning
	[System.Diagnostics.Conditional("DEBUG_WARNING")]
	public static void LogWarning(object message) {
		Debug.LogWarning(message);
	}
	
	[System.Diagnostics.Conditional("DEBUG_WARNING")]
	public static void LogWarning(string message, params object[] paramList) {
		Debug.LogWarning(string.Format(message, paramList));
	}
	#endregion
	
	//-----------------------------------------------------------------
	// Debug Error
	//-----------------------------------------------------------------
	#region Debug Error
	[System.Diagnostics.Conditional("DEBUG_ERROR")]
	public static void LogError(object message) {
		Debug.LogError(message);
	}
	
	[System.Diagnostics.Conditional("DEBUG_ERROR")]
	public static void LogError(string message, params object[] paramList) {
		Debug.LogError(string.Format(message, paramList));
	}
	#endregion
	
	//-----------------------------------------------------------------
	// Debug Assert
	//-----------------------------------------------------------------
	#region Debug Assert
	[System.Diagnostics.Conditional("UNITY_EDITOR")]
	[System.Diagnostics.Conditional("DEBUG_ASSERT")]
	public static void Assert(bool condition) {
		// The bare form uses an empty message and pauses on failure, while the two-argument form
		// below only logs.
		Assert(condition, string.Empty, true);
	}
	
	[System.Diagnostics.Conditional("UNITY_EDITOR")]
	[System.Diagnostics.Conditional("DEBUG_ASSERT")]
	public static void Assert(bool condition, string assertMessage) {
		Assert(condition, assertMessage, false);
	}
	
	[System.Diagnostics.Conditional("UNITY_EDITOR")]
	[System.Diagnostics.Conditional("DEBUG_ASSERT")]
	public static void Assert(bool condition, string assertMessage, bool pausOnFail) {
		if(!condition) {
			// On failure the message is logged as an error with a fixed prefix; a true condition
			// produces no output at all.
			Debug.LogError("assert error: " + assertMessage);
			if(pausOnFail) {
				// Debug.Break pauses the editor's play mode at the end of the current frame, so
				// the failing state can be inspected.
				Debug.Break();
			}
		}
	}
	#endregion

	
	#endregion
}

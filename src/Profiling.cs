using UnityEngine;
using System;

/// <summary>
/// Memory in use around a level load: a snapshot before it, and the change logged after it.
/// </summary>
public static class Profiling {
	static long snapshot = 0;

	public static void TakeSnapshot() {
		snapshot = GC.GetTotalMemory(false);
	}

	public static void DiffSnapshot() {
		long memory = GC.GetTotalMemory(false);
		Debug.Log("Memory in use: " + memory + " bytes, change since snapshot: " + (memory - snapshot) + " bytes.");
	}
}

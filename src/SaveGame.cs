using UnityEngine;

/// <summary>
/// Writes the player's saved data to disk.
/// </summary>
public static class SaveGame {
	public static void Save() {
		PlayerPrefs.Save();
	}
}

using UnityEngine;

/// <summary>
/// The 2D Toolkit platform for the screen: "4x", "2x" or "1x" by the screen's height against the
/// height the game was made for.
/// </summary>
public static class Platformer {
	public static string CurRetinaType {
		get {
			if (Screen.height >= Settings.curResolution.height * 4)
				return "4x";
			if (Screen.height >= Settings.curResolution.height * 2)
				return "2x";
			return "1x";
		}
	}
}

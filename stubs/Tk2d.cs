// Stand-in for 2D Toolkit (tk2d): a sprite with a colour and a text mesh whose Commit builds the
// text that is shown; no rendering.
using UnityEngine;

public class tk2dBaseSprite : MonoBehaviour {
	public Color color = Color.white;
}

public class tk2dSprite : tk2dBaseSprite {
}

public class tk2dTextMesh : MonoBehaviour {
	public string text = string.Empty;
	/// <summary> The text as last committed to the mesh. </summary>
	public string shownText { get; private set; }

	public void Commit() {
		shownText = text;
	}
}

public static class tk2dSystem {
	public static string CurrentPlatform = "1x";
}

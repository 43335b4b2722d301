using UnityEngine;

/// <summary>
/// Rebuilds the loaded scene's text, for the platforms whose text is wrong after the first frame.
/// </summary>
public static class TextFormer {
	public static void CorrectScene(bool textMeshes, bool widgets) {
		if (textMeshes) {
			foreach (tk2dTextMesh mesh in Object.FindObjectsOfType<tk2dTextMesh>())
				mesh.Commit();
		}
		if (widgets) {
			foreach (UIWidget widget in Object.FindObjectsOfType<UIWidget>())
				widget.MarkAsChanged();
		}
	}
}

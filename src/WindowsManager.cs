using UnityEngine;

/// <summary>
/// Opens windows from their prefabs, by the paths in LoadableResources.
/// </summary>
public class WindowsManager : ICoreManager {
	public bool Init() {
		return true;
	}

	/// <summary> Instantiates the window prefab, inits its ViewController and hands it back; null when the prefab is missing. </summary>
	public ViewController OpenWindow(string resourcePath) {
		GameObject prefab = Resources.Load<GameObject>(resourcePath);
		if (prefab == null) {
			Debug.Log("Failed to load window " + resourcePath);
			return null;
		}
		ViewController controller = ((GameObject)Object.Instantiate(prefab)).ViewController();
		controller.Init();
		return controller;
	}
}

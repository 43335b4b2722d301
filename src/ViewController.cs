using UnityEngine;

/// <summary>
/// Base of a window's controller; WindowsManager calls Init once the window is instantiated.
/// </summary>
public class ViewController : MonoBehaviourEx {
	public virtual void Init() {
	}

	/// <summary> Removes the window. </summary>
	public virtual void Close() {
		Destroy(gameObject);
	}
}

/*
 * Base MonoBehaviour with virtual Awake and OnDestroy hooks that subclasses override and chain
 * through base. It also has properties that fetch common sprite, text and UI components through
 * gameObject extension methods, and empty input-sink hooks.
 */
using UnityEngine;

public class MonoBehaviourEx : MonoBehaviour {
	virtual protected void Awake() {
	}
	
	public virtual tk2dBaseSprite Sprite { get { return gameObject.Sprite(); } }
	public virtual tk2dTextMesh Text { get { return gameObject.Text(); } }
	public virtual ViewController ViewController { get { return gameObject.ViewController(); } }
	public virtual UIPanel UIPanel { get { return gameObject.UIPanel(); } }
	public virtual UIWidget UIWidget { get { return gameObject.UIWidget(); } }
	public virtual UISprite UISprite { get { return gameObject.UISprite(); } }

	/// <summary> Connects input to view controllers. </summary>
	virtual public void ConnectInputSink() {
		
	}
	
	/// <summary> Disconnects input from view controllers. </summary>
	virtual public void DisconnectInputSink() {
		
	}
	
	/// <summary>
	/// Returns null when no child named childName is found under this transform, or when that child
	/// has no T component.
	/// </summary>
	public T GetComponentFromChild<T>(string childName) where T : Component {
		T comp = null;
		Transform child = transform.FindChild(childName);
		if (child != null) comp = child.GetComponent<T>();
		return comp;
	}

	virtual protected void OnDestroy() {
		
	}
}

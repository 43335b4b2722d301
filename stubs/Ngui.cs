// Stand-in for NGUI: a widget is inited when it starts and filled with its geometry in LateUpdate
// while it is marked changed, as NGUI's panels do; no drawing. Also UIPanel, UISprite, UISlider and
// BetterList.
using UnityEngine;

public class BetterList<T> {
	public T[] buffer = new T[8];
	public int size;

	public void Add(T item) {
		if (size == buffer.Length) System.Array.Resize(ref buffer, size * 2);
		buffer[size++] = item;
	}
}

public class UIWidget : MonoBehaviour {
	/// <summary> NGUI makes quad indices unless set; this stand-in makes none of its own. </summary>
	protected bool manualIndices;
	float widgetAlpha = 1f;
	bool changed = true;
	/// <summary> The geometry of the last fill. </summary>
	public BetterList<Vector3> verts;
	public BetterList<Vector2> uvs;
	public BetterList<Color32> cols;
	public int[] indices;

	public float alpha {
		get { return widgetAlpha; }
		set { widgetAlpha = value; MarkAsChanged(); }
	}
	public float finalAlpha { get { return widgetAlpha; } }
	public virtual Texture mainTexture { get { return null; } }
	public virtual Material material { get { return null; } set { } }
	public virtual Shader shader { get { return null; } }

	public void MarkAsChanged() {
		changed = true;
	}

	protected virtual void OnInit() {
	}

	public virtual void OnFill(BetterList<Vector3> verts, BetterList<Vector2> uvs, BetterList<Color32> cols, ref int[] indices) {
	}

	protected virtual void OnDestroy() {
	}

	void Start() {
		OnInit();
	}

	void LateUpdate() {
		if (!changed) return;
		changed = false;
		verts = new BetterList<Vector3>();
		uvs = new BetterList<Vector2>();
		cols = new BetterList<Color32>();
		indices = new int[0];
		OnFill(verts, uvs, cols, ref indices);
	}
}

public class UIPanel : MonoBehaviour {
}

public class UISprite : UIWidget {
}

public class UISlider : MonoBehaviour {
	public float value;
}

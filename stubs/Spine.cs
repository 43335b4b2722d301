// Stand-in for Spine's runtime (SkeletonAnimation, Skeleton, AnimationState): no skeleton data or
// drawing; the animation raises OnPreUpdate and OnUpdate in its Update and fills one quad of
// geometry at its scale and offset, tinted with the skeleton's alpha.
using UnityEngine;

namespace Spine {
	public class Skeleton {
		public float A = 1f;
	}

	public class AnimationState {
		/// <summary> Animation name by track. </summary>
		internal readonly System.Collections.Generic.Dictionary<int, string> tracks = new System.Collections.Generic.Dictionary<int, string>();

		public void SetAnimation(int trackIndex, string animationName, bool loop) {
			tracks[trackIndex] = animationName;
		}
	}
}

public class SkeletonAnimation : MonoBehaviour {
	public delegate void UpdateDelegate(SkeletonAnimation skeleton);
	public event UpdateDelegate OnPreUpdate;
	public event UpdateDelegate OnUpdate;

	public float scale = 1f;
	public Vector3 offset = Vector3.zero;
	public Texture mainTexture;
	public Material material;
	public Shader shader;
	public Spine.Skeleton skeleton;
	public Spine.AnimationState state;

	/// <summary> Builds the skeleton and its animation state anew. </summary>
	public void Reset() {
		skeleton = new Spine.Skeleton();
		state = new Spine.AnimationState();
	}

	void Awake() {
		Reset();
	}

	void Update() {
		if (OnPreUpdate != null) OnPreUpdate(this);
		if (OnUpdate != null) OnUpdate(this);
	}

	public void OnFill(BetterList<Vector3> verts, BetterList<Vector2> uvs, BetterList<Color32> cols, ref int[] indices) {
		int first = verts.size;
		Color32 tint = new Color32(255, 255, 255, (byte)(skeleton.A * 255f));
		float[,] corners = { { 0f, 0f }, { 0f, 1f }, { 1f, 1f }, { 1f, 0f } };
		for (int i = 0; i < 4; i++) {
			verts.Add(offset + new Vector3(corners[i, 0] * scale, corners[i, 1] * scale, 0f));
			uvs.Add(new Vector2(corners[i, 0], corners[i, 1]));
			cols.Add(tint);
		}
		int start = indices.Length;
		System.Array.Resize(ref indices, start + 6);
		int[] quad = { 0, 1, 2, 2, 3, 0 };
		for (int k = 0; k < 6; k++) indices[start + k] = first + quad[k];
	}
}

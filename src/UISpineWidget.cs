/*
 * Lets an NGUI widget draw the Spine SkeletonAnimation on the same object. OnInit finds the
 * skeleton, hooks its update events and pushes the stored scale onto it. Before each skeleton
 * update the widget's final alpha is copied in. After the update the widget marks itself changed
 * so NGUI refills it, and OnFill then has the skeleton append its geometry. Texture and shader
 * come from the skeleton, and so does the material unless one was assigned. OnDestroy unhooks the
 * events.
 */
using UnityEngine;
using System;

public class UISpineWidget : UIWidget 
{
	[NonSerialized] public SkeletonAnimation skeleton; 
	Material mat;

	[SerializeField] private float scale = 1f;
	public float Scale
	{
		get { return scale; }
		set {
			// The skeleton is only updated and the widget redrawn when the value changes and a
			// skeleton exists; otherwise OnInit applies the stored scale later.
			if (scale != value)
            {
				scale = value;

                if(skeleton != null)
                {
                    skeleton.scale = scale;
                    MarkAsChanged();
                }
			}
		}
	}

    [SerializeField] private Vector3 offset = Vector3.zero;
    public Vector3 Offset
    {
        get { return offset; }
        set {
            // Unlike Scale, OnInit does not reapply an offset stored while no skeleton exists.
            if (offset != value)
            {
                offset = value;

                if(skeleton != null)
                {
                    skeleton.offset = offset;
                    MarkAsChanged();
                }
            }
        }
    }

	public override Texture mainTexture
	{
		get
		{
			if (skeleton != null) return skeleton.mainTexture;
			return null;	
		}
	}
	
	public override Material material
	{
		get 
        { 
            if (mat != null) return mat;

			if (skeleton != null) return skeleton.material;
			return null; 
		}
		set {  mat = value; } // Stop the library trying to suck up its own material
	}


	public override Shader shader
	{
		get {

			if (skeleton != null) return skeleton.shader;
			return null;

		}
	}

	protected override void OnInit ()
	{
		manualIndices = true;
		base.OnInit();
		// Handlers are added only when the skeleton is first found, so ReInit does not subscribe
		// them twice.
		if (skeleton == null) 
		{
			skeleton = base.GetComponent<SkeletonAnimation>();
            if(skeleton != null)
            {
                skeleton.OnPreUpdate += skeleton_OnPreUpdate;
                skeleton.OnUpdate += skeleton_OnUpdate;
            }
		}
		if (skeleton != null)
        {
            skeleton.scale = Scale;
            skeleton.Reset();
		}
	}

	public void ReInit()
	{
		OnInit();
	}

	void skeleton_OnPreUpdate (SkeletonAnimation skeleton)
	{
        if(skeleton != null && skeleton.skeleton != null)
		    skeleton.skeleton.A = finalAlpha;
	}

    void skeleton_OnUpdate(SkeletonAnimation skeleton)
	{
		MarkAsChanged();
	}

	
	public override void OnFill (BetterList<Vector3> verts, BetterList<Vector2> uvs, BetterList<Color32> cols, ref int[] indices)
	{
		base.OnFill (verts, uvs, cols, ref indices);
		if (skeleton != null) skeleton.OnFill(verts, uvs, cols, ref indices);
	}


	
	protected override void OnDestroy ()
	{
		base.OnDestroy();
		if (skeleton != null)
        {
            skeleton.OnPreUpdate -= skeleton_OnPreUpdate;
            skeleton.OnUpdate -= skeleton_OnUpdate;
		}
	}
	
}

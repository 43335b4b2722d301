/*
 * Checks UISpineWidget over a SkeletonAnimation on the same GameObject: it takes the skeleton's
 * texture, material and shader, pushes its Scale onto the skeleton, fills vertices with Offset
 * applied, and forwards its alpha. OverSkeleton gives the skeleton fresh render objects, adds the
 * widget at scale 2, and steps so the widget can find its skeleton.
 */
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

[Collection("Game")]
public class SpineWidgetTests {
	static UISpineWidget OverSkeleton(GameObject go) {
		SkeletonAnimation skeleton = go.AddComponent<SkeletonAnimation>();
		skeleton.mainTexture = new Texture();
		skeleton.material = new Material();
		skeleton.shader = new Shader();
		UISpineWidget widget = go.AddComponent<UISpineWidget>();
		widget.Scale = 2f;
		Engine.Step();
		return widget;
	}

	[Fact]
	public void WidgetDrawsItsSkeletonAtItsScaleAndOffset() {
		GameObject go = new GameObject("Hero");
		UISpineWidget widget = OverSkeleton(go);
		SkeletonAnimation skeleton = go.GetComponent<SkeletonAnimation>();
		Assert.Same(skeleton, widget.skeleton);
		Assert.Equal(2f, skeleton.scale);
		Assert.Same(skeleton.mainTexture, widget.mainTexture);
		Assert.Same(skeleton.material, widget.material);
		Assert.Same(skeleton.shader, widget.shader);
		Assert.Equal(4, widget.verts.size);
		widget.Offset = new Vector3(1f, 2f, 0f);
		widget.Scale = 3f;
		widget.ReInit();
		Engine.Step();
		// With offset (1, 2, 0) and scale 3 after ReInit, the third vertex is expected at (4, 5,
		// 0).
		Assert.Equal(new Vector3(4f, 5f, 0f), widget.verts.buffer[2]);
		Material own = new Material();
		widget.material = own;
		Assert.Same(own, widget.material);
		Object.Destroy(go);

		UISpineWidget alone = new GameObject("Alone").AddComponent<UISpineWidget>();
		Engine.Step();
		// Without a skeleton the widget draws no vertices and has no texture.
		Assert.Equal(0, alone.verts.size);
		Assert.Null(alone.mainTexture);
		Object.Destroy(alone.gameObject);
	}

	[Fact]
	public void WidgetRefillsAfterEachSkeletonUpdateAndPassesItsAlphaUntilDestroyed() {
		GameObject go = new GameObject("Hero");
		UISpineWidget widget = OverSkeleton(go);
		SkeletonAnimation skeleton = widget.skeleton;
		BetterList<Vector3> filled = widget.verts;
		Engine.Step();
		// Each step installs a new vertex list instead of refilling the old one.
		Assert.NotSame(filled, widget.verts);
		widget.alpha = 0.5f;
		Engine.Step();
		Assert.Equal(0.5f, skeleton.skeleton.A);
		// Alpha 0.5 reaches the skeleton, and the colour bytes are expected to hold 127.
		Assert.Equal(127, widget.cols.buffer[0].a);
		Object.Destroy(widget);
		Engine.Step();
		widget.alpha = 0.2f;
		Engine.Step();
		// Once the widget is destroyed, alpha changes no longer reach the skeleton.
		Assert.Equal(0.5f, skeleton.skeleton.A);
		Object.Destroy(go);
	}
}

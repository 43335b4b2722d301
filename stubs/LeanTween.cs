// Stand-in for the LeanTween tweening library: linear tweens on a GameObject in simulated time,
// advanced by Engine each frame; LeanTween.cancel(gameObject) stops that object's tweens.
using System;
using System.Collections.Generic;
using UnityEngine;

public class LTDescr {
	internal GameObject gameObject;
	internal float time, delay, passed;
	internal Action begin;
	internal Action<float> update;
	Action onComplete;
	Action<object> onCompleteWithParam;
	object onCompleteParam;
	bool begun;

	public LTDescr setDelay(float delay) { this.delay = delay; return this; }
	public LTDescr setOnComplete(Action onComplete) { this.onComplete = onComplete; return this; }
	public LTDescr setOnComplete(Action<object> onComplete) { onCompleteWithParam = onComplete; return this; }
	public LTDescr setOnCompleteParam(object param) { onCompleteParam = param; return this; }

	/// <summary> Advances the tween; true once it has reached its end. </summary>
	internal bool Advance(float deltaTime) {
		passed += deltaTime;
		if (passed < delay) return false;
		if (!begun && begin != null) begin();
		begun = true;
		float ratio = time > 0f ? Math.Min(1f, (passed - delay) / time) : 1f;
		if (update != null) update(ratio);
		return ratio >= 1f;
	}

	internal void Complete() {
		if (onComplete != null) onComplete();
		if (onCompleteWithParam != null) onCompleteWithParam(onCompleteParam);
	}
}

public static class LeanTween {
	/// <summary>
	/// Unbounded here; LeanTween itself caps by default how many tweens run at once.
	/// </summary>
	static readonly List<LTDescr> tweens = new List<LTDescr>();

	static LTDescr Add(GameObject gameObject, float time, Action begin, Action<float> update) {
		LTDescr tween = new LTDescr { gameObject = gameObject, time = time, begin = begin, update = update };
		tweens.Add(tween);
		return tween;
	}

	public static LTDescr move(GameObject gameObject, Vector3 to, float time) {
		Vector3 from = Vector3.zero;
		return Add(gameObject, time, () => from = gameObject.transform.position, t => gameObject.transform.position = from + (to - from) * t);
	}

	public static LTDescr moveLocalX(GameObject gameObject, float to, float time) {
		float from = 0f;
		return Add(gameObject, time, () => from = gameObject.transform.localPosition.x, t => gameObject.transform.localPosition.x = from + (to - from) * t);
	}

	public static LTDescr value(GameObject gameObject, Action<float> callOnUpdate, float from, float to, float time) {
		return Add(gameObject, time, null, t => callOnUpdate(from + (to - from) * t));
	}

	public static LTDescr delayedCall(float delayTime, Action callback) {
		return Add(null, delayTime, null, null).setOnComplete(callback);
	}

	public static void cancel(GameObject gameObject) {
		tweens.RemoveAll(t => (object)t.gameObject == gameObject);
	}

	internal static void Update(float deltaTime) {
		foreach (LTDescr tween in tweens.ToArray()) {
			if (!tweens.Contains(tween)) continue;
			if ((object)tween.gameObject != null && !tween.gameObject) {
				tweens.Remove(tween);
			} else if (tween.Advance(deltaTime)) {
				tweens.Remove(tween);
				tween.Complete();
			}
		}
	}
}

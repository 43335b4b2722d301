using UnityEngine;

/// <summary>
/// Common tweens. Each runs on its target's own GameObject, so LeanTween.cancel on that object
/// stops it.
/// </summary>
public static class Tweeners {
	public static LTDescr AnimateSpriteAlpha(tk2dBaseSprite sprite, float to, float time) {
		return AnimateSpriteAlpha(sprite, sprite.color.a, to, time);
	}

	public static LTDescr AnimateSpriteAlpha(tk2dBaseSprite sprite, float from, float to, float time) {
		return LeanTween.value(sprite.gameObject, sprite.SetAlpha, from, to, time);
	}

	public static LTDescr TweenVolume(AudioSource source, float to, float time) {
		return LeanTween.value(source.gameObject, (volume) => source.volume = volume, source.volume, to, time);
	}
}

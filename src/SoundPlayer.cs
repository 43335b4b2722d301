/*
 * On Start, plays the named sound from the named group through the AudioManager with a TimeFadeIn
 * fade, but only when both names are set. StopSound stops it with a TimeFadeOut fade.
 */
using UnityEngine;

public class SoundPlayer : MonoBehaviourEx {
	public string SoundGroupName = string.Empty;
	public string SoundName = string.Empty;
	
	private SoundObject soundObject;
	public float TimeFadeIn = 1.0f;
	public float TimeFadeOut = 1.0f;

	void Start () {
		if (!string.IsNullOrEmpty(SoundGroupName) && !string.IsNullOrEmpty(SoundName)) {
			soundObject = InstancesManager.AudioManager.PlaySoundInGroup(SoundGroupName, SoundName, true, TimeFadeIn);
		}
	}

	private void StopSound() {
		if (soundObject != null) {
			soundObject.Stop(TimeFadeOut);
		}
	}
}

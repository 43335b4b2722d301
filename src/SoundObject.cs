using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Wraps one playing AudioSource and drives its state through None, FadeIn, Playing, FadeOut and
/// Paused; curState is the current phase and nextState the one it moves to when the running tween
/// completes.
/// </summary>
public class SoundObject : MonoBehaviourEx {
	/// <summary> 'Called when sound finished playing. </summary>
	public delegate void SoundFinishedDelegate(SoundObject sender, AudioManager.Sound sound);
	public event SoundFinishedDelegate SoundFinished;

	public AudioManager.Sound sound;
	public float fadeTime = 3.0f; ///< sec.
	public float toVolume = 1.0f;
	public AudioManager.SoundState curState = AudioManager.SoundState.None;
	public AudioManager.SoundState nextState = AudioManager.SoundState.None;
	public bool useFading = false;
	protected float delay = 0;
	protected float fTime = 0;

	/// <summary> Currnet coroutine. </summary>
	protected Coroutine curCoroutine = null;

	/// <summary> Returns true if sound is paused. </summary>
	public bool IsPaused {
		get {
			return curState == AudioManager.SoundState.Paused;
		}
	}

	/// <summary> Must be called after SoundObject is created.
	/// Sets state to Playing and if audio clip is not looping Stop method is Invoked after delay. </summary>
	public void Init() {
		Init(fadeTime);
	}
	/// <summary> Must be called after SoundObject is created.
	/// Sets state to Playing and if audio clip is not looping Stop method is Invoked after delay. </summary>
	public void Init(float timeOffset) {
		if (useFading && fadeTime > 0) {
			CalcFadingTime(timeOffset);
			FadeIn();
		} else {
			this.curState = AudioManager.SoundState.Playing;
			if (sound.loop == false)
				this.Invoke("Stop", audio.clip.length - audio.time);
		}
	}
	/// <summary> Calculate internal fading time. </summary>
	private void CalcFadingTime(float delta) {
		fTime = fadeTime;
		// Fade-out has to start early enough to reach silence by the end of the clip. Example: a
		// 10 s clip with a 3 s fade played from 2 s gives delay 5 s; if the remaining time is
		// shorter than the fade, the fade is shortened to fit it.
		delay = audio.clip.length - fadeTime - delta;
		if (delay < 0) {
			delay = 0;
			fTime = audio.clip.length - delta;
			if (fTime < 0)
				fTime = 0;
		}
	}

	/// <summary> Fades sounds with effect. Transits from Stopped state to FadeIn -> Playing states. </summary>
	public void FadeIn() {
		if (audio != null && audio.isPlaying && fadeTime > 0) {
			if (curState == AudioManager.SoundState.None || curState == AudioManager.SoundState.Paused) {
				// The tween runs from the current volume up to toVolume, so a sound resumed from
				// pause fades back up from 0.
				Tweeners.TweenVolume(audio, toVolume, fadeTime).setOnComplete(OnFadeInComplete);
				
				this.curState = AudioManager.SoundState.FadeIn;
				this.nextState = AudioManager.SoundState.Playing;
			}
		}
	}
	/// <summary> Fades sounds with effect. Transits from Playing state to FadeOut -> Stopped states. </summary>
	public void FadeOut() {
		FadeOut(false);
	}
	/// <summary> Fades sounds with effect. Transits from Playing state to FadeOut -> pauseed states. </summary>
	public void FadeOut(bool pause) {
		if (audio != null && audio.isPlaying && fTime > 0) {
			// Cancels any fade-in still running so the two volume tweens do not fight over the
			// same AudioSource.
			LeanTween.cancel(this.gameObject);
			if (curState == AudioManager.SoundState.FadeIn || curState == AudioManager.SoundState.FadeOut || curState == AudioManager.SoundState.Playing) {
				this.StartCoroutine(FadeOutCoroutine(pause));
			}
		} else if (audio != null && !audio.isPlaying) {
			curState = AudioManager.SoundState.FadeOut;
			nextState = AudioManager.SoundState.None;
			OnFadeOutComplete(false);
		}
	}
	/// <summary> Fades out sound at the end of the frame. </summary>
	private IEnumerator FadeOutCoroutine(bool pause) {
		// Waiting one frame lets the cancel above take effect before the new tween starts on the
		// same object.
		yield return new WaitForEndOfFrame();
		Tweeners.TweenVolume(audio, 0f, fTime).setOnComplete(OnFadeOutComplete).setOnCompleteParam(pause);
		curState = AudioManager.SoundState.FadeOut;
		if (pause)
			nextState = AudioManager.SoundState.Paused;
		else
			nextState = AudioManager.SoundState.None;
		
		// Clears the pending FadeOut and Stop invokes so they cannot destroy the sound partway
		// through the fade or while it is paused.
		CancelInvoke("FadeOut");
		CancelInvoke("Stop");
	}

	/// <summary> Called after FadeIn. </summary>
	private void OnFadeInComplete() {
		if (nextState == AudioManager.SoundState.Playing) {
			if (sound.loop == false) {
				// Recalculated from the current playback time, because a resumed clip has less
				// left to play than the full clip.
				CalcFadingTime(audio.time);

				CancelInvoke("FadeOut");
				if (delay > 0)
					Invoke("FadeOut", delay);
				else
					Stop(fTime);
			}

			curState = AudioManager.SoundState.Playing;
			nextState = AudioManager.SoundState.FadeOut;
		} else if (nextState == AudioManager.SoundState.FadeOut) {
			curState = AudioManager.SoundState.Playing;
			FadeOut(false);
		}
	}
	/// <summary> Called after FadeOut. </summary>
	private void OnFadeOutComplete(object param) {
		// The parameter arrives boxed from setOnCompleteParam; the direct path passes false.
		bool pause = (bool)param;
		if (pause) {
			audio.Pause();
			this.curState = AudioManager.SoundState.Paused;
			this.nextState = AudioManager.SoundState.FadeIn;
			CancelInvoke("Stop");
		} else {
			this.curState = AudioManager.SoundState.None;
			this.nextState = AudioManager.SoundState.None;
			// Destroys the GameObject; OnDestroy then raises SoundFinished and detaches this
			// object from its Sound.
			DestroySound();
		}
	}

	/// <summary> Stops sound with fading effect. </summary>
	public void Stop() {
		if (!useFading)
			DestroySound();
		else
			Stop(fadeTime);
	}
	/// <summary> Stops sound with fading effect. </summary>
	public void Stop(float fadingTime) {
		// A zero fade time destroys the sound at once, without any tween.
		if (fadingTime == 0) {
			DestroySound();
			return;
		}

		useFading = true;
		fadeTime = fadingTime;
		
		CalcFadingTime(audio.time);
		FadeOut();
	}

	/// <summary> Pauses immediately. </summary>
	protected void PauseImmediate() {
		audio.Pause();
		this.curState = AudioManager.SoundState.Paused;
		this.nextState = AudioManager.SoundState.FadeIn;
		CancelInvoke("FadeOut");
		CancelInvoke("Stop");
	}
	/// <summary> Pause. </summary>
	public void Pause() {
		if (!useFading)
			PauseImmediate();
		else
			Pause(fadeTime);
	}
	/// <summary> Pause. </summary>
	public void Pause(float fadingTime) {
		if (fadingTime == 0) {
			PauseImmediate();
			return;
		}
		
		useFading = true;
		fadeTime = fadingTime;

		CalcFadingTime(audio.time);
		FadeOut(true);
	}

	/// <summary> Un pause. </summary>
	public void UnPause() {
		// Playback has to be running again before Init, because FadeIn only acts while
		// audio.isPlaying is true.
		audio.Play();
		Init(audio.time);
	}

	/// <summary> Destroys SoundObject. </summary>
	public void DestroySound() {
		LeanTween.cancel(this.gameObject);
		
		audio.Stop();
		DestroyImmediate(this.gameObject);
	}
	/// <summary> Called when AudioManager destroyed. </summary>
	public void OnManagerDestroyed() {
		// Clearing the handler and the sound means OnDestroy notifies nobody after the manager has
		// been torn down.
		SoundFinished = null;
		this.sound = null;
	}

	/// <summary> This event is called when object destroyed. Must removes all external links to this. </summary>
	override protected void OnDestroy() {
		base.OnDestroy();
		
		// Fires on every destruction path, whether by Stop, by a fade ending or by scene unload.
		if (SoundFinished != null)
			SoundFinished(this, this.sound);
		
		if (this.sound != null) {
			this.sound.OnPlayingSourceDestroyed(this);
		}
		this.sound = null;
		
		SoundFinished = null;
	}
}

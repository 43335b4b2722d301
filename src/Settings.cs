/*
 * Holds the player's audio preferences and stores them in PlayerPrefs under four fixed keys. By
 * default both channels are enabled at full volume. The static fields carry product-wide values,
 * and Apply pushes the preferences to the AudioManager.
 */
using System;
using UnityEngine;

public class Settings : System.ICloneable {
	public static string companyName = "Example Studio";
	public static string productName = "Boom Chase";
	public static string productVersion = "1.0.0.0";
	public static Resolution curResolution = new Resolution() { width = 1024, height = 768 };
	public bool musicEnabled;
	public bool soundEnabled;
	public float musicVolume;
	public float soundVolume;
	
	public Settings() {
		musicEnabled = true;
		soundEnabled = true;
		musicVolume = 1.0f;
		soundVolume = 1.0f;
	}

	/// <summary> Loads all settings from player preferences. </summary>
	public void Load() {
		// The current field values act as fallbacks, so a missing key keeps the constructor
		// default. Booleans are stored as 1 or 0, and any other stored int reads as false.
		musicEnabled = PlayerPrefs.GetInt("musicEnabled", musicEnabled ? 1 : 0) == 1;
		soundEnabled = PlayerPrefs.GetInt("soundEnabled", soundEnabled ? 1 : 0) == 1;
		
		musicVolume = PlayerPrefs.GetFloat("musicVolume", musicVolume);
		soundVolume = PlayerPrefs.GetFloat("soundVolume", soundVolume);
	}
	/// <summary> Saves all settings to player preferences. </summary>
	public void Save() {
		PlayerPrefs.SetInt("musicEnabled", musicEnabled ? 1 : 0);
		PlayerPrefs.SetInt("soundEnabled", soundEnabled ? 1 : 0);
		
		PlayerPrefs.SetFloat("musicVolume", musicVolume);
		PlayerPrefs.SetFloat("soundVolume", soundVolume);
		
		PlayerPrefs.Save();
	}

	/// <summary> Applies sound settings. </summary>
	public virtual void ApplySound() {
		// Does nothing when the AudioManager prefab could not be loaded and the property is null.
		if (InstancesManager.AudioManager != null) {
			InstancesManager.AudioManager.SetVolume(AudioManager.SoundType.Music, musicVolume);
			InstancesManager.AudioManager.SetVolume(AudioManager.SoundType.SoundFX, soundVolume);
			
			InstancesManager.AudioManager.EnableSound(AudioManager.SoundType.Music, musicEnabled);
			InstancesManager.AudioManager.EnableSound(AudioManager.SoundType.SoundFX, soundEnabled);
		}
	}
	public virtual void Apply() {
		ApplySound();
	}

	/// <summary> Returns copy of this. </summary>
	public virtual object Clone() {
		// Every instance field is a value type, so the shallow copy is independent of the
		// original; the static fields stay shared.
		return MemberwiseClone();
	}
}

/*
 * Checks how Settings loads and saves preferences and how the settings window and application
 * pause and quit events drive it. Every test changes the shared Settings instance, and most end
 * with SetVolumes(1f, 1f) to put full volume back for later tests. SetVolumes ends with Apply so
 * the values reach the audio and not only the fields.
 */
using System.IO;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

[Collection("Game")]
public class SettingsTests {
	static Settings Current { get { return InstancesManager.Settings; } }

	static void SetVolumes(float music, float sound) {
		Current.musicVolume = music;
		Current.soundVolume = sound;
		Current.Apply();
	}

	[Fact]
	public void MissingKeysKeepTheDefaults() {
		// Deleting the prefs file and reloading starts from empty preferences, so only musicVolume
		// exists when Load runs. The 0.3 soundVolume from the initializer has to survive because
		// its key is missing.
		File.Delete(PlayerPrefs.file);
		PlayerPrefs.Reload();
		PlayerPrefs.SetFloat("musicVolume", 0.6f);
		Settings settings = new Settings { soundVolume = 0.3f };
		settings.Load();
		Assert.Equal(0.6f, settings.musicVolume);
		Assert.Equal(0.3f, settings.soundVolume);
		Assert.True(settings.musicEnabled);
	}

	[Fact]
	public void WindowOkAppliesTheSlidersAndCancelPutsBackTheVolumes() {
		SoundObject music = InstancesManager.AudioManager.GetSound("Music", "Track2").Play(false, 0f);
		SettingsController window = (SettingsController)InstancesManager.WindowsManager.OpenWindow(LoadableResources.GUI_Settings);
		Assert.Equal(1f, window.musicSlider.value);
		window.musicSlider.value = 0.4f;
		window.OnMusicVolumeChanged();
		window.soundSlider.value = 0.7f;
		window.OnSoundVolumeChanged();
		// Moving the sliders alone leaves the playing music at full volume. Only OK applies the
		// values.
		Assert.Equal(1f, music.audio.volume);
		window.OnOKClicked();
		Engine.Step();
		// The window closes after a step, and the destroyed object reads false.
		Assert.False(window);
		Assert.Equal(0.4f, music.audio.volume);
		Assert.Equal(0.7f, Current.soundVolume);

		window = (SettingsController)InstancesManager.WindowsManager.OpenWindow(LoadableResources.GUI_Settings);
		// Reopening shows the saved 0.7, so the sliders are filled from Settings.
		Assert.Equal(0.7f, window.soundSlider.value);
		window.musicSlider.value = 0.1f;
		window.OnMusicVolumeChanged();
		// Cancel must leave both the setting and the playing music at 0.4, not at the slider's
		// 0.1.
		window.OnCancelClicked();
		Engine.Step();
		Assert.False(window);
		Assert.Equal(0.4f, Current.musicVolume);
		Assert.Equal(0.4f, music.audio.volume);
		music.Stop();
		SetVolumes(1f, 1f);
	}

	[Fact]
	public void PausingOutsideTheEditorSavesTheSettings() {
		GameObject manager = GameObject.Find("InstancesManager");
		Current.soundVolume = 0.5f;
		// A pause message with false must not save, so the stored value is not 0.5. With true the
		// prefs are written, and Reload proves it by reading them back from disk.
		manager.SendMessage("OnApplicationPause", false);
		Assert.NotEqual(0.5f, PlayerPrefs.GetFloat("soundVolume", 1f));
		manager.SendMessage("OnApplicationPause", true);
		PlayerPrefs.Reload();
		Assert.Equal(0.5f, PlayerPrefs.GetFloat("soundVolume", 1f));
		SetVolumes(1f, 1f);
	}

	[Fact]
	public void QuittingSavesTheSettingsThatTheNextStartLoads() {
		Current.musicVolume = 0.25f;
		Current.musicEnabled = false;
		InstancesManager.Quit();
		// The next start: a new InstancesManager, its managers, and the preferences read from disk.
		InstancesManager.Reset();
		// Destroying the manager object and clearing Initialized makes the next access build a
		// fresh manager that reads the saved prefs.
		Object.DestroyImmediate(GameObject.Find("InstancesManager"));
		InstancesManager.Initialized = false;
		PlayerPrefs.Reload();
		Assert.Equal(0.25f, Current.musicVolume);
		SoundObject music = InstancesManager.AudioManager.GetSound("Music", "Track1").Play(false, 0f);
		// musicEnabled false shows up as mute, not as zero volume, and the 0.25 volume still
		// applies.
		Assert.True(music.audio.mute);
		Assert.Equal(0.25f, music.audio.volume);
		music.Stop();
		Current.musicEnabled = true;
		SetVolumes(1f, 1f);
	}
}

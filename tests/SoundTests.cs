/*
 * Plays single sounds through AudioManager and checks the settings volume, fades, pausing,
 * singleton reuse, failure handling, group listing and clip release, plus the SoundPlayer and
 * SoundsPreloader components. Engine.Run advances game time so that tweens and end-of-clip removal
 * can happen. A SoundObject that reads false has been destroyed. Tests put back the settings they
 * change and stop the sounds they start, because the audio manager is shared.
 */
using System.Linq;
using UnityEngine;
using Xunit;

[Collection("Game")]
public class SoundTests {
	static AudioManager Audio { get { return InstancesManager.AudioManager; } }

	[Fact]
	public void EffectPlaysAtTheSettingsVolumeAndIsDestroyedAtItsEnd() {
		// The volume is taken when the sound starts: soundVolume goes back to 1 right after, yet
		// the rocket keeps 0.6.
		InstancesManager.Settings.soundVolume = 0.6f;
		SoundObject rocket = Audio.PlaySoundInGroup("Effects", "Rocket");
		InstancesManager.Settings.soundVolume = 1f;
		Assert.True(rocket.audio.isPlaying);
		Assert.Equal(0.6f, rocket.audio.volume);
		// The rocket still exists at 0.9 s and is gone by 1.1 s, so its end and its removal fall
		// between those times.
		Engine.Run(0.9f);
		Assert.True(rocket);
		Engine.Run(0.2f);
		Assert.False(rocket);
	}

	[Fact]
	public void FadedEffectRisesFromSilenceAndFallsBeforeItsEnd() {
		// With a 0.5 s fade, the volume starts at 0, is midway at 0.25 s and is full by 0.75 s. At
		// 1.75 s the fade-out before the end has begun, and by 2.05 s the object is gone.
		SoundObject explosion = Audio.PlaySoundInGroup("Effects", "Explosion", true, 0.5f);
		Assert.Equal(0f, explosion.audio.volume);
		Engine.Run(0.25f);
		Assert.InRange(explosion.audio.volume, 0.3f, 0.7f);
		Engine.Run(0.5f);
		Assert.Equal(1f, explosion.audio.volume);
		Engine.Run(1f);
		Assert.InRange(explosion.audio.volume, 0.01f, 0.8f);
		Engine.Run(0.3f);
		Assert.False(explosion);
	}

	[Fact]
	public void CancellingTheTweenOnTheSoundsObjectStopsTheFade() {
		SoundObject explosion = Audio.PlaySoundInGroup("Effects", "Explosion", true, 0.5f);
		Engine.Run(0.25f);
		// The fade tween lives on the sound's GameObject, so cancelling tweens there freezes the
		// volume where it was.
		LeanTween.cancel(explosion.gameObject);
		float volume = explosion.audio.volume;
		Engine.Run(0.25f);
		Assert.Equal(volume, explosion.audio.volume);
		explosion.Stop(0f);
	}

	[Fact]
	public void SingletonSoundHandsBackTheSourceThatPlays() {
		SoundObject shield = Audio.PlaySoundInGroup("Effects", "Shield");
		// While Shield plays, asking for it again returns the same SoundObject. After Stop it
		// reads false with no step run.
		Assert.Same(shield, Audio.PlaySoundInGroup("Effects", "Shield"));
		shield.Stop();
		Assert.False(shield);
	}

	[Fact]
	public void UnknownNamesAndMissingClipsLogAndGiveNull() {
		// Every failure returns null instead of throwing. The captured log names the group and
		// sound for an unknown one, and the path for a clip that fails to load.
		string log = GameFixture.Log(() => {
			Assert.Null(Audio.PlaySoundInGroup("Effects", "Nope"));
			Assert.Null(Audio.PlaySoundInGroup("Nope", "Rocket"));
			Assert.Null(new AudioManager.Sound("Lost", AudioManager.SoundType.SoundFX) { path = "Sounds/Lost" }.Play(false, 0f));
		});
		Assert.Contains("Failed to play Effects Nope", log);
		Assert.Contains("Failed to load Sounds/Lost", log);
	}

	[Fact]
	public void PausedEffectKeepsItsPlaceUntilResumed() {
		SoundObject explosion = Audio.PlaySoundInGroup("Effects", "Explosion");
		Engine.Run(0.5f);
		explosion.Pause();
		Engine.Run(2f);
		Assert.True(explosion.IsPaused);
		// The playback time stays near 0.5 s through two seconds of pause. After UnPause the sound
		// ends between 1.4 and 1.6 s later.
		Assert.InRange(explosion.audio.time, 0.49f, 0.51f);
		explosion.UnPause();
		Engine.Run(1.4f);
		Assert.True(explosion.audio.isPlaying);
		Engine.Run(0.2f);
		Assert.False(explosion);
	}

	[Fact]
	public void PauseAndStopWithAFadeRampTheVolumeFirst() {
		SoundObject explosion = Audio.PlaySoundInGroup("Effects", "Explosion");
		// Pause(0.4f) ramps down first: the sound is still playing at 0.2 s and paused by 0.5 s.
		// Stop(0.4f) likewise lowers the volume midway at 0.2 s and removes the object by 0.5 s.
		explosion.Pause(0.4f);
		Engine.Run(0.2f);
		Assert.True(explosion.audio.isPlaying);
		Engine.Run(0.3f);
		Assert.True(explosion.IsPaused);
		explosion.UnPause();
		Engine.Run(0.5f);
		Assert.Equal(1f, explosion.audio.volume);
		explosion.Stop(0.4f);
		Engine.Run(0.2f);
		Assert.InRange(explosion.audio.volume, 0.1f, 0.9f);
		Engine.Run(0.3f);
		Assert.False(explosion);
	}

	[Fact]
	public void PausingAllEffectsLetsTheMusicPlay() {
		SoundObject rocket = Audio.PlaySoundInGroup("Effects", "Rocket");
		SoundObject music = Audio.GetSound("Music", "Track2").Play(false, 0f);
		// Only sound effects pause, so music started through GetSound keeps playing. UnPause takes
		// effect with no step.
		Audio.PauseAllSoundFX();
		Engine.Run(0.1f);
		Assert.True(rocket.IsPaused);
		Assert.True(music.audio.isPlaying);
		Audio.UnPauseAllSoundFX();
		Assert.True(rocket.audio.isPlaying);
		rocket.Stop();
		music.Stop();
	}

	[Fact]
	public void VolumeAndMuteReachPlayingAndLaterSounds() {
		SoundObject rocket = Audio.PlaySoundInGroup("Effects", "Rocket");
		InstancesManager.Settings.soundVolume = 0.3f;
		InstancesManager.Settings.soundEnabled = false;
		// ApplySound pushes both volume and mute to the rocket already playing as well as to
		// sounds started later.
		InstancesManager.Settings.ApplySound();
		SoundObject later = Audio.PlaySoundInGroup("Effects", "Explosion");
		Assert.Equal(0.3f, rocket.audio.volume);
		Assert.True(rocket.audio.mute);
		Assert.Equal(0.3f, later.audio.volume);
		Assert.True(later.audio.mute);
		InstancesManager.Settings.soundVolume = 1f;
		InstancesManager.Settings.soundEnabled = true;
		InstancesManager.Settings.ApplySound();
		Assert.False(rocket.audio.mute);
		rocket.Stop();
		later.Stop();
	}

	[Fact]
	public void GroupsListSortAndMakePlaylists() {
		// GetNames maps each group name to its sound names.
		Assert.Equal(new[] { "Track1", "Track2", "Track3" }, Audio.GetNames()["Music"]);
		AudioManager.SoundGroup effects = Audio.GetGroup("Effects");
		Assert.Equal(new[] { "Explosion", "Rocket", "Shield" }, effects.GetSortedSoundsByName().Select(s => s.name));
		Assert.Same(effects.GetSound("Rocket"), Audio.GetSound("Effects", "Rocket"));
		Assert.Null(Audio.GetSound("Nope", "Rocket"));
		// The random playlist holds every sound of the group, in any order.
		AudioManager.Playlist random = effects.CreateRandomPlaylist();
		Assert.Equal(effects.sounds.OrderBy(s => s.name), random.Tracks.OrderBy(s => s.name));
		// The type argument filters the tracks: Effects has no Music sounds, so its list is empty,
		// while all three Music tracks pass.
		Assert.Empty(effects.CreatePlaylist(AudioManager.SoundType.Music).Tracks);
		Assert.Equal(3, Audio.GetGroup("Music").CreateRandomPlaylist(AudioManager.SoundType.Music).Tracks.Count);
	}

	[Fact]
	public void CleanUpReleasesTheClipsOfSilentSoundsButNotImmortalOnes() {
		AudioManager.Sound rocket = Audio.GetSound("Effects", "Rocket");
		// A stopped sound keeps its clip until CleanUp releases it, unless the sound is immortal.
		rocket.Play(false, 0f).Stop();
		Assert.NotNull(rocket.clip);
		Audio.CleanUp();
		Assert.Null(rocket.clip);
		rocket.immortal = true;
		rocket.Play(false, 0f).Stop();
		Audio.CleanUp();
		// immortal is cleared before the assertion, so a failure can't leave it set for later
		// tests.
		rocket.immortal = false;
		Assert.NotNull(rocket.clip);
	}

	[Fact]
	public void SoundPlayerFadesItsSoundInAndOutOnStopSound() {
		GameObject go = new GameObject("Player");
		SoundPlayer player = go.AddComponent<SoundPlayer>();
		player.SoundGroupName = "Effects";
		player.SoundName = "Explosion";
		player.TimeFadeIn = 0.4f;
		player.TimeFadeOut = 0.4f;
		Engine.Step();
		// After a step the player has started Explosion, found by scanning the SoundObjects, in
		// FadeIn because TimeFadeIn is set.
		SoundObject sound = Object.FindObjectsOfType<SoundObject>().Single(s => s.sound.name == "Explosion");
		Assert.Equal(AudioManager.SoundState.FadeIn, sound.curState);
		// With a 0.4 s fade-out, the object is gone within 0.5 s of the StopSound message.
		go.SendMessage("StopSound");
		Engine.Run(0.5f);
		Assert.False(sound);
		Object.Destroy(go);
	}

	[Fact]
	public void PreloaderLoadsItsSoundsOnceALevelHasLoaded() {
		GameObject go = new GameObject("Preloader");
		// The preloader must outlive the level load it waits for.
		Object.DontDestroyOnLoad(go);
		go.AddComponent<SoundsPreloader>().soundsToPreload.Add(new PlaylistContainer.Sound { Group = "Effects", Name = "Rocket" });
		AudioManager.Sound rocket = Audio.GetSound("Effects", "Rocket");
		InstancesManager.LevelsManager.GoToLevel("GameScene", LevelsManager.LoadType.LoadLevel);
		// The clip is still null straight after GoToLevel and loaded after one step, once the
		// level has loaded.
		Assert.Null(rocket.clip);
		Engine.Step();
		Assert.NotNull(rocket.clip);
		Object.Destroy(go);
		Engine.Step();
	}
}

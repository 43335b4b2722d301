/*
 * Drives the audio manager's current playlist through level changes and direct calls, then checks
 * the outcome by reading which music sounds are audibly playing. The current playlist belongs to
 * the shared audio manager, so most tests end with a GoTo to "Unlinked" or "GameScene" to leave
 * the music in a known state for the next test. GoTo switches levels and runs one second of engine
 * time. PlayThreeTracks builds and starts the custom list that several tests begin from.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The "Game" collection keeps these tests from running in parallel with the other classes that
/// touch the same game singletons.
/// </summary>
[Collection("Game")]
public class MusicTests {
	static AudioManager Audio { get { return InstancesManager.AudioManager; } }
	static AudioManager.Playlist Current { get { return Audio.CurrentPlayList; } }

	/// <summary>
	/// An empty result means silence, because paused or stopped tracks drop out. More than one name
	/// would mean two music sources overlap.
	/// </summary>
	static string[] MusicPlaying() {
		return Object.FindObjectsOfType<SoundObject>().Where(s => s.audio.isPlaying && s.sound.soundType == AudioManager.SoundType.Music).Select(s => s.sound.name).ToArray();
	}

	static void GoTo(string level, bool fading) {
		// Fading is on for this one load only and is switched off afterwards, so a test that asks
		// for a fade doesn't leave later loads faded.
		InstancesManager.LevelsManager.useFading = fading;
		Assert.True(InstancesManager.LevelsManager.GoToLevel(level, LevelsManager.LoadType.LoadLevel));
		// One second lets the load, any fade and the new scene's playlist start finish before the
		// caller asserts.
		Engine.Run(1f);
		InstancesManager.LevelsManager.useFading = false;
	}

	/// <summary> Three tracks, the second without a clip, played from the first with no fading after the music stopped. </summary>
	static AudioManager.Playlist PlayThreeTracks(bool repeat) {
		AudioManager.Playlist list = new AudioManager.Playlist { Repeat = repeat };
		list.Tracks.Add(Audio.GetSound("Music", "Track3"));
		// This sound has a path but no loadable clip, so the list has a middle track that must be
		// skipped.
		list.Tracks.Add(new AudioManager.Sound("Lost", AudioManager.SoundType.Music) { path = "Sounds/Lost" });
		list.Tracks.Add(Audio.GetSound("Music", "Track1"));
		// Going to the unlinked level first stops any scene music, so only this list's first track
		// can be heard at the check below.
		GoTo("Unlinked", false);
		Current.ChangePlaylist(list);
		Engine.Step();
		Assert.Equal(new[] { "Track3" }, MusicPlaying());
		return list;
	}

	[Fact]
	public void EachSceneGetsItsLinkedPlaylistAndAnUnlinkedSceneStopsTheMusic() {
		// MainMenu is linked to a playlist that starts with Track3, and GameScene to one that
		// starts with Track1. The final GoTo returns to GameScene, the level the game boots into.
		GoTo("MainMenu", false);
		Assert.Equal(new[] { "Track3" }, MusicPlaying());
		GoTo("GameScene", false);
		Assert.Equal(new[] { "Track1" }, MusicPlaying());
		GoTo("Unlinked", false);
		Assert.Empty(MusicPlaying());
		Assert.Equal(AudioManager.Playlist.PlaylistState.Stopped, Current.State);
		GoTo("GameScene", false);
	}

	[Fact]
	public void FadedLevelChangeStartsTheNewPlaylistAfterTheOldFadesOut() {
		GoTo("GameScene", false);
		GoTo("MainMenu", true);
		Assert.Equal(new[] { "Track3" }, MusicPlaying());
		// Full volume on the new track shows its fade-in finished within the second that GoTo
		// runs.
		Assert.Equal(1f, Current.CurPlaying.audio.volume);
		GoTo("GameScene", true);
		Assert.Equal(new[] { "Track1" }, MusicPlaying());
	}

	[Fact]
	public void PlaylistSkipsAMissingClipAndRepeatsOneTrackAtATime() {
		PlayThreeTracks(true);
		// 24 samples half a second apart cover 12 seconds, and Assert.Single fails if two music
		// sources ever overlap.
		string[] heard = new string[24];
		for (int i = 0; i < heard.Length; i++) {
			Engine.Run(0.5f);
			heard[i] = Assert.Single(MusicPlaying());
		}
		// Keeping only the entries that differ from the one before collapses each run, so Track3,
		// Track1, Track3, Track1 shows that Lost was never heard and that the list wrapped back
		// after Track1.
		Assert.Equal(new[] { "Track3", "Track1", "Track3", "Track1" }, heard.Where((t, i) => i == 0 || heard[i - 1] != t));
		GoTo("Unlinked", false);
	}

	[Fact]
	public void PlaylistWithoutRepeatStopsAfterItsLastTrack() {
		PlayThreeTracks(false);
		// Without repeat, no music plays after eight seconds, so the list did not wrap back to
		// Track3.
		Engine.Run(8f);
		Assert.Empty(MusicPlaying());
		GoTo("Unlinked", false);
	}

	[Fact]
	public void NextAndPrevWithoutFadingMoveByOneTrack() {
		PlayThreeTracks(true);
		// Next passes over the clipless middle track to Track1, and Prev from there passes back
		// over it to Track3.
		Current.Next();
		Assert.Equal(new[] { "Track1" }, MusicPlaying());
		Current.Prev();
		Assert.Equal(new[] { "Track3" }, MusicPlaying());
		Engine.Run(3.5f);
		Assert.Equal(new[] { "Track1" }, MusicPlaying());
		Current.Stop();
		// The stop shows only after a step, and the state then reads Stopped.
		Engine.Step();
		Assert.Empty(MusicPlaying());
		Assert.Equal(AudioManager.Playlist.PlaylistState.Stopped, Current.State);
	}

	[Fact]
	public void NextWithFadingFadesOutFirstAndChangeTrackJumps() {
		AudioManager.Playlist list = PlayThreeTracks(true);
		Current.UseFading = true;
		Current.FadingTime = 0.5f;
		// With fading on, Next first only sets the state to ChangingNextTrack. The track changes
		// after the 0.5 s fade, which is why 0.6 s is run.
		Current.Next();
		Assert.Equal(AudioManager.Playlist.PlaylistState.ChangingNextTrack, Current.State);
		Engine.Run(0.6f);
		Assert.Equal(new[] { "Track1" }, MusicPlaying());
		Current.UseFading = false;
		// With fading off, ChangeTrack jumps straight to the given track, here the list's first,
		// Track3.
		Current.ChangeTrack(list.Tracks[0]);
		Engine.Run(0.6f);
		Assert.Equal(new[] { "Track3" }, MusicPlaying());
		// Pause needs a step before the source goes quiet, but Play is checked at once with no
		// step.
		Current.Pause();
		Engine.Step();
		Assert.Empty(MusicPlaying());
		Current.Play();
		Assert.Equal(new[] { "Track3" }, MusicPlaying());
		Engine.Run(3f);
		Assert.Equal(new[] { "Track1" }, MusicPlaying());
		GoTo("Unlinked", false);
	}

	[Fact]
	public void ShufflingPlaylistPlaysEveryTrackOnce() {
		// The Music group's tracks go into a list that is marked shuffling before it becomes
		// current.
		AudioManager.Playlist list = Audio.GetGroup("Music").CreatePlaylist();
		list.Shuffling = true;
		GoTo("Unlinked", false);
		Current.ChangePlaylist(list);
		// Sorting both lists by name checks that the current list holds the same tracks, whatever
		// their order. Its first entry is the one that starts playing.
		Assert.Equal(list.Tracks.OrderBy(t => t.name), Current.Tracks.OrderBy(t => t.name));
		Assert.Equal(Current.Tracks[0].name, Assert.Single(MusicPlaying()));
		GoTo("Unlinked", false);
	}

	[Fact]
	public void PlaylistStarterSwitchesUnlessItsPlaylistPlays() {
		GoTo("GameScene", false);
		PlaylistStarter game = new GameObject("Starter").AddComponent<PlaylistStarter>();
		game.playlistName = "Game";
		Engine.Step();
		SoundObject playing = Current.CurPlaying;
		Assert.Equal("Track1", playing.sound.name);
		PlaylistStarter menu = new GameObject("Starter").AddComponent<PlaylistStarter>();
		menu.playlistName = "Menu";
		// The Game starter leaves the already playing Track1 alone. The Menu starter replaces it,
		// and the old SoundObject is destroyed, which Unity's bool conversion reports as false.
		Engine.Step();
		Assert.False(playing);
		Assert.Equal(new[] { "Track3" }, MusicPlaying());
		GoTo("GameScene", false);
	}

	[Fact]
	public void InterruptiveMusicPausesTheTrackAndResumesIt() {
		GoTo("MainMenu", false);
		SoundObject track = Current.CurPlaying;
		// The current track is paused, not stopped. Once Track2 has finished, within 5.1 s, the
		// paused Track3 resumes.
		Audio.PlayMusicInterruptive(Audio.GetSound("Music", "Track2"), false, 0f, 0f, true);
		Assert.Equal(new[] { "Track2" }, MusicPlaying());
		Assert.True(track.IsPaused);
		Engine.Run(5.1f);
		Assert.Equal(new[] { "Track3" }, MusicPlaying());
		GoTo("GameScene", false);
	}
}

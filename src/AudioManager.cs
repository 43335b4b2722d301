/*
 * Keeps named groups of sounds; each sound loads its clip from Resources when it is first played
 * and creates a GameObject with an AudioSource and a SoundObject for every playback. Each Sound
 * tracks its live SoundObjects, so volume, mute and pause changes also reach sounds that are
 * already playing; the manager passes these calls to every group, filtered by SoundType. Init must
 * run before anything else: it creates the current Playlist, preloads flagged sounds, builds the
 * PlaylistContainer's playlists and applies saved settings. Playlist is a small state machine that
 * advances when a SoundObject raises SoundFinished, and level changes stop or swap it through the
 * scene-to-playlist links.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class AudioManager : MonoBehaviour, ICoreManager {
	
	public enum SoundType {
		Music,
		SoundFX
	}
	
	public enum SoundState {
		None,
		FadeIn,
		Playing,
		Paused,
		FadeOut
	}
	
	/// <summary>
	/// One configured sound: where its clip lives in Resources, its type and flags, and the
	/// SoundObjects currently created from it. CompareTo orders by name, which
	/// GetSortedSoundsByName relies on.
	/// </summary>
	[Serializable]
	public class Sound : System.IComparable<Sound>{
		public string name = "NewSound";
		public SoundType soundType = SoundType.SoundFX;
		public string path = string.Empty;
		/// <summary>
		/// Not serialized; Play or Preload fills it from path, and CleanUp may release it again
		/// unless the sound is immortal.
		/// </summary>
		[NonSerialized]
		public AudioClip clip = null;
		protected float _volume = 1f;
		public bool loop = false;
		public bool singleton = false;
		public bool preloaded = false;
		public bool immortal = false;
		
		/// <summary>
		/// SoundObjects spawned by Play; entries leave through OnPlayingSourceDestroyed or CleanUp.
		/// </summary>
		protected List<SoundObject> playingSources = null;
		
		public Sound() {
			playingSources = new List<SoundObject>();
		}
		
		public Sound(string sname, SoundType stype) : this() {
			this.name = sname;
			this.soundType = stype;
		}
		
		protected bool _muted = false;
		
		public float volume { 
			get { return _volume; } 
			set {
				// Acts only on a real change, and sets toVolume as well as the live volume, so a
				// fade in progress heads for the new level instead of the old one.
				if(_volume != value) {
					for(int i = 0; i < playingSources.Count; i++) {
						if(playingSources[i].audio != null) {
							playingSources[i].audio.volume = value;
							playingSources[i].toVolume = value;
						}
					}
					_volume = value;
				}
			}
		}
		
		public bool muted {
			get { return _muted; }
			set {
				if(_muted != value) {
					for(int i = 0; i < playingSources.Count; i++) {
						if(playingSources[i].audio != null) {
							playingSources[i].audio.mute = value;
						}
					}
					_muted = value;
				}
			}
		}
		
		public SoundObject Play (bool fade, float fadeTime){
			// A singleton never overlaps itself: while any instance is playing, the first tracked
			// SoundObject is returned instead of creating a new one.
			if(singleton && isAnyPlaying()) {
				return playingSources[0];
			}
			
			if(clip == null) {
				clip = Resources.Load<AudioClip>(path);
			}
			
			// The clip could not be loaded: this logs and returns null, so every caller has to
			// null-check the result.
			if(clip == null) {
				Debug.Log("Failed to load " + path);
				return null;
			}
			
			GameObject go = new GameObject("Sound" + name);
			go.transform.position = InstancesManager.AudioManager.transform.position;
			
			AudioSource auds = go.AddComponent<AudioSource>();
			auds.clip = clip;
			auds.loop = loop;
			// The starting volume and mute come from the global settings for the type, not from
			// this sound's volume. Music gets top priority (0) and survives scene loads; effect
			// objects stay in the current scene.
			switch(soundType) {
				case SoundType.Music:
					auds.volume = InstancesManager.Settings.musicVolume;
					auds.mute = !InstancesManager.Settings.musicEnabled;
					auds.priority = 0;
					GameObject.DontDestroyOnLoad(go);
					break;
				case SoundType.SoundFX:
					auds.volume = InstancesManager.Settings.soundVolume;
					auds.mute = !InstancesManager.Settings.soundEnabled;
					break;
			}
			SoundObject sObj = go.AddComponent<SoundObject>();
			sObj.sound = this;
			sObj.useFading = fade;
			sObj.fadeTime = fadeTime;
			// With fading, the settings volume becomes the target in toVolume and the source
			// starts at 0.
			if(fade) {
				sObj.toVolume = auds.volume;
				auds.volume = 0f;
			}
			auds.Play();
			playingSources.Add(sObj);
			
			sObj.Init();
			return sObj;
		}
		
		public bool isAnyPlaying() {
			for(int i = 0; i < playingSources.Count; i++) {
				if(playingSources[i].audio.isPlaying) {
					return true;
				}
			}
			return false;
		}
		
		public void PauseAll() {
			for(int i = 0; i < playingSources.Count; i++) {
				if(playingSources[i].audio != null && playingSources[i].audio.isPlaying) {
					playingSources[i].Pause();
				}
			}
		}
		
		public void UnPauseAll() {
			for(int i = 0; i < playingSources.Count; i++) {
				if(playingSources[i].IsPaused) {
					playingSources[i].UnPause();
				}
			}
		}
		
		public void OnPlayingSourceDestroyed(SoundObject source) {
			playingSources.Remove(source);
		}
		
		/// <summary>
		/// First pass removes SoundObjects that Unity reports as destroyed, and advances i only
		/// when nothing was removed at that index. Once no sources remain and the sound is not
		/// immortal, the clip is released, so the next Play loads it again.
		/// </summary>
		public void CleanUp() {
			int i = 0;
			while(i < playingSources.Count) {
				if(playingSources[i] == null) {
					playingSources.RemoveAt(i);
				} else {
					i++;
				}
			}
			while(i < playingSources.Count) {
				if(playingSources[i].audio != null && !playingSources[i].audio.isPlaying) {
					playingSources[i].DestroySound();
				} else {
					i++;
				}
			}
			if(playingSources.Count == 0 && !immortal) {
				clip = null;
			}
		}
		
		public void Preload() {
			if(clip == null) {
				clip = Resources.Load<AudioClip>(path);
			}
		}
		
		/// <summary>
		/// Called by AudioManager.Init for each sound; loads the clip up front only for sounds
		/// marked preloaded.
		/// </summary>
		public void OnDeserialized() {
			if(preloaded) {
				Preload();
			}
		}
		
		/// <summary>
		/// Tells each live SoundObject that the manager is going away, then forgets them and the
		/// clip.
		/// </summary>
		public void OnDestroy() {
			for(int i = 0; i < playingSources.Count; i++) {
				playingSources[i].OnManagerDestroyed();
			}
			playingSources.Clear();
			clip = null;
		}
		
		public int CompareTo(Sound other) {
			return name.CompareTo(other.name);
		}
	}
	
	/// <summary>
	/// A named collection of Sounds; most members pass a call on to each sound, often filtered by
	/// SoundType.
	/// </summary>
	[Serializable]
	public class SoundGroup {
		public Sound [] sounds;
		public string name = "NewGroup";
		
		public SoundGroup(string grname) {
			this.name = grname;
		}
		
		public void AddSound(Sound snd) {
			// Grows the array by one on each call, e.g. 3 sounds become 4 with snd last; a null
			// array counts as empty.
			int cnt = sounds != null ? sounds.Length : 0;
			Sound [] arr = new Sound[cnt + 1];
			if(cnt > 0) {
				sounds.CopyTo(arr, 0);
			}
			arr[arr.Length - 1] = snd;
			sounds = arr;
		}
		
		public Sound GetSound(string soundName) {
			// Linear search by exact name; the first match wins, and the result is null when
			// nothing matches.
			for(int i = 0; i < sounds.Length; i++) {
				if(sounds[i].name == soundName) return sounds[i];
			}
			return null;
		}
		
		public bool isAnyPlaying() {
			for(int i = 0; i < sounds.Length; i++) {
				if(sounds[i].isAnyPlaying()) {
					return true;
				}
			}
			return false;
		}
		
		public void CleanUp() {
			for(int i = 0; i < sounds.Length; i++) {
				sounds[i].CleanUp();
			}
		}
		
		public void SetVolume(SoundType stype, float volume) {
			for(int i = 0; i < sounds.Length; i++) {
				if(sounds[i].soundType == stype) {
					sounds[i].volume = volume;
				}
			}
		}
		
		public void Mute(SoundType stype, bool mute) {
			for(int i = 0; i < sounds.Length; i++) {
				if(sounds[i].soundType == stype) {
					sounds[i].muted = mute;
				}
			}
		}
		
		/// <summary>
		/// The playlist holds the same Sound references as the group, not copies.
		/// </summary>
		public Playlist CreatePlaylist(SoundType stype) {
			Playlist pList = new Playlist();
			for(int i = 0; i < sounds.Length; i++) {
				if(sounds[i].soundType == stype) {
					pList.Tracks.Add(sounds[i]);
				}
			}
			return pList;
		}
		
		public Playlist CreatePlaylist() {
			Playlist pList = new Playlist();
			pList.Tracks.AddRange(sounds);
			return pList;
		}
		
		public Playlist CreateRandomPlaylist(SoundType stype) {
			List<Sound> allTracks = new List<Sound>();
			for(int i = 0; i < sounds.Length; i++) {
				if(sounds[i].soundType == stype) {
					allTracks.Add(sounds[i]);
				}
			}
			Playlist pList = new Playlist();
			// Draws random indices until each matching sound has been added once; Contains rejects
			// repeats, so n tracks end up in a random order of all n.
			while(pList.Tracks.Count < allTracks.Count) {
				Sound nextTrack = allTracks[UnityEngine.Random.Range(0, allTracks.Count)];
				if(!pList.Tracks.Contains(nextTrack)) {
					pList.Tracks.Add(nextTrack);
				}
			}
			return pList;
		}
		
		public Playlist CreateRandomPlaylist() {
			Playlist pList = new Playlist();
			while(pList.Tracks.Count < sounds.Length) {
				Sound nextTrack = sounds[UnityEngine.Random.Range(0, sounds.Length)];
				if(!pList.Tracks.Contains(nextTrack)) {
					pList.Tracks.Add(nextTrack);
				}
			}
			return pList;
		}
		
		/// <summary>
		/// Sorts a copy, so the group's own order is untouched; the order comes from
		/// Sound.CompareTo, by name.
		/// </summary>
		public Sound [] GetSortedSoundsByName() {
			Sound [] sortedSounds = new Sound[sounds.Length];
			sounds.CopyTo(sortedSounds, 0);
			System.Array.Sort(sortedSounds);
			return sortedSounds;
		}
		
		/// <summary>
		/// Only SoundFX are paused here; music keeps playing.
		/// </summary>
		public void PauseAll() {
			for(int i = 0; i < sounds.Length; i++) {
				if(sounds[i].soundType == SoundType.SoundFX) {
					sounds[i].PauseAll();
				}
			}
		}
		
		public void UnPauseAll() {
			for(int i = 0; i < sounds.Length; i++) {
				if(sounds[i].soundType == SoundType.SoundFX) {
					sounds[i].UnPauseAll();
				}
			}
		}
		
		public void OnDestroy() {
			for(int i = 0; i < sounds.Length; i++) {
				sounds[i].OnDestroy();
			}
		}
	}
	
	
	public SoundGroup [] soundGroups;
	
	public AudioManager.Playlist CurrentPlayList { 
		get { return currentPlayList;}
		set { currentPlayList = value;} 
	}
	
	protected AudioManager.Playlist currentPlayList;
	
	[NonSerialized]
	public PlaylistContainer PlaylistContainer;
	[NonSerialized]
	public SceneToPlaylistLinker PlaylistsLinker;
	
	/// <summary>
	/// The last volume passed to SetVolume for each type.
	/// </summary>
	protected float musicVolume;
	protected float soundVolume;
	
	/// <summary>
	/// The order matters here: sounds are preloaded before PlaylistContainer.Init turns track names
	/// into Sounds, and an AudioListener is added to this object only when the scene has none.
	/// Settings are applied next, and only then do level loads start triggering preloads.
	/// </summary>
	public virtual bool Init() {
		currentPlayList = new AudioManager.Playlist();
		
		for(int i = 0; i < soundGroups.Length; i++) {
			for(int k = 0; k < soundGroups[i].sounds.Length; k++) {
				soundGroups[i].sounds[k].OnDeserialized();
			}
		}
		PlaylistContainer = gameObject.GetComponent<PlaylistContainer>();
		PlaylistContainer.Init(this);
		PlaylistsLinker = gameObject.GetComponent<SceneToPlaylistLinker>();
		
		AudioListener [] aListeners = FindObjectsOfType<AudioListener>();
		if(aListeners == null || aListeners.Length == 0) {
			gameObject.AddComponent<AudioListener>();
		}
		SetVolume(SoundType.Music, InstancesManager.Settings.musicVolume);
		SetVolume(SoundType.SoundFX, InstancesManager.Settings.soundVolume);
		
		EnableSound(SoundType.Music, InstancesManager.Settings.musicEnabled);
		EnableSound(SoundType.SoundFX, InstancesManager.Settings.soundEnabled);
		
		LevelsManager.OnLevelLoaded += OnLevelLoaded;
		
		return true;
	}
	
	/// <summary>
	/// After each level load, preloads the sounds listed by a SoundsPreloader in the scene; entries
	/// that match no sound are skipped.
	/// </summary>
	private void OnLevelLoaded(string level) {
		if(SoundsPreloader.Instance != null) {
			for(int i = 0; i < SoundsPreloader.Instance.soundsToPreload.Count; i++) {
				PlaylistContainer.Sound pSound = SoundsPreloader.Instance.soundsToPreload[i];
				Sound snd = GetSound(pSound.Group, pSound.Name);
				if(snd != null) {
					snd.Preload();
				}
			}
		}
	}
	
	public void CleanUp() {
		for(int i = 0; i < soundGroups.Length; i++) {
			soundGroups[i].CleanUp();
		}
	}
	
	public SoundGroup GetGroup(string name) {
		for(int i = 0; i < soundGroups.Length; i++) {
			if(soundGroups[i].name == name) {
				return soundGroups[i];
			}
		}
		return null;
	}
	
	public Sound GetSound(string groupName, string soundName) {
		SoundGroup group = GetGroup(groupName);
		if(group != null) {
			return group.GetSound(soundName);
		}
		return null;
	}
	
	/// <summary>
	/// Logs only when the group exists but the sound does not; an unknown group returns null
	/// without a message.
	/// </summary>
	public SoundObject PlaySoundInGroup(string groupName, string soundName, bool fade, float fadeTime) {
		SoundGroup group = GetGroup(groupName);
		if(group != null) {
			Sound snd = group.GetSound(soundName);
			if(snd != null) {
				return snd.Play(fade, fadeTime);
			} else {
				Debug.Log("Failed to play " + groupName + " " + soundName);
			}
		}
		return null;
	}
	
	public SoundObject PlaySoundInGroup(string groupName, string soundName) {
		return PlaySoundInGroup(groupName, soundName, false, 0.0f);
	}
	
	public void PauseAllSoundFX() {
		for(int i = 0; i < soundGroups.Length; i++) {
			soundGroups[i].PauseAll();
		}
	}
	
	public void UnPauseAllSoundFX() {
		for(int i = 0; i < soundGroups.Length; i++) {
			soundGroups[i].UnPauseAll();
		}
	}
	
	
	public void SetVolume(SoundType stype, float volume) {
		for(int i = 0; i < soundGroups.Length; i++) {
			soundGroups[i].SetVolume(stype, volume);
		}
		switch(stype) {
			case SoundType.Music:
				musicVolume = volume;
				break;
			case SoundType.SoundFX:
				soundVolume = volume;
				break;
		}
	}
	
	public void EnableSound(SoundType stype, bool enable) {
		for(int i = 0; i < soundGroups.Length; i++) {
			// Enabling a type means unmuting it, so the flag is inverted.
			soundGroups[i].Mute(stype, !enable);
		}
	}
	
	/// <summary>
	/// Maps each group name to its sound names; a later group whose name has already been seen is
	/// ignored.
	/// </summary>
	public Dictionary<string, List<string>> GetNames() {
		Dictionary<string,List<string>> names = new Dictionary<string,List<string>>();
		for(int i = 0; i < soundGroups.Length; i++) {
			List<string> allMusic = new List<string>();
			for(int k = 0; k < soundGroups[i].sounds.Length; k++) {
				allMusic.Add(soundGroups[i].sounds[k].name);
			}
			if(!names.ContainsKey(soundGroups[i].name)) {
				names.Add(soundGroups[i].name, allMusic);
			}
		}
		return names;
	}
	
	public SoundObject PlayMusicInterruptive(Sound snd, bool fade, float fadeTime, float pauseFadeTime, bool resumePreviousMusic) {
		// Plays an accent over the playlist: the current track pauses over pauseFadeTime, and with
		// resumePreviousMusic it is unpaused when the accent finishes.
		if(currentPlayList.CurPlaying != null) {
			currentPlayList.CurPlaying.Pause(pauseFadeTime);
		}
		SoundObject sObj = snd.Play(fade, fadeTime);
		if(sObj != null && resumePreviousMusic) {
			sObj.SoundFinished += OnAccentFinished;
		}
		// The handler removes itself once it has run or once the sound has finished.
		LevelsManager.OnLevelStartEndingDelegate stopOnLevelEnd = null;
		stopOnLevelEnd = delegate() {
			LevelsManager.OnLevelStartEnding -= stopOnLevelEnd;
			if(sObj != null) {
				if(fade) sObj.Stop(fadeTime);
				else sObj.Stop();
			}
		};
		LevelsManager.OnLevelStartEnding += stopOnLevelEnd;
		if(sObj != null)
			sObj.SoundFinished += (sender, sound) => LevelsManager.OnLevelStartEnding -= stopOnLevelEnd;
		return sObj;
	}
	
	/// <summary>
	/// Unsubscribes first, so it runs only once per accent.
	/// </summary>
	private void OnAccentFinished(SoundObject sender, Sound sound) {
		sender.SoundFinished -= OnAccentFinished;
		if(currentPlayList.CurPlaying != null) {
			currentPlayList.CurPlaying.UnPause();
		}
	}
	
	public void PreparePlaylistForNextLevel(string nextLevelName, bool useFading, float fadingTime) {
		// Stops the current playlist before a level change unless every track of the next level's
		// playlist is already in it, so shared music carries on across the load. If no playlist is
		// found, the music stops.
		if(PlaylistsLinker == null || PlaylistContainer == null)
			return;
		AudioManager.Playlist pl = PlaylistContainer.GetPlaylist(PlaylistsLinker.GetPlaylist(nextLevelName));
		if(pl == null || !CurrentPlayList.ContainsPlaylist(pl)) {
			if(useFading) {
				CurrentPlayList.FadingTime = fadingTime;
				CurrentPlayList.UseFading = true;
			} else {
				CurrentPlayList.UseFading = false;
			}
			CurrentPlayList.Stop();
		}
	}
	
	/// <summary>
	/// A Stopped playlist, or one still fading out to stop, switches to the level's list; a Paused
	/// or Playing one just resumes what it had.
	/// </summary>
	public void SwitchPlaylistToCurrentLevel(string levelName, bool useFading, float fadingTime) {
		if(PlaylistsLinker == null || PlaylistContainer == null)
			return;
		AudioManager.Playlist pl = PlaylistContainer.GetPlaylist(PlaylistsLinker.GetPlaylist(levelName));
		if(pl == null) {
			CurrentPlayList.Stop();
		} else {
			switch(CurrentPlayList.State) {
				// ChangePlaylist calls Play when the state is Stopped and Next otherwise, so a
				// track that is still fading out is not waited for.
				case Playlist.PlaylistState.WaitingForStop:
				case Playlist.PlaylistState.Stopped:
					if(useFading) {
						CurrentPlayList.FadingTime = fadingTime;
						CurrentPlayList.UseFading = true;
					} else {
						CurrentPlayList.UseFading = false;
					}
					CurrentPlayList.ChangePlaylist(pl);
					break;
				case Playlist.PlaylistState.Paused:
					CurrentPlayList.Play();
					break;
				case Playlist.PlaylistState.Playing:
					if(CurrentPlayList.CurPlaying != null) {
						CurrentPlayList.CurPlaying.UnPause();
					}
					break;
			}
		}
	}
	
	/// <summary>
	/// Unsubscribes from level loads, then releases every sound and the live playlist.
	/// </summary>
	private void OnDestroy() {
		LevelsManager.OnLevelLoaded -= OnLevelLoaded;
		for(int i = 0; i < soundGroups.Length; i++) {
			soundGroups[i].OnDestroy();
		}
		currentPlayList.OnDestroy();
	}
	
	/// <summary>
	/// A mutable ordered list of Sounds, played one at a time. State records why the current track
	/// is stopping, so OnTrackFinished knows whether to go to Stopped, advance, step back or, after
	/// a track ends on its own, move on.
	/// </summary>
	public class Playlist {
		public enum PlaylistState {
			None,
			Playing,
			Paused,
			Stopped,
			WaitingForStop,
			ChangingNextTrack,
			ChangingPrevTrack
		};
		
		public Playlist() {
			tracks = new List<Sound>();
		}
		
		protected List<Sound> tracks;
		
		public List<Sound> Tracks {
			get { return tracks;}
		}
		
		public bool Shuffling = false;
		protected AudioManager.Playlist.PlaylistState state = AudioManager.Playlist.PlaylistState.Stopped;
		public PlaylistState State {
			get { return state; }
		}
		
		public bool UseFading = true;
		public float FadingTime = 2f;
		
		public bool Repeat = true;
		
		/// <summary>
		/// Set by ChangeTrack; Next plays it once in place of the following track.
		/// </summary>
		protected Sound nextTrackToChange = null;
		
		protected SoundObject curPlaying;
		public SoundObject CurPlaying {
			get { return curPlaying;}
		}
		
		public void Play() {
			// Resuming from Paused keeps the same track. Otherwise play starts from the first
			// track, shuffled first when Shuffling is set, and the state stays as it was if that
			// track fails to load.
			if(state == PlaylistState.Paused && CurPlaying != null) {
				CurPlaying.UnPause();
				state = PlaylistState.Playing;
			} else if (tracks.Count > 0) {
				if(Shuffling) {
					Shuffle();
				}
				curPlaying = tracks[0].Play(UseFading, FadingTime);
				if(curPlaying != null) {
					curPlaying.SoundFinished += OnTrackFinished;
					state = PlaylistState.Playing;
				}
			}
		}
		
		public void Stop() {
			if(curPlaying != null) {
				// With fading, the state stays WaitingForStop until OnTrackFinished sees the fade
				// end and clears curPlaying.
				if(UseFading) {
					state = PlaylistState.WaitingForStop;
					curPlaying.Stop(FadingTime);
				} else {
					state = PlaylistState.Stopped;
					curPlaying.Stop();
				}
			} else {
				state = PlaylistState.Stopped;
			}
		}
		
		public void Pause() {
			Pause(false);
		}
		
		public void Pause(bool immediate) {
			if(CurPlaying != null && state == PlaylistState.Playing) {
				if(immediate) {
					// Immediate pauses with a fade time of 0; otherwise SoundObject's
					// parameterless Pause is used.
					CurPlaying.Pause(0f);
				} else {
					CurPlaying.Pause();
				}
				state = PlaylistState.Paused;
			}
		}
		
		/// <summary>
		/// While a track plays, this only stops it (with fading, starts the fade-out) and
		/// OnTrackFinished calls Next again to actually advance.
		/// </summary>
		public void Next() {
			if(state == PlaylistState.Playing && curPlaying != null) {
				if(UseFading) {
					curPlaying.Stop(FadingTime);
					state = PlaylistState.ChangingNextTrack;
					return;
				} else {
					state = PlaylistState.ChangingNextTrack;
					curPlaying.Stop();
					return;
				}
			}
			// On the second call, or the first when nothing is playing, a pending ChangeTrack
			// target takes priority. If it fails to load it stays pending and normal advancing
			// follows.
			if(nextTrackToChange != null) {
				curPlaying = nextTrackToChange.Play(UseFading, FadingTime);
				if(curPlaying != null) {
					curPlaying.SoundFinished += OnTrackFinished;
					state = PlaylistState.Playing;
					nextTrackToChange = null;
					return;
				}
			}
			// Tries each later track in order and skips any that fail to load, e.g. with tracks
			// [A,B,C], A current and B failing, C plays. Past the end, Play restarts the list only
			// when Repeat is set.
			if(curPlaying != null && tracks.Contains(curPlaying.sound)) {
				int cur = tracks.IndexOf(curPlaying.sound);
				for(int i = 1; cur + i < tracks.Count; i++) {
					Sound next = tracks[cur + i];
					curPlaying = next.Play(UseFading, FadingTime);
					if(curPlaying != null) {
						curPlaying.SoundFinished += OnTrackFinished;
						state = PlaylistState.Playing;
						return;
					}
				}
				if(Repeat) {
					Play();
				}
			} else if(Repeat || (curPlaying != null && !tracks.Contains(curPlaying.sound))) {
				Play();
			}
		}
		
		public void Prev() {
			if(state == PlaylistState.Playing && curPlaying != null) {
				if(UseFading) {
					curPlaying.Stop(FadingTime);
					state = PlaylistState.ChangingPrevTrack;
					return;
				} else {
					state = PlaylistState.ChangingPrevTrack;
					curPlaying.Stop();
					return;
				}
			}
			// Walks backwards from the current track, skipping tracks that fail to load; there is
			// no wrap-around to the end.
			if(curPlaying != null && tracks.Contains(curPlaying.sound)) {
				int cur = tracks.IndexOf(curPlaying.sound);
				for(int i = 1; cur - i >= 0; i++) {
					Sound next = tracks[cur - i];
					curPlaying = next.Play(UseFading, FadingTime);
					if(curPlaying != null) {
						curPlaying.SoundFinished += OnTrackFinished;
						state = PlaylistState.Playing;
						break;
					}
				}
			}
		}
		
		public void AddPlaylist(Playlist list) {
		}
		
		public void ChangeTrack(Sound next) {
			// Ignores tracks that are not in the list, and the track that is already playing.
			if(tracks.Contains(next) && (curPlaying == null || curPlaying.sound != next)) {
				nextTrackToChange = next;
				Next();
			}
		}
		
		/// <summary>
		/// Copies the other list's tracks and flags into this instance instead of replacing it, so
		/// references to CurrentPlayList stay valid.
		/// </summary>
		public void ChangePlaylist(Playlist list) {
			tracks.Clear();
			tracks.AddRange(list.Tracks);
			Repeat = list.Repeat;
			Shuffling = list.Shuffling;
			if(state == PlaylistState.Stopped) {
				Play();
			} else {
				Next();
			}
		}
		
		/// <summary>
		/// True when each track of list is also here, in any order; an empty list counts as
		/// contained.
		/// </summary>
		public bool ContainsPlaylist(Playlist list) {
			int cnt = 0;
			for(int i = 0; i < list.Tracks.Count; i++) {
				if(tracks.Contains(list.Tracks[i]))
				 	cnt++;
			}
			return cnt == list.Tracks.Count;
		}
		
		public bool IsPlaying(Playlist list) {
			if(curPlaying != null) {
				return list.Tracks.Contains(curPlaying.sound);
			}
			return false;
		}
		
		/// <summary>
		/// Draws random indices, drawing again for any already taken, until each track has been
		/// placed once.
		/// </summary>
		public void Shuffle() {
			List<Sound> newShuffledList = new List<Sound>();
			while(newShuffledList.Count < tracks.Count) {
				int random = UnityEngine.Random.Range(0, tracks.Count);
				while(newShuffledList.Contains(tracks[random])) {
					random = UnityEngine.Random.Range(0, tracks.Count);
				}
				newShuffledList.Add(tracks[random]);
			}
			tracks.Clear();
			tracks = newShuffledList;
		}
		
		public void OnTrackFinished(SoundObject sender, Sound sound) {
			sender.SoundFinished -= OnTrackFinished;
			// Sounds that are neither in the list nor current are ignored, e.g. an old track
			// finishing its fade after ChangePlaylist. When a track ends on its own in Playing,
			// the state is set to Stopped so Next skips its stop step and advances.
			if(tracks.Contains(sound) || (curPlaying != null && curPlaying.sound == sound)) {
				switch(state) {
					case PlaylistState.WaitingForStop:
						curPlaying = null;
						state = PlaylistState.Stopped;
						break;
					case PlaylistState.ChangingNextTrack:
						Next();
						break;
					case PlaylistState.ChangingPrevTrack:
						Prev();
						break;
					case PlaylistState.Playing:
						state = PlaylistState.Stopped;
						Next();
						break;
				}
			}
		}
		
		/// <summary>
		/// Tells the current SoundObject the manager is going away before destroying it.
		/// </summary>
		public void OnDestroy() {
			if(curPlaying != null) {
				curPlaying.OnManagerDestroyed();
				curPlaying.DestroySound();
			}
			curPlaying = null;
			tracks.Clear();
		}
	}
}

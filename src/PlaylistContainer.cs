/*
 * Holds serialized playlist definitions as group/name pairs. Once Init receives the AudioManager,
 * it resolves them into AudioManager.Playlist objects in the same order, so an index in
 * PlaylistsData matches the same index in Playlists.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class PlaylistContainer : MonoBehaviourEx {
	
	[System.Serializable]
	public class Sound {
		public string Name = string.Empty;
		public string Group = string.Empty;
		
		public Sound() {}
	}
	
	[System.Serializable]
	public class Playlist {
		public bool Shuffle = false;
		public string Name = string.Empty;
		public List<Sound> Tracks = new List<Sound>();
		public bool Loop = true;
		
		public Playlist() {}
	}
	
	public List<Playlist> PlaylistsData = null;
	
	[System.NonSerialized]
	public AudioManager.Playlist[] Playlists = null;
	
	[System.NonSerialized]
	protected AudioManager audioMgr = null;
	
	/// <summary>
	/// Must run before GetPlaylist; AudioManager.Init calls it.
	/// </summary>
	public void Init(AudioManager mgr) {
		audioMgr = mgr;
		Playlists = new AudioManager.Playlist[PlaylistsData.Count];
		for(int i = 0; i < PlaylistsData.Count; i++) {
			Playlists[i] = new AudioManager.Playlist();
			Playlists[i].Repeat = PlaylistsData[i].Loop;
			Playlists[i].Shuffling = PlaylistsData[i].Shuffle;
			for(int j = 0; j < PlaylistsData[i].Tracks.Count; j++) {
				Playlists[i].Tracks.Add(mgr.GetSound(PlaylistsData[i].Tracks[j].Group, PlaylistsData[i].Tracks[j].Name));
			}
		}
	}
	
	public AudioManager.Playlist GetPlaylist(string pname) {
		// "Current" is a reserved name for the manager's live playlist.
		if(pname == "Current") {
			return audioMgr.CurrentPlayList;
		}
		for(int i = 0; i < PlaylistsData.Count; i++) {
			if(PlaylistsData[i].Name == pname) {
				return Playlists[i];
			}
		}
		return null;
	}
	
	public string [] GetPlaylists() {
		string [] res = new string[PlaylistsData.Count];
		for(int i = 0; i < PlaylistsData.Count; i++) {
			res[i] = PlaylistsData[i].Name;
		}
		return res;
	}
	
	/// <summary>
	/// Names for a picker: "None" first, then each playlist, then "Current"; e.g. 2 playlists give
	/// 4 entries.
	/// </summary>
	public string [] GetPlaylistsNone() {
		string [] res = new string[PlaylistsData.Count + 2];
		res[0] = "None";
		for(int i = 1; i < PlaylistsData.Count + 1; i++) {
			res[i] = PlaylistsData[i - 1].Name;
		}
		res[res.Length - 1] = "Current";
		return res;
	}
}

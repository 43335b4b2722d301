/*
 * Maps levels to playlist names; each link stores a path and is matched by the file-name part of
 * that path.
 */
using UnityEngine;
using System.IO;

public class SceneToPlaylistLinker : MonoBehaviourEx {
	
	[System.Serializable]
	public class MusicLink {
		public string playlist;
		
		public string levelPath;
		
		public MusicLink(string path, string playlistName) {
			levelPath = path;
			playlist = playlistName;
		}
		
		public string LevelName {
			get {
				// E.g. a levelPath of "Levels/Forest" matches the level name "Forest".
				return Path.GetFileName(levelPath);
			}
		}
	}
	
	public MusicLink [] links;
	
	/// <summary>
	/// The first match wins; no match returns an empty string, not null.
	/// </summary>
	public string GetPlaylist(string levelName) {
		for(int i = 0; i < links.Length; i++) {
			if(links[i].LevelName == levelName) {
				return links[i].playlist;
			}
		}
		return string.Empty;
	}
	
	public MusicLink GetLink(string levelName) {
		for(int i = 0; i < links.Length; i++) {
			if(links[i].LevelName == levelName) {
				return links[i];
			}
		}
		return null;
	}
}

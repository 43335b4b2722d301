/*
 * On Start, switches the current playlist to the named one unless one of its tracks is already
 * playing.
 */
using UnityEngine;

public class PlaylistStarter : MonoBehaviourEx {
	
	public string playlistName = "Intro";
	
	private void Start() {
		AudioManager.Playlist plist = InstancesManager.AudioManager.PlaylistContainer.GetPlaylist(playlistName);
		if(plist != null && !InstancesManager.AudioManager.CurrentPlayList.IsPlaying(plist)) {
			InstancesManager.AudioManager.CurrentPlayList.ChangePlaylist(plist);
		}
	}
}

using System;
using UnityEngine;

/// <summary>
/// The host's part: puts Startup into the first scene, runs frames of simulated time, reports the
/// loaded scene and the music that plays, then quits through the game.
/// </summary>
public static class Program {
	public static void Main() {
		new GameObject("Startup").AddComponent<Startup>();

		string track = null;
		for (int second = 1; second <= 12; second++) {
			Engine.Run(1f);
			SoundObject playing = InstancesManager.AudioManager.CurrentPlayList.CurPlaying;
			string now = playing != null ? playing.sound.name : "none";
			if (now != track) Console.WriteLine("[{0,2}s] scene {1}, music: {2}", second, Application.loadedLevelName, now);
			track = now;
		}

		InstancesManager.Quit();
	}
}

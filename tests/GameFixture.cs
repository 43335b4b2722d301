using System;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>
/// Boots the game once from Startup, as the host does, with no saved preferences; the tests share it.
/// </summary>
public class GameFixture {
	public readonly string BootScene;
	public readonly string BootTrack;
	public readonly bool BootMusicPlays;

	public GameFixture() {
		File.Delete(PlayerPrefs.file);
		PlayerPrefs.Reload();
		new GameObject("Startup").AddComponent<Startup>();
		Engine.Run(1f);
		BootScene = Application.loadedLevelName;
		SoundObject music = InstancesManager.AudioManager.CurrentPlayList.CurPlaying;
		BootTrack = music.sound.name;
		BootMusicPlays = music.audio.isPlaying;
	}

	/// <summary> What the game logs while the action runs. </summary>
	public static string Log(Action action) {
		TextWriter output = Console.Out;
		StringWriter log = new StringWriter();
		Console.SetOut(log);
		try {
			action();
		} finally {
			Console.SetOut(output);
		}
		return log.ToString();
	}
}

[CollectionDefinition("Game")]
public class GameCollection : ICollectionFixture<GameFixture> {
}

/*
 * Checks what the shared fixture recorded at boot: the first scene, its playing music and track,
 * and two manager objects.
 */
using UnityEngine;
using Xunit;

[Collection("Game")]
public class StartupTests {
	readonly GameFixture game;

	public StartupTests(GameFixture game) {
		this.game = game;
	}

	[Fact]
	public void StartupLoadsGameSceneWithItsMusic() {
		Assert.Equal("GameScene", game.BootScene);
		Assert.True(game.BootMusicPlays);
		Assert.Equal("Track1", game.BootTrack);
		Assert.NotNull(GameObject.Find("AudioManager"));
		Assert.NotNull(GameObject.Find("GameAnalytics"));
	}
}

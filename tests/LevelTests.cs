using System;
using Object = UnityEngine.Object;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

[Collection("Game")]
public class LevelTests {
	static LevelsManager Levels { get { return InstancesManager.LevelsManager; } }

	/// <summary> Records the level events raised while the action and the frames after it run. </summary>
	static List<string> Events(Action action, float seconds) {
		List<string> events = new List<string>();
		LevelsManager.OnLevelEndingDelegate ending = () => events.Add("ending");
		LevelsManager.OnLevelStartEndingDelegate startEnding = () => events.Add("start ending");
		LevelsManager.OnLevelLoadedDelegate loaded = level => events.Add("loaded " + level);
		LevelsManager.OnLevelLoadedAndFadeWasHiddenDelegate hidden = () => events.Add("hidden");
		LevelsManager.OnLevelEnding += ending;
		LevelsManager.OnLevelStartEnding += startEnding;
		LevelsManager.OnLevelLoaded += loaded;
		LevelsManager.OnLevelLoadedAndFadeWasHidden += hidden;
		action();
		Engine.Run(seconds);
		LevelsManager.OnLevelEnding -= ending;
		LevelsManager.OnLevelStartEnding -= startEnding;
		LevelsManager.OnLevelLoaded -= loaded;
		LevelsManager.OnLevelLoadedAndFadeWasHidden -= hidden;
		return events;
	}

	[Fact]
	public void GoToLevelLoadsTheLevelAndRefusesASecondRequest() {
		GameObject old = new GameObject("Old");
		string log = GameFixture.Log(() => {
			Assert.Equal(new[] { "ending", "loaded MainMenu" }, Events(() => {
				Assert.True(Levels.GoToLevel("MainMenu", LevelsManager.LoadType.LoadLevel));
				Assert.False(Levels.GoToLevel("GameScene", LevelsManager.LoadType.LoadLevel));
				Assert.False(Levels.GoToLevel("GameScene", LevelsManager.LoadType.None));
			}, 0.1f));
		});
		Assert.Contains("change since snapshot", log);
		Assert.Equal("MainMenu", Application.loadedLevelName);
		Assert.False(old);
		Assert.Equal(LevelsManager.LoadingState.Idle, LevelsManager.levelLoadingState);
		Assert.False(LevelsManager.isLevelLoading);
		Levels.GoToLevel("GameScene", LevelsManager.LoadType.LoadLevel);
		Engine.Step();
	}

	[Fact]
	public void AddLevelKeepsTheLoadedScene() {
		GameObject kept = new GameObject("Kept");
		Assert.Empty(Events(() => Assert.True(Levels.GoToLevel("Extra", LevelsManager.LoadType.AddLevel)), 0.1f));
		Assert.True(kept);
		Assert.Equal("GameScene", Application.loadedLevelName);
		Object.Destroy(kept);
	}

	[Fact]
	public void FadingCoverTakesFadingTimeToShowAndToHide() {
		Levels.useFading = true;
		List<string> events = Events(() => Levels.GoToLevel("MainMenu", LevelsManager.LoadType.LoadLevel), 0.45f);
		Assert.Equal(new[] { "start ending" }, events);
		Assert.True(LevelsManager.isFading);
		events = Events(() => { }, 0.1f);
		Assert.Equal(new[] { "ending", "loaded MainMenu" }, events);
		Assert.True(LevelsManager.isLevelLoading);
		Assert.Equal(new[] { "hidden" }, Events(() => { }, 0.5f));
		Assert.False(LevelsManager.isFading);
		Assert.False(LevelsManager.isLevelLoading);
		Assert.Equal(LevelsManager.LoadingState.Idle, LevelsManager.levelLoadingState);
		// Fading turned off halfway leaves the cover shown; the next faded load goes on under it.
		Events(() => Levels.GoToLevel("GameScene", LevelsManager.LoadType.LoadLevel), 0.45f);
		Levels.useFading = false;
		Events(() => { }, 0.1f);
		Levels.useFading = true;
		Assert.Equal(new[] { "ending", "loaded MainMenu", "hidden" }, Events(() => Levels.GoToLevel("MainMenu", LevelsManager.LoadType.LoadLevel), 0.6f));
		Levels.useFading = false;
		Levels.GoToLevel("GameScene", LevelsManager.LoadType.LoadLevel);
		Engine.Step();
	}

	[Fact]
	public void FadingRunsTheGivenShowAndHideAnimations() {
		Levels.useFading = true;
		Action showDone = null, hideDone = null;
		List<string> events = Events(() => Levels.GoToLevel("MainMenu", LevelsManager.LoadType.LoadLevel, done => showDone = done, done => hideDone = done), 2f);
		Assert.Equal(new[] { "start ending" }, events);
		Assert.Null(hideDone);
		events = Events(showDone, 2f);
		Assert.Equal(new[] { "ending", "loaded MainMenu" }, events);
		Assert.Equal(new[] { "hidden" }, Events(hideDone, 0f));
		Assert.False(LevelsManager.isFading);
		Levels.useFading = false;
		Levels.GoToLevel("GameScene", LevelsManager.LoadType.LoadLevel);
		Engine.Step();
	}

	[Fact]
	public void LoadLevelAndStartGameCleanUpTheSoundsAndLoadGameScene() {
		InstancesManager manager = GameObject.Find("InstancesManager").GetComponent<InstancesManager>();
		AudioManager.Sound rocket = InstancesManager.AudioManager.GetSound("Effects", "Rocket");
		rocket.Preload();
		Application.LoadLevel("MainMenu");
		Engine.Step();
		InstancesManager.LoadLevel("GameScene");
		Assert.Null(rocket.clip);
		Engine.Step();
		Assert.Equal("GameScene", Application.loadedLevelName);
		Application.LoadLevel("MainMenu");
		Engine.Step();
		rocket.Preload();
		manager.StartGame();
		Assert.Null(rocket.clip);
		Engine.Step();
		Assert.Equal("GameScene", Application.loadedLevelName);
	}

	[Fact]
	public void ResetDestroysTheManagersAndTheNextAccessLoadsOneOfEach() {
		AudioManager audio = InstancesManager.AudioManager;
		LevelsManager levels = InstancesManager.LevelsManager;
		InstancesManager.Reset();
		Engine.Step();
		Assert.False(audio);
		Assert.False(levels);
		Assert.NotSame(audio, InstancesManager.AudioManager);
		Assert.NotSame(levels, Levels);
		Assert.Single(Object.FindObjectsOfType<AudioManager>());
		Assert.Single(Object.FindObjectsOfType<LevelsManager>());
		Levels.GoToLevel("GameScene", LevelsManager.LoadType.LoadLevel);
		Engine.Run(0.1f);
		Assert.NotNull(InstancesManager.AudioManager.CurrentPlayList.CurPlaying);
	}

	[Fact]
	public void TextIsCorrectedAfterTheFirstFrameOnAndroidOnly() {
		tk2dTextMesh text = new GameObject("Text").AddComponent<tk2dTextMesh>();
		Object.DontDestroyOnLoad(text.gameObject);
		text.text = "Score";
		Levels.GoToLevel("GameScene", LevelsManager.LoadType.LoadLevel);
		Engine.Run(0.1f);
		Assert.Null(text.shownText);
		Application.platform = RuntimePlatform.Android;
		Levels.GoToLevel("GameScene", LevelsManager.LoadType.LoadLevel);
		Engine.Step();
		Assert.Null(text.shownText);
		Engine.Step();
		Application.platform = RuntimePlatform.LinuxPlayer;
		Assert.Equal("Score", text.shownText);
		Object.Destroy(text.gameObject);
	}

	[Fact]
	public void RetinaTypeFollowsTheScreenHeight() {
		Assert.Equal("1x", Platformer.CurRetinaType);
		Screen.height = 1536;
		Assert.Equal("2x", Platformer.CurRetinaType);
		Screen.height = 3072;
		Assert.Equal("4x", Platformer.CurRetinaType);
		Screen.height = 768;
	}
}

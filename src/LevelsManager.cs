/*
 * Drives scene changes. GoToLevel either loads a scene at once or, when useFading is set, first
 * shows a LoadingViewController cover and loads the scene once the cover reports it is shown.
 * After Unity's OnLevelWasLoaded it raises OnLevelLoaded, switches the audio playlist and hides
 * the cover. The static isLevelLoading flag and levelLoadingState track progress and return to
 * idle either right away or after the cover has finished hiding.
 */
using UnityEngine;
using System;

public class LevelsManager : MonoBehaviour, ICoreManager {
	/// <summary> 'Called when current level must be cleaned or stopped. </summary>
	public delegate void OnLevelEndingDelegate();
	public static event OnLevelEndingDelegate OnLevelEnding;

	/// <summary> 'Called when next level completely loaded and initialized. </summary>
	public delegate void OnLevelLoadedDelegate(string lev);
	public static event OnLevelLoadedDelegate OnLevelLoaded;

	public delegate void OnLevelLoadedAndFadeWasHiddenDelegate();
	public static event OnLevelLoadedAndFadeWasHiddenDelegate OnLevelLoadedAndFadeWasHidden;

	/// <summary> 'Called when  level STARTS NOT ONLY COMPLETELY loaded and initialized. </summary>
	public delegate void OnLevelStartEndingDelegate();
	public static event OnLevelStartEndingDelegate OnLevelStartEnding;

	public enum LoadType {
		None,
		LoadLevel,
		AddLevel
	}

	protected string curLevel = string.Empty;

	public bool useFading = false;
	
	public float fadingTime = 0.5f;
	
	public static bool isFading = false;

	public static bool isLevelLoading = false;

	public enum LoadingState {
		Idle,
		LevelWillBeLoaded,
		LevelPhysicallyLoading,
		LevelPhysicallyLoaded
	}
	
	public static LoadingState levelLoadingState = LoadingState.Idle;


	private LoadingViewController fadeCover = null;

	private Action<Action> curHideAnimation = null;

	public void Awake() {
		Init();
	}

	public virtual bool Init() {
		isFading = false;
		
		return true;
	}

	public void SyncCurLevel() {
		curLevel = Application.loadedLevelName;
	}

	/// <summary>
	/// Raises OnLevelEnding before Application.LoadLevel so listeners can clean up the old scene;
	/// InstancesManager stops audio at this point. curLevel is set after the call and is the name
	/// OnLevelLoaded reports later. A null name is ignored.
	/// </summary>
	public void LoadLevel(string lev) {
		if (lev == null)
			return;

		if (!isLevelLoading) {
			isLevelLoading = true;
		}

		Profiling.TakeSnapshot();

		if (OnLevelEnding != null)
			OnLevelEnding();

		levelLoadingState = LoadingState.LevelPhysicallyLoading;
		Application.LoadLevel(lev);
		curLevel = lev;
	}
	
	public void AddLevel(string lev) {
		if (lev == null)
			return;
		
		Application.LoadLevelAdditive(lev);
	}

	/// <summary>
	/// Returns false when a full load is already running or loadType is None, and true otherwise.
	/// Only the LoadLevel type sets the loading flags and prepares the next playlist. AddLevel
	/// loads additively, with no fade and no flags.
	/// </summary>
	public bool GoToLevel(string Level, LoadType loadType, 
		Action<Action> showAnimation = null, 
		Action<Action> hideAnimation = null) {

		switch (loadType) {
		case LoadType.LoadLevel:
			if (isLevelLoading)
				return false;

			levelLoadingState = LoadingState.LevelWillBeLoaded;
			isLevelLoading = true;
			
			// If a fade is already showing, the level is loaded under it at once.
			if (useFading) {
				if (isFading == false) {
					// The cover is created on first use and reused for later loads.
					if (fadeCover == null)
						InitFade();
					
					// The hide animation is kept until HideFading hands it to the cover after the
					// new scene arrives.
					curHideAnimation = hideAnimation;
					fadeCover.ShowLoading(Level, showAnimation);
					isFading = true;
				} else {
					LoadLevel(Level);
				}
			} else {
				LoadLevel(Level);
			}

			InstancesManager.AudioManager.PreparePlaylistForNextLevel(Level, useFading, fadingTime);
			break;
		case LoadType.AddLevel:
			AddLevel(Level);
			break;
		case LoadType.None:
			return false;
		}

		return true;
	}

	/// <summary>
	/// Wires the cover's callbacks. Once it is fully shown, the level loads. When it starts
	/// showing, OnLevelStartEnding is raised. When it is hidden, the loading state is cleared.
	/// </summary>
	void InitFade() {
		fadeCover = new LoadingViewController();
		fadeCover.ShowTime = fadingTime; 
		fadeCover.OnLoadingWasShown += OnFadingComplete;
		fadeCover.OnLoadingWasHidden += OnFadingWasHidden;
		fadeCover.OnLoadingStartShown += OnFadingStart;
	}

	void OnFadingComplete(string levelToLoad) {
		fadeCover.LoadingProgress = 0;
		LoadLevel(levelToLoad);
	}

	void OnFadingStart() {
		if (OnLevelStartEnding != null)
			OnLevelStartEnding();
	}

	/// <summary>
	/// Unity calls this after a scene load, so it marks the cover's progress as complete.
	/// </summary>
	void OnLevelWasLoaded(int level) {
		if (fadeCover != null)
			fadeCover.LoadingProgress = 1f;

		LevelWasFullyLoaded();
	}

	void LevelWasFullyLoaded() {
		levelLoadingState = LoadingState.LevelPhysicallyLoaded;

		if (OnLevelLoaded != null)
			OnLevelLoaded(curLevel);

		Profiling.DiffSnapshot();

		HideFading();
	}

	/// <summary>
	/// While a cover is showing, the loading flags stay set until OnFadingWasHidden runs; otherwise
	/// they are cleared here at once.
	/// </summary>
	void HideFading() {
		InstancesManager.AudioManager.SwitchPlaylistToCurrentLevel(curLevel, useFading, fadingTime);

		if (useFading == true && isFading) {
			fadeCover.HideLoading(curHideAnimation);
			curHideAnimation = null;
		} else {
			isLevelLoading = false;
			levelLoadingState = LoadingState.Idle;
		}
	}

	void OnFadingWasHidden() {
		isFading = false;
		isLevelLoading = false;
		levelLoadingState = LoadingState.Idle;

		if (OnLevelLoadedAndFadeWasHidden != null)
			OnLevelLoadedAndFadeWasHidden();
	}
}

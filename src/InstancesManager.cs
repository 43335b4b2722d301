using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Owns the lazily created core managers. Each getter builds its manager on first access, so
/// whichever one is read first decides the creation order.
/// </summary>
public class InstancesContainer {
	public GameObject instancesManager;

	protected SettingsManager settingsManager = null;
	protected AudioManager audioManager = null;
	protected LevelsManager levelsManager = null;
	protected WindowsManager windowsManager = null;
	protected AchievementsManager achievementsManager = null;
	protected AdsManager adsManager = null;

	/// <summary> Returns reference to Settings object. </summary>
	public Settings Settings {
		get {
			return SettingsManager.SettingsInstance;
		}
	}
	/// <summary> Returns reference to SettingsManager object. </summary>
	public SettingsManager SettingsManager {
		get {
			if (settingsManager == null) {
				settingsManager = new SettingsManager();
				settingsManager.Init();
			}
			return settingsManager;
		}
	}
	/// <summary> Returns reference to AudioManager object. </summary>
	public AudioManager AudioManager {
		get {
			if (audioManager == null) {
				audioManager = LoadFromPrefab<AudioManager>();
			}
			return audioManager;
		}
	}
	/// <summary> Returns reference to LevelsManager object. </summary>
	public LevelsManager LevelsManager {
		get {
			if (levelsManager == null) {
				// Created in code, not from a prefab, and parented under the persistent manager
				// object so it survives scene loads.
				levelsManager = (new GameObject("LevelsManager")).AddComponent<LevelsManager>();
				levelsManager.transform.parent = instancesManager.transform;
				
				// The current scene name is only read in play mode.
				if (levelsManager && Application.isPlaying)
					levelsManager.SyncCurLevel();
			}
			return levelsManager;
		}
	}
	/// <summary> Returns reference to AchievementsManager object. </summary>
	public AchievementsManager AchievementsManager {
		get {
			if (achievementsManager == null) {
				achievementsManager = new AchievementsManager();
				achievementsManager.Init();
			}
			return achievementsManager;
		}
	}
	/// <summary> Returns reference to WindowsManager object. </summary>
	public WindowsManager WindowsManager {
		get {
			if (windowsManager == null) {
				windowsManager = new WindowsManager();
				windowsManager.Init();
			}
			return windowsManager;
		}
	}
	/// <summary> Returns reference to AdsManager object. </summary>
	public AdsManager AdsManager {
		get {
			if (adsManager == null) {
				adsManager = new AdsManager();
				adsManager.Init();
			}
			return adsManager;
		}
	}

	/// <summary>
	/// Loads core and script managers with for gameObject.
	/// Using this method one can load Resources.Load() usefull code functionality
	/// manager into game scene. This method used in scene managers.
	/// </summary>
	/// <returns>Instance of Template [T]. Type of created manager.</returns>
	protected T LoadFromPrefab<T>() where T : Component {
		UnityEngine.Object prefab =  Resources.Load("CoreManagers/" + typeof(T).Name, typeof(GameObject));
		if (prefab) {
			Debug.Log("Loading " + typeof(T).Name);
			
			float time = Time.realtimeSinceStartup;
			GameObject instance;
			// In edit mode outside play, the prefab asset is used directly and not instantiated,
			// so changes made to it would touch the asset.
			if (!Application.isEditor || (Application.isEditor && Application.isPlaying)) {
				instance = (GameObject)MonoBehaviour.Instantiate(prefab);
			} else {
				instance = (GameObject)prefab;
			}
			
			if (instancesManager != null && Application.isPlaying)
				instance.transform.parent = instancesManager.transform;
			
			T comp = instance.GetComponent<T>();
			ICoreManager manager = comp as ICoreManager;
			if (manager != null) {
				// The "(Clone)" suffix is removed so the object's name matches the type name.
				instance.name = instance.name.Replace("(Clone)", string.Empty);
				manager.Init();
				Debug.Log(instance.name + " was loaded. Loading time: " + (Time.realtimeSinceStartup - time) + " seconds.");
			}
			
			return comp;
		}
		
		return null;
	}
	
	/// <summary>
	/// Destroys the manager.
	/// </summary>
	protected void DestroyManager(ICoreManager manager) {
		// In the editor the manager objects are left in place; only the references are dropped.
		if (manager != null && manager is MonoBehaviour && !Application.isEditor) {
			UnityEngine.Object.Destroy((manager as MonoBehaviour).gameObject);
		}
	}
	
	/// <summary>
	/// Resets this instance.
	/// </summary>
	public void Reset() {
		DestroyManager(audioManager);
		audioManager = null;
		
		DestroyManager(levelsManager);
		levelsManager = null;
		
		// Runs after the references are dropped, so the assets of the destroyed managers can be
		// unloaded.
		Resources.UnloadUnusedAssets();
	}

	/// <summary>
	/// Loads somethihg. This method used in scene managers.
	/// </summary>
	public void CoreInit() {
		// Reading each property forces its manager to be created. The order here is windows,
		// audio, levels, then ads.
		windowsManager = WindowsManager;
		audioManager = AudioManager;
		levelsManager = LevelsManager;
		adsManager = AdsManager;
	}

	/// <summary>
	/// Loads somethihg. This method used in scene managers.
	/// </summary>
	public void FullInit() {
		achievementsManager = AchievementsManager;
	}
}

/// <summary>
/// Creates,destroys and contains different instances,static values,managers.
/// Loads and Unloads managers resources.
/// </summary>
public class InstancesManager : MonoBehaviour {
	protected static InstancesContainer container;

	public static bool Initialized = false;

	protected GameObject wndObj;
	
	static private string objName = "InstancesManager";

	public static event System.Action OnUpdate;

	/// <summary> Returns reference to Settings object. </summary>
	public static Settings Settings {
		get {
			return Container.Settings;
		}
	}
	/// <summary> Returns reference to AudioManager object. </summary>
	public static AudioManager AudioManager {
		get {
			return Container.AudioManager;
		}
	}
	/// <summary> Returns reference to LevelsManager object. </summary>
	public static LevelsManager LevelsManager {
		get {
			return Container.LevelsManager;
		}
	}
	/// <summary> Returns reference to WindowsManager object. </summary>
	public static WindowsManager WindowsManager {
		get {
			return Container.WindowsManager;
		}
	}
	/// <summary> Returns reference to AchievementsManager object. </summary>
	public static AchievementsManager AchievementsManager {
		get {
			return Container.AchievementsManager;
		}
	}
	/// <summary> Returns reference to AdsManager object. </summary>
	public static AdsManager AdsManager {
		get {
			return Container.AdsManager;
		}
	}
	
	/// <summary>
	/// Creates the container on first access and makes sure one persistent InstancesManager object
	/// exists in the scene. Outside play mode in the editor, no GameObject is created.
	/// </summary>
	protected static InstancesContainer Container {
		get {
			if (container == null) {
				container = new InstancesContainer();
				if (!Application.isEditor || Application.isPlaying) {
					GameObject instancesManager;
					instancesManager = GameObject.Find(objName);
					if (instancesManager == null) {
						instancesManager = new GameObject(objName);
					}
					
					container.instancesManager = instancesManager;
					
					if (instancesManager.GetComponent<InstancesManager>() == null) {
						instancesManager.AddComponent<InstancesManager>();
					}
				}
			}
			return container;
		}
		// Only assigning null has any effect; it resets the managers and drops the container.
		set {
			if (container != null && value == null) {
				container.Reset();
				container = null;
			}
		}
	}

	public void CoreInit() {
		Container.CoreInit();
		Init();
	}
	public void FullInit() {
		Container.FullInit();
	}

	public static void CreateInstanceManager() {
		container = Container;
	}

	public static void Reset() {
		Container = null;
	}

	private void Awake() {
		name = objName;
		// A duplicate that is not the container's object destroys itself, so only one instance
		// persists across scenes.
		if (container != null && container.instancesManager != gameObject) {
			GameObject.DestroyImmediate(gameObject);
			return;
		}
		
		DontDestroyOnLoad(gameObject);

		tk2dSystem.CurrentPlatform = Platformer.CurRetinaType;

		// AddComponent inside the Container getter triggers this Awake, so the core managers get
		// created here.
		CoreInit();
	}

	// Use this for initialization
	internal void Init() {
		// The Initialized flag is static, which keeps the analytics object and the event
		// subscriptions from being added twice.
		if (Initialized == true)
			return;

		var gaPrefab = Resources.Load<GameObject>(LoadableResources.GAObject);
		var gaInstance = Instantiate(gaPrefab) as GameObject;
		gaInstance.name = gaPrefab.name;
		DontDestroyOnLoad(gaInstance);

		Application.targetFrameRate = 60;

		global::LevelsManager.OnLevelLoaded += OnLevelLoaded;
		global::LevelsManager.OnLevelEnding += OnLevelEnding;

		Initialized = true;
	}

	public static void LoadLevel(string level) {
		// Sounds are cleaned up before the scene is replaced.
		if (Container.AudioManager != null)
			Container.AudioManager.CleanUp();

		Application.LoadLevel(level);
	}


	/// <summary>
	/// Level is ending.
	/// </summary>
	void OnLevelEnding() {
		Container.AudioManager.CleanUp();
	}

	public void StartGame() {
		LoadLevel("GameScene");
	}

	/// <summary>
	/// Level is loaded.
	/// </summary>
	void OnLevelLoaded(string lev) {
		StartCoroutine(CorrectScene());
	}
	IEnumerator CorrectScene() {
		if (Application.platform == RuntimePlatform.Android || 
		    Application.platform == RuntimePlatform.IPhonePlayer || 
		    Application.platform == RuntimePlatform.OSXEditor || 
		    Application.platform == RuntimePlatform.OSXPlayer) {
			// The correction runs after the new scene has rendered its first frame, and only on
			// the listed platforms.
			yield return new WaitForEndOfFrame();
			TextFormer.CorrectScene(true, true);
		}
	}
	void Update() {
		if (OnUpdate != null)
			OnUpdate();
	}

	/// <summary>
	/// Aplication is quitting.
	/// </summary>
	void OnApplicationQuit() {
		Save();
		// Only OnLevelLoaded is unsubscribed here; the OnLevelEnding handler stays attached.
		global::LevelsManager.OnLevelLoaded -= OnLevelLoaded;
	}

	public static void Save() {
		Container.SettingsManager.Save();
		SaveGame.Save();
	}

	/// <summary>
	/// Set when the application is quitting.
	/// </summary>
	public static bool ApplicationIsExiting = false;

	void OnApplicationPause(bool pause) {
		// In the editor, settings are not saved when the application pauses.
		if (Application.isEditor)
			return;

		if (pause) {
			Save();
		}
	}

	public static void Quit() {
		ApplicationIsExiting = true;
		Application.Quit();
	}
}

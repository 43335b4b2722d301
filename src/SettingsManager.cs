using UnityEngine;

/// <summary>
/// Holds the single Settings object. Init loads it from PlayerPrefs but does not apply it to audio.
/// </summary>
public class SettingsManager : ICoreManager {
	protected Settings settingsInstance = null;
	
	/// <summary> Reference to settings object. </summary>
	public Settings SettingsInstance {
		get {
			return settingsInstance;
		}
	}
	
	/// <summary> Loads settings. </summary>
	public void Load() {
		// Each Load replaces the instance, so references taken earlier keep the old values.
		settingsInstance = new Settings();
		settingsInstance.Load();
	}
	/// <summary> Saves settings. </summary>
	public void Save() {
		if (settingsInstance != null) {
			settingsInstance.Save();
		}
	}
	
	/// <summary> Loads and applies settings. </summary>
	public virtual bool Init() {
		Load();
		return true;
	}
}

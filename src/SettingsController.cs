/*
 * Binds the music and sound sliders to the shared settings and writes each slider change straight
 * through. Init remembers the starting volumes so Cancel can restore them. OK and Cancel both
 * apply the sound settings and then close.
 */
using UnityEngine;

public class SettingsController : ViewController
{
    public UISlider musicSlider;
    public UISlider soundSlider;

	protected float sound;
	protected float music;

	public override void Init ()
	{
		base.Init();

		this.musicSlider.value = this.music = InstancesManager.Settings.musicVolume;
		this.soundSlider.value = this.sound = InstancesManager.Settings.soundVolume;
	}

    public void OnMusicVolumeChanged()
	{
		InstancesManager.Settings.musicVolume = musicSlider.value;
	}

    public void OnSoundVolumeChanged()
	{
		InstancesManager.Settings.soundVolume = soundSlider.value;
	}

    public void OnOKClicked()
	{
		InstancesManager.Settings.ApplySound();

		Close();
	}

    public void OnCancelClicked()
	{
		InstancesManager.Settings.musicVolume = music;
		InstancesManager.Settings.soundVolume = sound;

		OnOKClicked();
	}
}

using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Exposes the most recently awakened instance through Instance. OnDestroy clears it only if it
/// still points at this object, so a newer instance stays set.
/// </summary>
public class SoundsPreloader : MonoBehaviourEx {
	public List<PlaylistContainer.Sound> soundsToPreload = new List<PlaylistContainer.Sound>();

	protected static SoundsPreloader instance = null;

	public static SoundsPreloader Instance {
		get {
			return instance;
		}
	}

	protected override void Awake ()
	{
		base.Awake ();
		instance = this;
	}

	protected override void OnDestroy ()
	{
		base.OnDestroy ();
		if (instance == this)
			instance = null;
	}


}

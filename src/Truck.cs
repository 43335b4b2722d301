using UnityEngine;
using System;

/// <summary>
/// A truck that hides, drives in, fires rockets of its side, explodes or wins; subclasses move it.
/// </summary>
public class Truck : MonoBehaviourEx {
	public event Action OnInited;

	public SkeletonAnimation anim;
	public SkeletonAnimation partsExplosion;
	/// <summary> The rocket prefab, set as a scene would set it. </summary>
	public GameObject rocket;

	protected Vector3 orgPos;
	protected bool isHidden = false;

	public bool IsEnabled { get; protected set; }

	protected override void Awake() {
		base.Awake();
		orgPos = transform.position;
	}

	protected void RaiseOnInited() {
		if (OnInited != null)
			OnInited();
	}

	public virtual void InitialHide() {
		isHidden = true;
		IsEnabled = false;
	}

	public virtual void Init() {
	}

	public virtual void Fire() {
		Fire(RocketSource.Player);
	}

	/// <summary> Puts a copy of the rocket prefab with the given source at the truck, while the truck is enabled. </summary>
	public void Fire(RocketSource source) {
		if (!IsEnabled)
			return;

		GameObject shot = (GameObject)Instantiate(rocket);
		shot.transform.position = transform.position;
		shot.GetComponent<Rocket>().source = source;
	}

	public virtual void Explode(Action onComplete) {
		IsEnabled = false;
	}

	public virtual void Win() {
		IsEnabled = false;
	}
}

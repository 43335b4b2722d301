using UnityEngine;

/// <summary>
/// A rocket stops when it hits the truck of the other side: "Enemy" for a player's rocket,
/// "Player" for an enemy's.
/// </summary>
public class Rocket : MonoBehaviourEx {
	public RocketSource source;

	public virtual bool ProcessCollision(Collider other) {
		return other.tag == (source == RocketSource.Player ? "Enemy" : "Player");
	}

	void OnTriggerEnter(Collider other) {
		if (ProcessCollision(other))
			Destroy(gameObject);
	}
}

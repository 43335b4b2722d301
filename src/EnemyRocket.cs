/*
 * Reports a hit as handled if the base rocket does or it is a PlayerRocket.
 */
using UnityEngine;

public class EnemyRocket : Rocket 
{
	public override bool ProcessCollision(Collider other)
	{
        if(base.ProcessCollision(other))
            return true;

        if(other.tag == "PlayerRocket")
            return true;

		return false;
	}
}

/*
 * Loads GameScene as soon as this object awakes, after the base Awake.
 */
using UnityEngine;

public class Startup : MonoBehaviourEx 
{
    protected override void Awake()
	{
		base.Awake();

        StartGame();
	}
	
	void StartGame()
	{
		InstancesManager.LevelsManager.GoToLevel("GameScene", LevelsManager.LoadType.LoadLevel, null, null);
	}
}

/*
 * Runs an enemy truck that drives in from offscreen, fires rockets on a self-repeating Invoke
 * timer and drives off when it explodes or wins. InitialHide parks it 500 units left of orgPos and
 * stops firing. Init then tweens it back, or snaps it there if it was not hidden. OnMoveComplete
 * enables it, schedules the first shot and raises the inited event. Each Fire schedules the next
 * one using curNextShotInterval, which SetToHardMode shortens.
 */
using UnityEngine;
using System;

public class EnemyTruck : Truck
{
    public tk2dSprite forceField;

	public float firstShotTime = 3.0f;
	public float nextShotsInterval = 3.0f;
    public float nextShotsIntervalHard = 2.0f;
    protected float curNextShotInterval = 0f;

    public override void InitialHide()
    {
        base.InitialHide();

        forceField.SetAlpha(0f);

        this.transform.position = orgPos + new Vector3(-500f, 0f, 0f);

        // Without this, a pending Fire would keep its chain running while hidden.
        this.CancelInvoke("Fire");
    }

    public override void Init ()
    {
        base.Init();

        curNextShotInterval = nextShotsInterval;

        // A hidden truck moves in over one second after a one-second delay; otherwise completion
        // runs at once.
        if(isHidden)
        {
            LeanTween.move(this.gameObject, orgPos, 1f).setDelay(1f).setOnComplete(OnMoveComplete);
        }
        else
        {
            this.transform.position = orgPos;

            OnMoveComplete();
        }

        isHidden = false;
	}

    void OnMoveComplete()
    {        
        this.IsEnabled = true;

        // Cancelling first keeps a repeated Init from leaving two Fire chains running.
        this.CancelInvoke("Fire");

        this.Invoke("Fire", firstShotTime);

        RaiseOnInited();
    }

    public void ShowForceField()
    {
        Tweeners.AnimateSpriteAlpha(forceField, 1f, 0.3f);
        // This second tween holds for 0.5 seconds and then fades the shield back to 0, so it
        // flashes.
        Tweeners.AnimateSpriteAlpha(forceField, 1f, 0f, 0.3f).setDelay(0.5f);

        InstancesManager.AudioManager.PlaySoundInGroup("Effects", "Shield");
    }

    public override void Fire ()
    {
        this.Fire(RocketSource.Enemy);

        this.Invoke("Fire", curNextShotInterval);
    }
	
	public override void Explode (Action onComplete)
	{
		base.Explode(onComplete);

        anim.state.SetAnimation(0, "explosion", false);

        partsExplosion.gameObject.SetActive(true);
        partsExplosion.state.SetAnimation(0, "explosion_enemy", false);
		
        // Stops the Fire chain so a wrecked truck no longer shoots.
        this.CancelInvoke("Fire");

        LeanTween.moveLocalX(this.gameObject, -Screen.width / 2 - 300f, 1f).setDelay(0.75f).setOnComplete(onComplete);
	}

    public override void Win ()
    {
        base.Win ();

        LeanTween.moveLocalX(this.gameObject, Screen.width / 2 + 300f, 3f);
    }

    public void SetToHardMode()
    {
        curNextShotInterval = nextShotsIntervalHard;
    }
}

/*
 * Diamond pickup: runs the base pickup steps with the sound first, then adds DiamondsToAdd to the
 * stored total and counts one pick in GameManager.
 */
using UnityEngine;
using DG.Tweening;
using LorvaTor;

public class Collectible_Diamond : Collectible
{
    public int DiamondsToAdd = 1;

    public override void PickUp(Collider i_BallCollider)
    {
        PlaySound();

        SetVisibility(false);
        Particles.Play();
        DOTween.Kill(this);

        // The stored total grows by DiamondsToAdd, while DiamondsPicked grows by one whatever that
        // amount is.
        StorageManager.StorageData.Diamonds += DiamondsToAdd;
        GameManager.DiamondsPicked++;
    }

    public override void PlaySound()
    {
        base.PlaySound();

        SoundManager.PlaySFX(SoundManager.DiamondPickUp, 1);
    }
}

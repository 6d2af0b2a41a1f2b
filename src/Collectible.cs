/*
 * Base class for field pickups. A pickup fires when the ball enters its trigger while the mesh is
 * showing and the game is Playing. PickUp hides the mesh, plays the particles, kills tweens that
 * target this object and calls PlaySound, which subclasses override. DOTweenIDs holds the integer
 * IDs that tweens elsewhere are tagged with.
 */
using UnityEngine;
using LorvaTor;
using DG.Tweening;
using Sirenix.OdinInspector;

public abstract class Collectible : LifeCycleAttacher
{
    [ReadOnly]
    public MeshRenderer MeshRenderer;
    [ReadOnly]
    public ParticleSystem Particles;
    #region Button Action

    [Button]
    public void SetRefs()
    {
        // Editor button that finds the child objects named Mesh and Particle System.
        MeshRenderer = transform.FindDeepChild<MeshRenderer>("Mesh");
        Particles = transform.FindDeepChild<ParticleSystem>("Particle System");
    }

    #endregion


    public void SetVisibility(bool i_State)
    {
        MeshRenderer.enabled = i_State;
    }

    public void SetPosition(Vector3 i_Position)
    {
        transform.position = i_Position;
    }

    public void OnTriggerEnter(Collider other)
    {
        // The enabled mesh also serves as the not-yet-collected flag, so after the first pickup
        // hides it, further touches do nothing.
        if (other.tag == eTags.Ball.ToString() && MeshRenderer.enabled && GameManager.GameState == eGameState.Playing)
            PickUp(other);
    }

    public virtual void PickUp(Collider i_BallCollider)
    {
        SetVisibility(false);
        Particles.Play();
        DOTween.Kill(this);
        PlaySound();
    }

    public virtual void PlaySound()
    {

    }
}
public class DOTweenIDs
{
    public static readonly int DummyID = 10;
    public static readonly int PoleAnimID = 20;
    public static readonly int CameraTopViewAnimID = 30;

    public static readonly int BallBoostID = 40;

    public static readonly int ApplyCurveResetID = 50;

    public static readonly int TrajectoryBackgroundID = 60;

    public static readonly int CameraFocusBall = 70;
}

/*
 * Loops the object between its starting local position and FinalPos for as long as it is enabled.
 * Each cycle waits a random delay drawn from WaitBetweenDrops, drops, waits WaitToPullUp and then
 * returns. The OnComplete of the return tween starts the next cycle. Both tweens are tagged with
 * this object, so disabling it kills the loop.
 */
using LorvaTor;
using DG.Tweening;
using UnityEngine;

public class Elevator : LateBehaviour
{
    public Vector2 WaitBetweenDrops = new Vector2(0.1f,1);
    public float WaitToPullUp = .75f;
    public Vector3 FinalPos;
    public float DropDuration;
    public Ease DropEase;
    public float PullUpDuration;
    public Ease PullUpDropEase;

    Vector3 m_OriginalLocalPos;
    float m_DummyFloat;

    protected override void Init()
    {
        m_OriginalLocalPos = transform.localPosition;
    }

    protected override void Late_OnEnable()
    {
        PlayAnim();
    }

    protected override void Late_OnDisable()
    {
        DOTween.Kill(this);
    }

    void PlayAnim()
    {
        m_DummyFloat = Random.Range(WaitBetweenDrops.x, WaitBetweenDrops.y);

        // Snapping back to the start makes every cycle begin from the same place, even after an
        // interrupted one.
        transform.localPosition = m_OriginalLocalPos;

        transform.DOLocalMove(FinalPos, DropDuration).SetEase(DropEase).SetDelay(m_DummyFloat).SetId(this);
        // The pull-up starts after the delay, drop and wait; a 0.5 s delay, a 1 s drop and a 0.75
        // s wait start it at 2.25 s.
        transform.DOLocalMove(m_OriginalLocalPos, PullUpDuration).SetEase(PullUpDropEase).SetDelay(m_DummyFloat + WaitToPullUp + DropDuration).
            OnComplete(PlayAnim).
            SetId(this);
    }
}

/*
 * Breaks when the ball enters its trigger: it explodes from the ball's position, then hides after
 * TimeToDestroy seconds.
 */
using UnityEngine;
using DG.Tweening;
using LorvaTor;


public class BreakableWall : ExplodingObjectBase
{
	public float TimeToDestroy = 2;
	public void OnTriggerEnter(Collider other)
	{
		if (other.tag == eTags.Ball.ToString())
		{
			Explode(other.transform.position);
			DOVirtual.DelayedCall(TimeToDestroy, () =>
			{
				gameObject.SetActive(false);
			});
		}
	}
}

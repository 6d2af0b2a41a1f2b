/*
 * Moves the ball from shot to rest. PlayBall launches it with the aim held in TrajectoryDesigner,
 * and each fixed update bends its path sideways while m_ApplyCurve holds. Collisions, triggers and
 * a slow-ball coroutine then decide whether it bounces, sinks into a hole, splashes, gets boosted
 * or is reported stopped to GameManager. The flags m_ApplyCurve, m_InsideHole and
 * m_CheckingStoppedBall are shared across these callbacks and keep them from overlapping.
 * OnCoreLoop_Awake must run first, because it stores the original scales that SetGreenDotPos and
 * BallBaseVFXAnim scale back to.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using LorvaTor;
using Sirenix.OdinInspector;
using UnityEngine;

public class BallBehaviour : LifeCycleAttacher, IFixedUpdateEvents, ICoreLoopEvents, IGameLoopEvents
{
	/// <summary>
	/// While true, fixed updates push the ball sideways. It is cleared by the TimeToDeactivateCurve
	/// timer, by any non-ground collision, by an Obstacle trigger, or by nearing the last
	/// trajectory dot.
	/// </summary>
	private bool m_ApplyCurve = true;
	public float TimeToDeactivateCurve = 2;
	public float DragInit = 0.2f;
	public float DragAfterPlaying = 0.75f;
	public float DragInHole = 1.5f;
	public float HeightToKillGame = -1;
	public float MaxVelocity = 2.5f;
	/// <summary>
	/// the multiplier to cancel the curvature when close to the last dot
	/// </summary>
	public float DistancePercentageFromLastDotToCancelCurvature = 0.1f;
	public float TimeToGetInHole = 0.3f;
	public float BoostForce = 5;

	[Header("Cushion")]
	public float CushionPowerMultiplier = 0.7f;
	public float TrianglePowerMultiplier = 0.7f;

	[NotNull]
	public TriggerCheckBase GroundTrigger;

	[NotNull]
	public SpriteRenderer GreenDot;
	private Vector3 GreenDotOriginalSize;

	[Header("Booster")]
	[ReadOnly]
	public bool HasBoost;
	private Vector3 BoostDirection;

	[NotNull]
	public ParticleSystem CushionParticles;

	public float TimeToCheckForStoppedBall = 1;
	[Header("Stop Ball")]
	public float VelToCheckStoppedBall;
	public float DragWhenCheckingStoppedBall = 10;
	public float VelToActivateStoppedBall;
	private bool m_CheckingStoppedBall = false;

	public GameObject BehindBall;

	[Header("Ball Base VFX")]
	public SpriteRenderer BallBaseVFX;
	public Ease BallBaseVFXEase;
	public float BallBaseVFXAnimDuration = 1;
	public float BallBaseVFXAlphaDelay = 0.2f;
	private Vector3 m_BallBaseVFXOriginalScale;

	[ReadOnly]
	public bool IsInitPos = true;

	[NotNull]
	public Rigidbody RigidBody;
	private bool InWater;
	private Vector3 m_LastVelocity;
	private Vector3 m_LastPos;
	private bool m_InsideHole = false;

	private Vector3 m_DummyVector3;
	private float m_DummyFloat;


	public void OnReset(bool i_ResetPos = true)
	{
		// Kills the pending curve-off timer so an old shot cannot switch off the curve of the next
		// one.
		DOTween.Kill(DOTweenIDs.ApplyCurveResetID);
		m_CheckingStoppedBall = false;

		RigidBody.velocity = Vector3.zero;
		RigidBody.angularVelocity = Vector3.zero;
		StopCoroutine("CheckingForStoppedBall");

		gameObject.SetActive(true);

		if (i_ResetPos)
		{
			IsInitPos = true;
			transform.position = Vector3.zero;

		}
		RigidBody.drag = 10f;/*for when you are playing and the ball falls*/
		m_InsideHole = false;
		m_ApplyCurve = true;

		transform.localScale = Vector3.one;
		BehindBall.SetActive(true);
		InWater = false;

		HUDManager.BallStopped();
	}

	public virtual void OnCoreLoop_Awake()
	{
		GreenDot.gameObject.SetActive(false);
		GreenDotOriginalSize = GreenDot.transform.localScale;

		BallBaseVFX.gameObject.SetActive(false);
		m_BallBaseVFXOriginalScale = BallBaseVFX.transform.localScale;
	}
	public virtual void OnCoreLoop_Start() { }
	public virtual void OnCoreLoop_End() { }
	public virtual void OnCoreLoop_Reset()
	{
		OnReset();
	}


	[Button]
	public void PlayBall()
	{
		// The shot's start position. It is both the reference for the curve cut-off and where
		// KillingFloor puts the ball back.
		m_LastPos = transform.position;
		RigidBody.isKinematic = false;
		RigidBody.collisionDetectionMode = CollisionDetectionMode.ContinuousDynamic;

		// Stronger curves get less drag. With CurveMultiplier 10 the divisor is 6.5, so a current
		// curve of 3.25 gives t = 0.5 and drag 0.1, and any curve of 6.5 or more gives drag 0.
		RigidBody.drag = Mathf.Lerp(DragInit, 0, Mathf.Clamp01(GameManager.Refs.TrajectoryDesigner.m_CurrCurveMultiplier / (GameManager.Refs.TrajectoryDesigner.CurveMultiplier * 0.65f)));

		RaycastHit _hit;
		// A PowerMultiplier-layer collider less than 5 units ahead along the aim scales the
		// impulse by its Multiplier; any other case uses 1.
		Physics.Raycast(transform.position, GameManager.Refs.TrajectoryDesigner.m_Direction.normalized, out _hit);
		if (_hit.collider != null && _hit.distance < 5)
		{
			if (LayerMask.LayerToName(_hit.collider.gameObject.layer) == eLayers.PowerMultiplier.ToString())
			{
				PowerMultiplier = _hit.collider.GetComponent<PowerMultiplier>().Multiplier;
			}
			else
			{
				PowerMultiplier = 1;
			}
		}
		else
		{
			PowerMultiplier = 1;
		}


		RigidBody.AddForce(GameManager.Refs.TrajectoryDesigner.m_Direction * PowerMultiplier, ForceMode.Impulse);


		GameManager.Refs.CameraManager.SetLastData();

		// The ID lets OnReset cancel this timer.
		DOVirtual.DelayedCall(TimeToDeactivateCurve, () =>
		{
			m_ApplyCurve = false;
		}).SetId(DOTweenIDs.ApplyCurveResetID);

		HUDManager.BallPlayed();
		GameManager.Refs.FieldSwitch.HideTutorialHandDrag();

		GreenDot.gameObject.SetActive(false);
	}

	private float PowerMultiplier;

	public virtual void OnFixedUpdate_Update()
	{
		if (GameManager.GameState != eGameState.Playing)
		{
			return;
		}

		if (transform.position.y < HeightToKillGame)
		{
			KillingFloor();
		}

		if (m_ApplyCurve)
		{
			if (RigidBody.velocity.magnitude < MaxVelocity)
			{
				if (GroundTrigger.IsActive)
				{
					if (RemoteSettingsManager.FirebaseRemoteConfig.InputType == "Curved")
					{
						// Pushes against the shot's sideways x component, scaled by the curve
						// strength. It applies only while the ball is on the ground, slower than
						// MaxVelocity, and the remote input type is "Curved".
						RigidBody.AddForce(Vector3.right * -GameManager.Refs.TrajectoryDesigner.m_Direction.x * GameManager.Refs.TrajectoryDesigner.m_CurrCurveMultiplier);
					}
				}
			}
		}

		// Kept so collisions can reflect the velocity from before the impact.
		m_LastVelocity = RigidBody.velocity;

		// The stop check starts only once curving is over, outside a hole, and when no check is
		// already running.
		if (RigidBody.velocity.magnitude < VelToCheckStoppedBall)
		{
			if (!m_ApplyCurve)
			{
				if (!m_InsideHole)
				{
					if (!m_CheckingStoppedBall)
					{
						StartCoroutine("CheckingForStoppedBall");
					}
				}
			}
		}

		if (m_ApplyCurve)
		{
			// Ends curving once the ball has covered most of the way to the last dot. With 10
			// units to the dot and a percentage of 0.1, that happens past 9 units.
			if (Vector3.Distance(m_LastPos, transform.position) > Vector3.Distance(m_LastPos, GameManager.Refs.TrajectoryDesigner.LastDotPosition) - Vector3.Distance(m_LastPos, GameManager.Refs.TrajectoryDesigner.LastDotPosition) * DistancePercentageFromLastDotToCancelCurvature)
			{
				m_ApplyCurve = false;
				RigidBody.drag = DragAfterPlaying;
			}
		}

		if (HasBoost)
		{
			RigidBody.AddForce(BoostDirection.normalized * BoostForce);
		}
	}

	/// <summary>
	/// After a wait, the ball is polled while slower than VelToCheckStoppedBall, with heavy drag
	/// applied to settle it. Speeding back up ends the loop and restores the play drag.
	/// </summary>
	IEnumerator CheckingForStoppedBall()
	{
		m_CheckingStoppedBall = true;

		yield return new WaitForSeconds(TimeToCheckForStoppedBall);

		while (RigidBody.velocity.magnitude < VelToCheckStoppedBall)
		{
			RigidBody.drag = DragWhenCheckingStoppedBall;

			// A purely vertical velocity also counts as stopped, since the ball then has no x or z
			// motion left.
			if (RigidBody.velocity.magnitude < VelToActivateStoppedBall ||
				RigidBody.velocity == Vector3.down * RigidBody.velocity.magnitude ||
				RigidBody.velocity == Vector3.up * RigidBody.velocity.magnitude)
			{
				if (!m_InsideHole)
				{
					IsInitPos = false;
					GameManager.BallStopped();
					BallBaseVFXAnim();

					StopCoroutine("CheckingForStoppedBall");
				}
			}

			yield return new WaitForSeconds(TimeToCheckForStoppedBall);
		}


		m_CheckingStoppedBall = false;
		RigidBody.drag = DragAfterPlaying;
	}

	private void OnCollisionEnter(Collision collision)
	{
		if (GameManager.GameState != eGameState.Playing)
		{
			return;
		}

		// Cushion sparks appear just above the first contact, but not once the ball is in water.
		if (collision.gameObject.tag == eTags.Cushion.ToString() && !InWater)
		{
			CushionParticles.transform.position = collision.contacts[0].point + Vector3.up * 0.05f;
			CushionParticles.Play();
		}
		// Any hit other than Ground ends the curve. Boosters are not bounced off.
		if (collision.gameObject.tag != eTags.Ground.ToString())
		{
			m_ApplyCurve = false;

			if (collision.gameObject.tag != eTags.Booster.ToString())
			{
				// Example: a last velocity of (2,0,0) against a wall with normal (-1,0,0) reflects
				// to (-2,0,0), and cushion power 0.7 gives (-1.4,0,0).
				m_DummyVector3 = Vector3.Reflect(m_LastVelocity, collision.contacts[0].normal);
				if (!RemoteSettingsManager.FirebaseRemoteConfig.BallShouldBounce)
				{
					// Without bouncing, the rebound keeps only horizontal motion.
					m_DummyVector3.Set(m_DummyVector3.x, 0, m_DummyVector3.z);
				}

				if (collision.gameObject.tag == eTags.Triangle.ToString())
				{
					RigidBody.velocity = m_DummyVector3.normalized * m_DummyVector3.magnitude * TrianglePowerMultiplier;
				}
				else
				{
					RigidBody.velocity = m_DummyVector3.normalized * m_DummyVector3.magnitude * CushionPowerMultiplier;
				}
			}
		}
	}

	private void OnTriggerEnter(Collider other)
	{
		if (GameManager.GameState != eGameState.Playing)
		{
			return;
		}
		// This check is not part of the else-if chain below, so a collider tagged for completion
		// is handled on its own.
		if (other.gameObject.tag == eTags.GameCompleteTrigger.ToString())
		{
			LevelComplete();
			SoundManager.PlaySFX(SoundManager.BallPot);
		}
		if (other.gameObject.tag == eTags.Hole.ToString())
		{
			// A Hole only slows the ball and signals the pole; leaving it undoes both and restarts
			// the stop check.
			if (!m_InsideHole)
			{
				StopCoroutine("CheckingForStoppedBall");
				m_InsideHole = true;
				RigidBody.drag = DragInHole;
				GameManager.Refs.FieldSwitch.PoleAnimWaitForBall(true);
			}
		}
		else if (other.gameObject.tag == eTags.FlatHole.ToString())
		{
			if (!m_InsideHole)
			{
				StopCoroutine("CheckingForStoppedBall");
				GameManager.Refs.FieldSwitch.PoleAnimWaitForBall(true);
				m_InsideHole = true;
				RigidBody.collisionDetectionMode = CollisionDetectionMode.Discrete;
				RigidBody.isKinematic = true;
				// The flat hole takes over from physics: the ball glides to the hole's centre just
				// below its height, shrinks to nothing, then completes the level.
				m_DummyVector3.Set(other.transform.position.x, transform.position.y - 0.05f, other.transform.position.z);

				RigidBody.DOMove(m_DummyVector3, TimeToGetInHole * 0.5f);
				transform.DOScale(Vector3.zero, TimeToGetInHole).OnComplete(LevelComplete);
				SoundManager.PlaySFX(SoundManager.BallPot);
			}
		}
		else if (other.gameObject.tag == eTags.Obstacle.ToString())
		{
			m_ApplyCurve = false;
			RigidBody.drag = DragAfterPlaying;

		}
		else if (other.gameObject.tag == eTags.Water.ToString())
		{
			m_DummyVector3.Set(transform.position.x, other.transform.position.y + 0.386f, transform.position.z);
			GameManager.Refs.WaterSplash.transform.position = m_DummyVector3;
			GameManager.Refs.WaterSplash.Play();
			BehindBall.SetActive(false);
			InWater = true;
		}
	}

	private void OnTriggerStay(Collider other)
	{
		// Not gated on game state. The push runs along the booster's back direction for as long as
		// the ball stays inside.
		if (other.gameObject.tag == eTags.Booster.ToString())
		{
			HasBoost = true;
			BoostDirection = -other.transform.forward;
		}
	}

	private void OnTriggerExit(Collider other)
	{
		if (GameManager.GameState != eGameState.Playing)
		{
			return;
		}
		if (other.gameObject.tag == eTags.Hole.ToString())
		{
			m_InsideHole = false;
			StartCoroutine("CheckingForStoppedBall");
			GameManager.Refs.FieldSwitch.PoleAnimWaitForBall(false);
			RigidBody.drag = DragAfterPlaying;
		}
		else if (other.gameObject.tag == eTags.Booster.ToString())
		{
			HasBoost = false;
		}
	}


	public void OnGame_ModeSelection(eGameMode i_GameMode) { }
	public void OnGame_Start() { }
	public void OnGame_Reset() { }
	public void OnGame_Pause() { }
	public void OnGame_UnPause() { }
	public void OnGame_Continue() { }
	public virtual void OnGame_OnGamePreOver() { }
	public void OnGame_OnGameOver() { }
	public void LevelComplete()
	{
		gameObject.SetActive(false);

		GameManager.LevelComplete();
	}

	private void KillingFloor()
	{
		// Puts the ball back at the shot's start without a position reset. It also restores the
		// camera state saved in PlayBall.
		transform.position = m_LastPos;
		OnReset(false);
		GameManager.BallStopped();
		GameManager.Refs.CameraManager.UseLastData();
	}

	public void SetGreenDotPos(Vector3 i_Offset)
	{
		GreenDot.gameObject.SetActive(true);

		if (GameManager.Refs.CameraManager.IsTopView)
		{
			// The top view uses a uniform scale taken from the x size.
			GreenDot.transform.localScale = Vector3.one * GreenDotOriginalSize.x;
		}
		else
		{
			GreenDot.transform.localScale = GreenDotOriginalSize;
		}

		GreenDot.transform.rotation = Quaternion.Euler(-90, GameManager.Refs.CameraManager.Camera.transform.eulerAngles.y, 0);
		// The offset is turned by the camera's yaw, so it is relative to the view.
		GreenDot.transform.position = transform.position +
			Quaternion.Euler(0, GameManager.Refs.CameraManager.Camera.transform.eulerAngles.y, 0) * i_Offset
			+ Vector3.up * -0.0336f;
	}

	[Button]
	public void BallBaseVFXAnim()
	{
		BallBaseVFX.gameObject.SetActive(true);
		// The ring grows from zero to its stored scale while fading out after a short delay, then
		// hides itself.
		BallBaseVFX.transform.localScale = Vector3.zero;
		BallBaseVFX.DOFade(1, 0);
		BallBaseVFX.transform.rotation = Quaternion.Euler(90, 0, 0);
		BallBaseVFX.transform.DOScale(m_BallBaseVFXOriginalScale, BallBaseVFXAnimDuration).SetEase(BallBaseVFXEase);
		BallBaseVFX.DOFade(0, BallBaseVFXAnimDuration)
			.SetEase(BallBaseVFXEase)
			.SetDelay(BallBaseVFXAlphaDelay)
			.OnComplete(() =>
			{
				BallBaseVFX.gameObject.SetActive(false);
			});
	}


}

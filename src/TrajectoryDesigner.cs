using System.Collections.Generic;
using LorvaTor;
using UnityEngine;

/// <summary>
/// Works out the aimed shot from the drag and places the child dots along the simulated curved
/// path.
/// </summary>
public class TrajectoryDesigner : LifeCycleAttacher, IUpdateEvents
{
	public float OverallMultiplier = 1;
	public float ForwardMultiplier = 1;
	public float AngleToStartCurve = 45;
	public float CurveMultiplier = 10;

	[Header("Trajectory")]
	public int TrajectoryPoints = 50;
	public float TrajectoryErrorCompensation = 1;
	public int DotsOffset = 1;
	public int DotsAmount = 6;
	public Transform DotsParent;
	public float SizeMultiplier = 1;

	public float m_CurrCurveMultiplier;
	private List<Transform> m_DotChildren = new List<Transform>();
	private List<Vector3> CalculatedTrajectoryPos = new List<Vector3>();
	/// <summary>
	/// The shot the trajectory simulates; the ball is played with it.
	/// </summary>
	public Vector3 m_Direction;

	[Header("Dots")]
	public int InitDistance = 0;//changed the amount of the dots to do not use the dots near the field
	public float YOffset = 0;
	public Material DotsMaterial;

	private int m_DummyInt;
	private float m_DummyFloat;


	public void Awake()
	{
		// Only the children present at Awake become dots. The child count caps how many dots can
		// ever be drawn.
		checkChildren(DotsParent);
		SetDotsColor(Color.white);
	}

	private void checkChildren(Transform i_Transform)
	{
		for (int i = 0; i < i_Transform.childCount; i++)
		{
			m_DotChildren.Add(i_Transform.GetChild(i));
		}
	}

	public void Init()
	{
		foreach (Transform child in m_DotChildren)
		{
			child.localPosition = Vector3.zero;
		}
	}

	private Vector3 initPos;
	private Vector3 initVel;
	private Vector3 Vel;

	/// <summary>
	/// Designs only while the ball waits for its shot (the Idle state GameManager.PlayBall
	/// requires), so the shot's direction and curve stay as they were while the ball rolls.
	/// </summary>
	public virtual void OnUpdate_Update()
	{
		if (GameManager.GameState != eGameState.Idle)
			return;

		DotsParent.gameObject.SetActive(true);

		initVel = m_Direction * 0.1f;
		m_Direction = InputManager.GetDraggedVector();

		// Only a backward pull shoots. A forward drag gives a zero direction, and a zero vector
		// gives angle 0, so there is no curve.
		if (m_Direction.z > 0)
		{
			m_Direction = Vector3.zero;
		}
		else
		{
			m_Direction.Set(m_Direction.x, 0, Mathf.Abs(m_Direction.z));
		}
		// The sideways part is mirrored so the shot goes opposite to the drag, like a slingshot.
		m_Direction.Set(-m_Direction.x, 0, m_Direction.z);

		m_DummyFloat = Vector3.Angle(Vector3.forward, m_Direction.normalized);

		if (m_DummyFloat > AngleToStartCurve)
		{
			// The curve scales with the angle past AngleToStartCurve. With 45 and CurveMultiplier
			// 10, an angle of 67.5 gives 5.
			m_CurrCurveMultiplier = Mathf.Lerp(0, CurveMultiplier, Mathf.InverseLerp(AngleToStartCurve, 90, m_DummyFloat));
		}
		else
		{
			m_CurrCurveMultiplier = 0;
		}

		// Forward speed becomes the full drag length, so wide drags still travel forward. For
		// example, (3, 0, 4) becomes (3, 0, 5).
		m_Direction.Set(m_Direction.x, 0, m_Direction.magnitude * ForwardMultiplier);
		m_Direction *= OverallMultiplier;

		CalculateTrajectory();
		DrawTrajectory(DotsAmount, DotsOffset);
	}

	public void SetDotsColor(Color i_Color)
	{
		// This changes the shared material, so every renderer using it is affected.
		DotsMaterial.SetColor("_ColorMultiplier", i_Color);
	}

	[ContextMenu("Draw Trajectory")]
	public void CalculateTrajectory()
	{
		CalculatedTrajectoryPos.Clear();

		initPos = transform.position;
		Vel = m_Direction * 0.1f;
		CalculatedTrajectoryPos.Add(initPos);

		// Steps with fixedDeltaTime and a sideways push against x, matching the per-physics-step
		// curve force the ball applies.
		for (int i = 1; i < TrajectoryPoints; i++)
		{
			CalculatedTrajectoryPos.Add(CalculatedTrajectoryPos[i - 1] + (Vel * Time.fixedDeltaTime));
			Vel += Vector3.right * -m_Direction.x * 0.1f * m_CurrCurveMultiplier * Time.fixedDeltaTime * TrajectoryErrorCompensation;
		}
	}

	private void DrawTrajectory(int i_DotsAmount, int i_DotsOffset)
	{
		m_DummyInt = 0;
		// Samples every i_DotsOffset-th point from InitDistance. Dots past i_DotsAmount are placed
		// but hidden.
		for (int i = InitDistance; i < CalculatedTrajectoryPos.Count; i += i_DotsOffset)
		{

			// Size grows geometrically. With SizeMultiplier 0.9, the third dot is 0.81.
			m_DotChildren[m_DummyInt].localScale = Vector3.one * Mathf.Pow(SizeMultiplier, m_DummyInt);
			m_DotChildren[m_DummyInt].position = CalculatedTrajectoryPos[i];
			// The lift grows with distance from the start point.
			m_DotChildren[m_DummyInt].position += Vector3.up * Vector3.Distance(m_DotChildren[m_DummyInt].position, transform.position) * YOffset;

			if (m_DummyInt >= i_DotsAmount)
			{
				m_DotChildren[m_DummyInt].gameObject.SetActive(false);
			}
			else
			{
				m_DotChildren[m_DummyInt].gameObject.SetActive(true);
			}

			m_DummyInt++;
			if (m_DummyInt >= m_DotChildren.Count)
			{
				break;
			}
		}
	}

	/// <summary>
	/// Where the last shown dot lies; the ball stops curving when it gets close to it.
	/// </summary>
	public Vector3 LastDotPosition
	{
		get { return m_DotChildren[Mathf.Min(DotsAmount, m_DotChildren.Count) - 1].position; }
	}

	public void HideDots()
	{
		DotsParent.gameObject.SetActive(false);
	}

	/// <summary>
	/// Back to an empty aim at the ball, for a new field.
	/// </summary>
	public void OnReset()
	{
		transform.position = GameManager.Refs.Ball.transform.position;
		m_Direction = Vector3.zero;
		m_CurrCurveMultiplier = 0;
		Init();
	}

	private void OnDrawGizmos()
	{
		for (int i = 0; i < CalculatedTrajectoryPos.Count; i++)
		{
			Gizmos.DrawSphere(CalculatedTrajectoryPos[i], 0.1f);
		}
	}
}

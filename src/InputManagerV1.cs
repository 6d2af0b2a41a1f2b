/*
 * Turns the screen drag into a flat x/z aim vector capped at MaxDistance. For example, a drag of
 * (400,300) has length 500 and becomes (240,0,180).
 */
using LorvaTor;
using UnityEngine;

public class InputManagerV1 : InputManagerBase
{
	public bool InvertInput;

	private Vector3 m_DummyVector3;


	public Vector3 GetDraggedVector()
	{
		m_DummyVector3.Set(m_DraggedVector.x, 0, m_DraggedVector.y);
		if (m_DummyVector3.magnitude > MaxDistance)
		{
			m_DummyVector3 = m_DummyVector3.normalized * MaxDistance;
		}
		return m_DummyVector3;
	}

	public float MaxDistance = 300;
}

using Sirenix.OdinInspector;
using UnityEngine;

/// <summary>
/// Frame-rate counter, added and removed by DebugButton.ToggleFPS; measured over half-second
/// windows of real time.
/// </summary>
public class Fps : MonoBehaviour
{
    public float UpdateInterval = 0.5f;

    [ReadOnly]
    public float FramesPerSecond;

    private int m_Frames;
    private float m_Elapsed;

    private void Update()
    {
        m_Frames++;
        m_Elapsed += Time.unscaledDeltaTime;

        if (m_Elapsed >= UpdateInterval)
        {
            FramesPerSecond = m_Frames / m_Elapsed;
            m_Frames = 0;
            m_Elapsed = 0;
        }
    }
}

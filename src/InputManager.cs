/*
 * Turns a mouse drag into an aim vector for the ball and also handles debug keys. On press, the
 * cursor is stored in the UI space of the camera-based canvas. Each hold in the Idle state
 * recomputes the drag from that point, caps its length and moves the ball's green dot. On release,
 * a long enough drag calls PlayBall, otherwise the aim visuals are hidden. The drag is zeroed only
 * after PlayBall has run.
 */
using LorvaTor;

using UnityEngine;

/// <summary>
/// Overriding InputManagerBase functions
/// </summary>
public class InputManager : InputManagerBase
{
    [Space]
    public float MinDistanceToShot = 25;
    /// <summary>
    /// Cap on drag length, e.g. a drag of (300,400) has length 500 and becomes (180,240).
    /// </summary>
    public float MaxDistance = 300;
    /// <summary>
    /// x scales horizontal drag; y scales vertical drag, except in top view where x is used for
    /// both.
    /// </summary>
    public Vector2 GreenDotVectorMultiplier = new Vector2(1,1);

    /// <summary>
    /// m_VectorFromBall holds the capped drag and is zero outside a drag.
    /// </summary>
    private Vector3 m_VectorFromBall, m_BallInitPosition;
    private Vector3 m_OnDownPos;
    private Vector3 m_DummyVector3;

    public override void OnCoreLoop_Awake()
    {
        base.OnCoreLoop_Awake();

        m_VectorFromBall = Vector3.zero;
    }

    public override void OnUpdate_Update()
    {
        base.OnUpdate_Update();

        // Debug keys: R game over, W level complete, Q/E previous/next game with the top camera
        // reset to the current field, T uses up all tries then fires game over.
        if (Input.GetKeyDown(KeyCode.R))
        {
            GameManager.GameOver();
        }

        if (Input.GetKeyDown(KeyCode.W))
        {
            GameManager.LevelComplete();
        }

        if (Input.GetKeyDown(KeyCode.Q))
        {
            GameManager.SetPreviousGame();
            GameManager.Refs.CameraManager.SetTopCamera(GameManager.Refs.FieldSwitch.CurrField);
        }

        if (Input.GetKeyDown(KeyCode.E))
        {
            GameManager.SetNextGame(true);
            GameManager.Refs.CameraManager.SetTopCamera(GameManager.Refs.FieldSwitch.CurrField);
        }

        if (Input.GetKeyDown(KeyCode.T))
        {
            GameManager.m_CurrTrys = GameManager.MaxTrys;
            GameManager.OnGame_OnGameOver();
        }

        UpdateBallPos();
    }

    public override void OnMouse_Down(GameObject i_ObjectClicked)
    {
        base.OnMouse_Down(i_ObjectClicked);

        m_OnDownPos = Utils.ScreenToUISpace(HUDManager.HUDRefs.CameraBasedCanvas, Input.mousePosition);
    }

    public override void OnMouse_Up(GameObject i_ObjectClicked)
    {
        base.OnMouse_Up(i_ObjectClicked);

        if (m_VectorFromBall.magnitude > MinDistanceToShot)
        {
            GameManager.PlayBall();
        }
        else
        {
            GameManager.Refs.Ball.GreenDot.gameObject.SetActive(false);
            GameManager.Refs.TrajectoryDesigner.HideDots();
        }

        // Clearing here keeps a later release without a hold from shooting with a stale drag.
        m_VectorFromBall = Vector3.zero;
    }

    public void UpdateBallPos()
    {
      
        m_BallInitPosition = Utils.WorldToUISpace(HUDManager.HUDRefs.CameraBasedCanvas, GameManager.Refs.Ball.transform.position);
    }

    public override void OnMouse_Hold(GameObject i_ObjectClicked)
    {
        base.OnMouse_Hold(i_ObjectClicked);

        // Outside aiming (the Idle state PlayBall requires) the drag vector is left as it was.
        if (GameManager.GameState != eGameState.Idle)
            return;

        m_DummyVector3 = Utils.ScreenToUISpace(HUDManager.HUDRefs.CameraBasedCanvas, Input.mousePosition);

        // At the start position the cursor may not rise above the press point, e.g. a drag from
        // y=100 to y=160 is held at 100, giving zero vertical drag.
        if (GameManager.Refs.Ball.IsInitPos)
        {
            if (m_DummyVector3.y > m_OnDownPos.y)
            {
                m_DummyVector3.Set(m_DummyVector3.x, m_OnDownPos.y, m_DummyVector3.z);
            }
           
        }

        m_VectorFromBall = m_DummyVector3 - m_OnDownPos;

        if (m_VectorFromBall.magnitude > MaxDistance)
        {
            m_VectorFromBall = m_VectorFromBall.normalized * MaxDistance;
        }

        // Vertical drag goes into z and y stays zero, so the dot offset lies on a flat plane.
        m_DummyVector3.Set(
            m_VectorFromBall.x * GreenDotVectorMultiplier.x, 0,
            m_VectorFromBall.y * (GameManager.Refs.CameraManager.IsTopView ? GreenDotVectorMultiplier.x : GreenDotVectorMultiplier.y));

        GameManager.Refs.Ball.SetGreenDotPos(m_DummyVector3);
    }

    public Vector3 GetDraggedVector()
    {
        m_DummyVector3.Set(m_VectorFromBall.x, 0,m_VectorFromBall.y);
        // Rotating by the camera rig turns the flat drag into a world direction that follows the
        // camera's facing.
        m_DummyVector3 = GameManager.Refs.CameraManager.CameraRig.rotation * m_DummyVector3;
        return m_DummyVector3;
    }
    
}

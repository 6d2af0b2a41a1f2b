/*
 * Moves a camera rig and its child camera each fixed step toward a target pose held in
 * CurrCameraData. Triggers and other code write that pose through SetData. OnFixedUpdate_Update
 * turns the pose into a rig target, either following the ball along one axis or using a fixed
 * position, turns the camera toward the ball while FocusBall is set, and then lerps the rig unless
 * the state is Dotween or a top-view switch is running. SwitchTopState tweens between this view
 * and an overhead view sized to the current field. SetLastData and UseLastData save and restore a
 * pose, and OnReset clears the data and rig on awake, restart and level completion.
 */
using UnityEngine;
using DG.Tweening;
using LorvaTor;
using Sirenix.OdinInspector;

public class CameraManager : LifeCycleAttacher, IFixedUpdateEvents, ICoreLoopEvents, ILevelEvents
{
    #region Declarations

    //Focus Ball
    [Header("Focus Ball")]
    public bool FocusBall = false;
    /// <summary>
    /// Scales the lerp factor both for turning the camera toward the ball and for easing it back to
    /// its original local rotation.
    /// </summary>
    public float FocusBallSpeed = 3;
    /// <summary>
    /// Seconds after SetData turns FocusBall on before a delayed call turns it off again.
    /// </summary>
    public float TimeUntilStopFocusBall = 2;
    /// <summary>
    /// SetData starts focusing only when the rig is farther than this from the new target position.
    /// </summary>
    public float MinDistanceToTriggerFocusBall = .5f;

    [Header("Pos Lerp")]
    public float ManualSetPosLerpSpeed = 3;
    public float FollowBallPosLerpSpeed = 3;

    /// <summary>
    /// Chosen by the state branch of OnFixedUpdate_Update; while it is 0 the rig position lerp does
    /// not move the rig.
    /// </summary>
    float m_ActualPosLerpSpeed = 0;

    [Header("Rot Lerp")]
    public float ManualSetRotLerpSpeed = 3;
    public float FollowBallRotLerpSpeed = 3;

    public float DistanceFromObjectiveToStartRotation = .5f;

    float m_ActualRotLerpSpeed = 0;

    [Header("Refs")]
    [NotNull]
    public Transform CameraRig;
    [NotNull]
    public Camera Camera;

    [Header("Set In Play Mode for Debug.")]
    [ReadOnly]
    public bool IsTopView = false;

    /// <summary>
    /// True while top-view switch tweens run, so the fixed-step rig lerp does not fight them; the
    /// OnComplete of the camera rotation tween clears it.
    /// </summary>
    bool m_IsChangingTopView;

    /// <summary>
    /// The pose the fixed update chases; it is a struct, so callers edit this field directly.
    /// </summary>
    public CameraData CurrCameraData;
    public CameraData LastCameraData;

    [Header("Top View")]
    public float TimeToGetToLastPosByUnit = 1;
    /// <summary>
    /// Local height above the rig that the camera moves to in top view.
    /// </summary>
    public float CameraHeight = 15;
    /// <summary>
    /// The two curves map field width and depth to a field of view, and SetFieldOfViewBasedOnLevel
    /// takes the larger result.
    /// </summary>
    public AnimationCurve FieldOfViewBySizeVertical;
    public AnimationCurve FieldOfViewBySizeHorizontal;
    public float SwitchTopViewDuration = 1;
    /// <summary>
    /// These three are captured once in OnCoreLoop_Awake and restored when top view is left.
    /// </summary>
    float m_OriginalFieldOfView = 0;
    Vector3 m_CameraOriginalPos;
    Quaternion m_CameraOriginalRotation;

    /// <summary>
    /// Gap along z from the rig to the ball at startup; follow mode keeps this offset along
    /// whichever axis it tracks.
    /// </summary>
    float m_OriginalForwardDistanceFromBall;
    /// <summary>
    /// Rig destination, written each fixed step by the state branch or by SetTopViewPos in top
    /// view.
    /// </summary>
    Vector3 m_CameraRigPosition;

    /// <summary>
    /// Scratch values reused by the ball-focus calculation.
    /// </summary>
    Vector3 m_DummyVector3;
    Quaternion m_DummyQuaternion;

    #endregion

    #region Life Cycle

    protected override int GetExecutionOrder()
    {
        // Runs after listeners at the default order (-250), so camera data set by others is
        // already initialised.
        return Constants.ExecutionOrder_CameraManager;
    }

    #endregion

    #region Top View

    public void SwitchTopState()
    {
        // Switches only while the ball rests and waits for its shot, when the Camera Button is
        // interactable.
        if (GameManager.GameState != eGameState.Idle)
            return;

        IsTopView = !IsTopView;

        // Stops the camera's local move and rotate tweens from an unfinished switch; the rig,
        // scale and field-of-view tweens carry no ID and keep running.
        DOTween.Kill(DOTweenIDs.CameraTopViewAnimID);
        // IsTopView is already flipped, so when leaving top view this pass rebuilds
        // m_CameraRigPosition from CurrCameraData for the rig tween below to use.
        OnFixedUpdate_Update();

        if (IsTopView)
        {
            m_IsChangingTopView = true;

            // Puts the rig target over the field's centre and starts the field-of-view tween.
            SetTopCamera(GameManager.Refs.FieldSwitch.CurrField);
            CameraRig.DOMove(m_CameraRigPosition, SwitchTopViewDuration);
            // Zero rig rotation plus a 90-degree local pitch makes the camera look straight down
            // in world space.
            CameraRig.DORotate(Vector3.zero, SwitchTopViewDuration);

            Camera.transform.DOLocalMove(Vector3.up * CameraHeight, SwitchTopViewDuration)
                .SetId(DOTweenIDs.CameraTopViewAnimID);

            Camera.transform.DOLocalRotate(Vector3.right * 90, SwitchTopViewDuration)
                .SetId(DOTweenIDs.CameraTopViewAnimID).OnComplete(() => { m_IsChangingTopView = false; });

            // Scales the trajectory background uniformly to the x component of its original scale.
            GameManager.Refs.TrajectoryBG.transform.DOScale(Vector3.one * GameManager.m_TrajectoryOriginalScale.x, SwitchTopViewDuration);
        }
        else
        {
            m_IsChangingTopView = true;

            // The destination is the target that the update pass above just refreshed.
            CameraRig.DOMove(m_CameraRigPosition, SwitchTopViewDuration);
            CameraRig.DORotate(CurrCameraData.FinalRot, SwitchTopViewDuration);

            Camera.transform.DOLocalMove(m_CameraOriginalPos, SwitchTopViewDuration)
                .SetId(DOTweenIDs.CameraTopViewAnimID);

            Camera.transform.DOLocalRotate(m_CameraOriginalRotation.eulerAngles, SwitchTopViewDuration)
                .SetId(DOTweenIDs.CameraTopViewAnimID).OnComplete(() => { m_IsChangingTopView = false; });

            GameManager.Refs.TrajectoryBG.transform.DOScale(GameManager.m_TrajectoryOriginalScale, SwitchTopViewDuration);
            Camera.DOFieldOfView(m_OriginalFieldOfView, SwitchTopViewDuration);
        }
    }

    #endregion

    #region Core Loop

    //Program Startup - Called Once
    public virtual void OnCoreLoop_Awake()
    {
        // Ball z minus rig z, measured before OnReset moves the rig to the origin.
        m_OriginalForwardDistanceFromBall = GameManager.Refs.Ball.transform.position.z - CameraRig.position.z;

        m_CameraOriginalPos = Camera.transform.localPosition;
        m_CameraOriginalRotation = Camera.transform.localRotation;

        m_OriginalFieldOfView= Camera.fieldOfView;

        OnReset();
    }

    [Button]
    public void PrintBallPosRelationToCamera()
    {
        // Inspector button that logs the ball's position in canvas space and in screen space.
        Debug.LogError("World To UI " + Utils.WorldToUISpace(HUDManager.HUDRefs.CameraBasedCanvas, GameManager.Refs.Ball.transform.position));
        Debug.LogError("World To Screen " + Camera.WorldToScreenPoint(GameManager.Refs.Ball.transform.position));

    }

    // Called on Level Load
    public virtual void OnCoreLoop_Start()
    {
    }

    // Called every Update
    public virtual void OnUpdate_Update()
    {

    }

    // Called each time a Level is completed
    public virtual void OnCoreLoop_End()
    {

    }

    // Called each time a Level is restarted
    public void OnCoreLoop_Reset()
    {
        OnReset();
    }

    #endregion

    #region Fixed Update

    public virtual void OnFixedUpdate_Update()
    {
        // In top view the rig target comes from SetTopViewPos, so state handling and ball focus
        // are skipped.
        if (IsTopView == false)
        {
            //Calculate Position
            switch (CurrCameraData.CameraState)
            {
                case CameraState.FollowBall:

                    CameraStateIsFollowBall();

                    break;
                case CameraState.ManualSet:

                    // Manual mode uses the stored position unchanged as the rig target.
                    m_CameraRigPosition.Set(CurrCameraData.FinalPos.x, CurrCameraData.FinalPos.y, CurrCameraData.FinalPos.z);

                    m_ActualPosLerpSpeed = ManualSetPosLerpSpeed;
                    m_ActualRotLerpSpeed = ManualSetRotLerpSpeed;

                    break;
            }

            if (FocusBall)
            {
                // Rotation that points the camera from its own position toward the ball.
                m_DummyQuaternion = Quaternion.LookRotation((GameManager.Refs.Ball.transform.position - Camera.transform.position).normalized);

                // Keeps the original pitch, takes only the yaw toward the ball and zeroes roll, so
                // the camera pans sideways without tilting.
                m_DummyVector3.Set(m_CameraOriginalRotation.eulerAngles.x, m_DummyQuaternion.eulerAngles.y, 0);
                m_DummyQuaternion.eulerAngles = m_DummyVector3;

                Camera.transform.rotation = Quaternion.Lerp(Camera.transform.rotation, m_DummyQuaternion, FocusBallSpeed * Time.deltaTime);
            }
            else
            {
                // With focus off, the camera eases back to the local rotation captured at startup.
                Camera.transform.localRotation = Quaternion.Lerp(Camera.transform.localRotation, m_CameraOriginalRotation, FocusBallSpeed * Time.deltaTime);
            }

        }

        //Lerp Position and Rotaion 
        if (CurrCameraData.CameraState != CameraState.Dotween && m_IsChangingTopView == false)
        {
            // With a 0.02 s step and speed 3, the rig covers 6% of the remaining gap each step, so
            // it slows as it nears the target.
            CameraRig.position =  Vector3.Lerp(CameraRig.position, m_CameraRigPosition, Time.fixedDeltaTime * m_ActualPosLerpSpeed);
            // In top view the rig rotation is left to the switch tweens.
            if (IsTopView == false)
                CameraRig.rotation = Quaternion.Lerp(CameraRig.rotation, Quaternion.Euler(CurrCameraData.FinalRot), Time.fixedDeltaTime * m_ActualRotLerpSpeed);
        }

    }

    #endregion

    #region Top View

    public void SetTopCamera(FieldRefs i_CurrField)
    {
        SetTopViewPos(i_CurrField);
        SetFieldOfViewBasedOnLevel(i_CurrField);
    }

    public void SetTopViewPos(FieldRefs i_CurrField)
    {
        // Origin.y holds the field's centre on the z axis; the rig stays at height 0 and the
        // camera supplies the height.
        if (IsTopView)
            m_CameraRigPosition.Set(i_CurrField.Origin.x, 0, i_CurrField.Origin.y - 0.32f);
    }

    public void SetFieldOfViewBasedOnLevel(FieldRefs i_CurrField)
    {
        if(IsTopView)
        {
            // The larger requirement wins; if width asks for 40 and depth for 55, the view uses
            // 55.
            Camera.DOFieldOfView(Mathf.Max(FieldOfViewBySizeHorizontal.Evaluate(i_CurrField.Size.x), FieldOfViewBySizeVertical.Evaluate(i_CurrField.Size.y)), SwitchTopViewDuration);
        }
    }

    #endregion

    #region Level Events

    public void OnLevel_Start(LevelData i_Level)
    {

    }
    public void OnLevel_Complete(LevelData i_Level)
    {
        // RotateToDefault starts a rig rotation tween whose completion runs OnReset again.
        RotateToDefault();
        OnReset();
    }

    public void OnLevel_Fail(LevelData i_Level)
    {

    }

    #endregion

    #region Camera States

    /// <summary>
    /// Follow mode keeps the offset on the tracked axis and takes the other two coordinates from
    /// FinalPos. For Vertical, a ball at z 10 with an offset of 6 puts the rig at z 4. Right
    /// subtracts the offset from the ball's x and Left adds it. Any other axis leaves the previous
    /// target in place.
    /// </summary>
    void CameraStateIsFollowBall()
    {
        switch (CurrCameraData.MovementAxis)
        {
            case MovementAxis.Vertical:
                m_CameraRigPosition.Set(CurrCameraData.FinalPos.x, CurrCameraData.FinalPos.y, 
                    GameManager.Refs.Ball.transform.position.z - m_OriginalForwardDistanceFromBall);
                break;
            case MovementAxis.Right:
                m_CameraRigPosition.Set(GameManager.Refs.Ball.transform.position.x - m_OriginalForwardDistanceFromBall, CurrCameraData.FinalPos.y, CurrCameraData.FinalPos.z);
                break;
            case MovementAxis.Left:
                m_CameraRigPosition.Set(GameManager.Refs.Ball.transform.position.x + m_OriginalForwardDistanceFromBall, CurrCameraData.FinalPos.y, CurrCameraData.FinalPos.z);
                break;
        }

        // Only the speeds differ from manual mode; the shared lerp in the fixed update uses
        // whichever pair was set last.
        m_ActualPosLerpSpeed = FollowBallPosLerpSpeed;
        m_ActualRotLerpSpeed = FollowBallRotLerpSpeed;
    }



    public void RotateToDefault()
    {
        if (IsTopView)
            return;

        // Dotween state stops the fixed-step lerp so the tween alone drives the rig.
        CurrCameraData.CameraState = CameraState.Dotween;
        // The 0.5 s delay plus a duration of Field2AnimDuration minus 0.5 makes the rotation end
        // with the field animation; with a duration of 2 it runs from 0.5 s to 2 s.
        CameraRig.DORotate(Vector3.zero, GameManager.Refs.FieldSwitch.Field2AnimDuration - .5f).SetDelay(.5f).OnComplete(OnReset);
    }
    #endregion

    #region Resset

    public void OnReset()
    {
        CurrCameraData.CameraState = CameraState.ManualSet;

        CurrCameraData.MovementAxis = MovementAxis.Vertical;

        CurrCameraData.FinalPos = CurrCameraData.FinalRot = Vector3.zero;

        // In top view the rig keeps its overhead position, but its rotation is still reset below.
        if (!IsTopView)
        {
            CameraRig.position = Vector3.zero;
        }

        CameraRig.rotation = Quaternion.identity;
    }

    #endregion

    #region Utils

    private void OnDrawGizmos()
    {

    }

    #endregion

    #region External Setters

    public void SetData(CameraState i_CameraState, MovementAxis i_MovementAxis, Vector3 i_Position, Vector3 i_Rotation, bool i_FocusBall)
    {
        CurrCameraData.CameraState = i_CameraState;
        CurrCameraData.MovementAxis = i_MovementAxis;

        CurrCameraData.FinalPos = i_Position;
        CurrCameraData.FinalRot = i_Rotation;

        // Focus starts only when the trigger asks for it and the rig still has more than
        // MinDistanceToTriggerFocusBall to travel.
        if (i_FocusBall && Vector3.Distance(CameraRig.transform.position, CurrCameraData.FinalPos) > MinDistanceToTriggerFocusBall)
        {
            FocusBall = true;
            // Cancels any pending stop call, so every qualifying SetData restarts the full
            // TimeUntilStopFocusBall timer.
            DOTween.Kill(DOTweenIDs.CameraFocusBall);
            DOVirtual.DelayedCall(TimeUntilStopFocusBall, () =>
            {
                FocusBall = false;
            }).SetId(DOTweenIDs.CameraFocusBall);
        }
        
    }

    #endregion

    #region External Setters - Last Data

    public void SetLastData()
    {
        // CameraData is a struct, so this keeps a copy that later edits to CurrCameraData leave
        // alone.
        LastCameraData = CurrCameraData;
    }

    public void UseLastData()
    {
        // In top view the rig does not follow the pose, so the saved data is restored at once.
        if(IsTopView)
        {
            CurrCameraData = LastCameraData;
            GameManager.GameState = eGameState.Idle;
            HUDManager.ShowTrajectoryBG();
            return;
        }

        // Play is paused while the rig travels back; the completion callback sets Idle and shows
        // the trajectory background.
        GameManager.GameState = eGameState.Paused;

        // Dotween state keeps the fixed-step lerp from fighting the return tweens.
        CurrCameraData.CameraState = CameraState.Dotween;
        CameraRig.DOMove(LastCameraData.FinalPos, Vector3.Distance(CameraRig.transform.position, LastCameraData.FinalPos) * TimeToGetToLastPosByUnit).
            OnComplete(() => 
            {
                CurrCameraData = LastCameraData;
                GameManager.GameState = eGameState.Idle;
                HUDManager.ShowTrajectoryBG();
            });

        // Both tweens take their duration from the same distance, so position and rotation arrive
        // together.
        CameraRig.DORotate(LastCameraData.FinalRot, Vector3.Distance(CameraRig.transform.position, LastCameraData.FinalPos) * TimeToGetToLastPosByUnit);
    }

    #endregion
}

/*
 * Turns raw mouse button events into click, double-click, press (long hold), hold and drag
 * gestures, and forwards each of them, along with keyboard events, to LifeCycleManager.
 * InputBehaviour sits on clickable objects and passes Unity's OnMouseDown/OnMouseUp to the input
 * manager. InputManagerBase records the down state and position, then its per-frame
 * OnUpdate_Update advances timers and decides press and drag. ClickTimer sends a pending single
 * click once the double-click window runs out, and up events count clicks so that a second up
 * inside the window becomes a double click. All gesture state lives in shared fields that
 * OnCoreLoop_Reset clears together, and every handler does nothing while Active is false.
 */
using Sirenix.OdinInspector;
using UnityEngine;

namespace LorvaTor
{
    /// <summary>
    /// Unity calls OnMouseDown/OnMouseUp on this component when its collider is clicked; it passes
    /// its own GameObject as the clicked object.
    /// </summary>
    public abstract class InputBehaviour : LifeCycleAttacher
    {
        protected override int GetExecutionOrder()
        {
            return Constants.ExecutionOrder_InputBehaviour;
        }

        public void OnMouseDown()
        {
            // Needs a live Managers instance: without one the InputManager property yields null
            // and this call throws a NullReferenceException.
            InputManager.OnMouse_Down(gameObject);
        }

        public void OnMouseUp()
        {
            InputManager.OnMouse_Up(gameObject);
        }
    }

    public class InputManagerBase : LifeCycleAttacher,
                                    IMouseInputEvents,
                                    IKeyboardInputEvents,
                                    ICoreLoopEvents,
                                    IInitializationEvents,
                                    IUpdateEvents,
                                    IFixedUpdateEvents
    {
        [Header("Configuration")]
        public bool Active = true;

        /// <summary>
        /// Worked case with the defaults (0.25 s double-click window, 0.5 s press), holding the
        /// second down after one click. When false, ClickTimer also runs while the button is down,
        /// so the pending click fires at about 0.25 s and the press at 0.5 s. When true, ClickTimer
        /// is skipped while down, and at 0.5 s OnMouse_Press zeroes m_NumClicks, so only the press
        /// fires.
        /// </summary>
        [Tooltip("If we hold on the second down should it trigger click and hold or just hold?")]
        public bool IndependantClickAndPress = false;
        /// <summary>
        /// When true, a drag that moves less than MinDistanceToDeltaDrag per frame for
        /// TimeToPressAfterDrag seconds turns back into a press, and starting a drag re-anchors its
        /// origin; when false, a drag that has begun lasts until the button is released.
        /// </summary>
        public bool ResetDragIfIdle = true;


        [Header("Double Click")]
        public float TimeToDoDoubleClick = 0.25f;


        [Header("Press")]
        public float TimeToStartPress = 0.5f;
        public float TimeToPressAfterDrag = 0.5f;


        [Header("Drag")]
        public float DistanceToStartDrag = 0.5f;
        public float MinDistanceToDeltaDrag = 0.5f;


        [Header("States")]
        [ShowInInspector]
        eMouseState MouseState = eMouseState.Up;

        [ReadOnly]
        public GameObject ObjectClicked = null;


        [ReadOnly]
        public bool m_IsPressing = false;

        [ReadOnly]
        public bool m_isDraging = false;


        /// <summary>
        /// Shared timer that starts at the first down of a click sequence and keeps counting
        /// through the hold (OnUpdate_Update) and the following up time (ClickTimer); it is reset
        /// on a down only when no click is pending.
        /// </summary>
        float m_CurrTimeToDoDoubleClick = 0;

        /// <summary>
        /// Counts ups that were neither a drag nor a press: 1 means a single click is waiting on
        /// the window and 2 fires a double click; Click, DoubleClick and Press all set it back to
        /// 0.
        /// </summary>
        int m_NumClicks = 0;

        float m_CurrTimeToStartPress = 0;

        /// <summary>
        /// Seconds the pointer has moved less than MinDistanceToDeltaDrag per frame while down; any
        /// larger move clears it, and so does the up.
        /// </summary>
        float m_CurrTimetoPressAfterDragIdle = 0;




        protected Vector2 m_DraggedVector;

        /// <summary>
        /// Pointer movement since the previous frame; this, not the total displacement, is what
        /// OnMouse_Drag receives.
        /// </summary>
        protected Vector2 m_DeltaDragVector;


        Vector2 m_MouseDownPos;

        Vector2 m_MouseLastPos;



        protected override int GetExecutionOrder()
        {
            return Constants.ExecutionOrder_InputManager;
        }

        public void OnInit_AppLaunch()
        {

        }

        public void OnInit_Init()
        {
            Active = true;
        }

        public virtual void OnCoreLoop_Awake()
        {

        }
        public virtual void OnCoreLoop_Start()
        {

        }
        public virtual void OnCoreLoop_End()
        {

        }
        /// <summary>
        /// Puts every gesture field back to its starting value, so no pending click, press or drag
        /// carries over into the next loop.
        /// </summary>
        public virtual void OnCoreLoop_Reset()
        {
            MouseState = eMouseState.Up;

            ObjectClicked = null;

            m_IsPressing = m_isDraging = false;

            m_CurrTimeToDoDoubleClick = m_NumClicks = 0;

            m_CurrTimeToStartPress = m_CurrTimetoPressAfterDragIdle = 0;

            m_DraggedVector = m_DeltaDragVector = Vector3.zero;

            m_MouseDownPos = m_MouseLastPos = Vector3.zero;
        }

        public virtual void OnUpdate_Update()
        {
            // Escape opens a Yes/No quit box: Yes calls Utils.QuitApplication, No is set as a
            // closing button, and GameManager is told when the box opens and closes. If there is
            // no menu MessageBox, only an error is logged.
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                if (MenuManager.MenuScreensRefs != null && MenuManager.MenuScreensRefs.MessageBox != null)
                {
                    MenuManager.MenuScreensRefs.MessageBox.Open("Do you want to quit?",
                                            MessageBox.Builder()
                                                      .SetOnOpenStartCallback(() => GameManager.OnQuitMenuOpen())
                                                      .SetOnCloseEndCallback(() => GameManager.OnQuitMenuClose())
                                                      .SetActiveButtons(eMessageBoxButtons.Yes | eMessageBoxButtons.No)
                                                      .SetClosingButtons(eMessageBoxButtons.No)
                                                      .SetYesButtonCallBack(() => Utils.QuitApplication()));
                }
                else
                {
                    Debug.LogErrorFormat("{0}:{1}()-Quit, MessageBox is Null", name, nameof(OnUpdate_Update));
                }
            }

            // The double-click timer runs here while held; ClickTimer counts only the frames the
            // button is up.
            if (MouseState == eMouseState.Down)
            {
                m_CurrTimeToDoDoubleClick += Time.deltaTime;

                m_CurrTimeToStartPress += Time.deltaTime;

                // Press fires once, when the threshold passes with no drag active.
                if (m_CurrTimeToStartPress > TimeToStartPress && !m_isDraging && !m_IsPressing)
                {
                    // OnMouse_Press sets m_IsPressing, which blocks further press events until the
                    // up, and it drops any pending click.
                    OnMouse_Press(ObjectClicked);
                }

                // Hold is raised on every down frame, including frames after a press and frames
                // during a drag.
                OnMouse_Hold(ObjectClicked);

                // Press is tested before SetDrag, so on the frame a drag starts the press test
                // still sees the previous m_isDraging.
                SetDrag();
            }
            else if (MouseState == eMouseState.Up && IndependantClickAndPress)
            {
                ClickTimer();
            }

            // This is not an else branch: with IndependantClickAndPress false, ClickTimer runs
            // every frame, whether the button is Down or Up.
            if (!IndependantClickAndPress)
            {
                ClickTimer();
            }
        }

        public virtual void OnFixedUpdate_Update()
        {

        }

        /// <summary>
        /// Fires the single click once a click is pending and the shared timer passes
        /// TimeToDoDoubleClick; OnMouse_Click zeroes m_NumClicks, so it fires only once. E.g. a 0.1
        /// s click with no second down: about 0.15 s after the up the timer passes 0.25 and the
        /// click goes out.
        /// </summary>
        private void ClickTimer()
        {
            if (m_NumClicks > 0)
            {
                // While down, OnUpdate_Update has already added deltaTime, so adding it again here
                // would count the time twice.
                if (MouseState != eMouseState.Down)
                    m_CurrTimeToDoDoubleClick += Time.deltaTime;

                if (m_CurrTimeToDoDoubleClick > TimeToDoDoubleClick)
                {
                    OnMouse_Click(ObjectClicked);
                }
            }
        }

        /// <summary>
        /// Runs on each down frame: it computes total and per-frame displacement, starts or ends
        /// the drag according to ResetDragIfIdle, then dispatches OnMouse_Drag while dragging.
        /// </summary>
        private void SetDrag()
        {
            m_DraggedVector = (Vector2)Input.mousePosition - m_MouseDownPos;

            m_DeltaDragVector = (Vector2)Input.mousePosition - m_MouseLastPos;

            // Stored after the delta is taken, so next frame's delta is measured from this
            // position.
            m_MouseLastPos = Input.mousePosition;


            if (ResetDragIfIdle)
            {
                if (m_DeltaDragVector.magnitude < MinDistanceToDeltaDrag)
                {
                    m_CurrTimetoPressAfterDragIdle += Time.deltaTime;

                    // After enough idle time the drag ends and the gesture counts as pressing;
                    // m_IsPressing is set directly, so no Press event is sent, and the later up is
                    // not counted as a click.
                    if (m_CurrTimetoPressAfterDragIdle > TimeToPressAfterDrag)
                    {
                        m_isDraging = false;

                        m_IsPressing = true;
                    }
                }
                else
                {
                    // Any frame move of at least MinDistanceToDeltaDrag restarts the idle count.
                    m_CurrTimetoPressAfterDragIdle = 0;

                    // A drag starts past DistanceToStartDrag from the down point; the origin is then
                    // re-anchored so m_DraggedVector is measured from this point.
                    if (!m_isDraging && m_DraggedVector.magnitude > DistanceToStartDrag)
                    {
                        m_isDraging = true;

                        // Starting a drag clears press state; the up that ends this drag is still
                        // not counted as a click because m_isDraging is true.
                        m_IsPressing = false;

                        m_MouseDownPos = m_MouseLastPos = Input.mousePosition;
                    }
                }
            }
            else
            {
                // Without idle reset, a drag starts once the pointer is farther than
                // DistanceToStartDrag from the down point and has moved this frame. E.g. down at
                // (100,100), now at (100,103) after a 1 px move: 3 > 0.5, so the drag begins and
                // stays on until the up.
                if (m_DraggedVector.magnitude > DistanceToStartDrag && m_DeltaDragVector.magnitude > 0)
                {
                    m_isDraging = true;
                }
            }


            if (m_isDraging)
            {
                // On the frame a drag starts, the delta still holds that frame's movement, because
                // re-anchoring happens after the delta was computed.
                OnMouse_Drag(ObjectClicked, m_DeltaDragVector);
            }
        }

        #region MouseEvents
        /// <summary>
        /// Forwards the down first, then records the target and position. The double-click timer
        /// restarts only when no click is pending, so a second down inside the window keeps
        /// counting from the first.
        /// </summary>
        public virtual void OnMouse_Down(GameObject i_ObjectClicked)
        {
            if (!Active) { return; }

            LifeCycleManager.Instance.OnMouse_Down(i_ObjectClicked);

            ObjectClicked = i_ObjectClicked;

            MouseState = eMouseState.Down;

            m_MouseDownPos = m_MouseLastPos = Input.mousePosition;

            if (m_NumClicks == 0)
            {
                m_CurrTimeToDoDoubleClick = 0;
            }
        }

        public virtual void OnMouse_Hold(GameObject i_ObjectClicked)
        {
            if (!Active) { return; }

            LifeCycleManager.Instance.OnMouse_Hold(i_ObjectClicked);
        }

        /// <summary>
        /// The up counts as a click only if the gesture was neither a drag nor a press; then all
        /// per-gesture state is cleared. A second counted up inside the window fires the double
        /// click at once, so the earlier single click is never sent.
        /// </summary>
        public virtual void OnMouse_Up(GameObject i_ObjectClicked)
        {
            if (!Active) { return; }

            LifeCycleManager.Instance.OnMouse_Up(i_ObjectClicked);

            if (!m_isDraging && !m_IsPressing)
            {
                m_NumClicks++;
            }

            MouseState = eMouseState.Up;

            m_IsPressing = false;

            m_CurrTimeToStartPress = m_CurrTimetoPressAfterDragIdle = 0;

            m_isDraging = false;

            if (m_NumClicks == 2)
            {
                OnMouse_DoubleClick(i_ObjectClicked);
            }
        }

        public virtual void OnMouse_Click(GameObject i_ObjectClicked)
        {
            if (!Active) { return; }

            LifeCycleManager.Instance.OnMouse_Click(i_ObjectClicked);

            m_NumClicks = 0;

            ObjectClicked = null;
        }

        public virtual void OnMouse_DoubleClick(GameObject i_ObjectClicked)
        {
            if (!Active) { return; }

            LifeCycleManager.Instance.OnMouse_DoubleClick(i_ObjectClicked);

            m_NumClicks = 0;

            ObjectClicked = null;
        }

        /// <summary>
        /// Unlike Click, this keeps ObjectClicked, so Hold and Drag later in the same gesture still
        /// report their target.
        /// </summary>
        public virtual void OnMouse_Press(GameObject i_ObjectClicked)
        {
            if (!Active) { return; }

            LifeCycleManager.Instance.OnMouse_Press(i_ObjectClicked);

            m_IsPressing = true;

            m_NumClicks = 0;
        }

        public virtual void OnMouse_Drag(GameObject i_ObjectClicked, Vector2 i_DeltaVector)
        {
            if (!Active) { return; }

            LifeCycleManager.Instance.OnMouse_Drag(i_ObjectClicked, i_DeltaVector);
        }
        #endregion

        #region KeyboardEvents
        public virtual void OnKeyboard_KeyDown(KeyCode i_KeyCode)
        {
            if (!Active) { return; }

            LifeCycleManager.Instance.OnKeyboard_KeyDown(i_KeyCode);
        }
        public virtual void OnKeyboard_KeyHold(KeyCode i_KeyCode)
        {
            if (!Active) { return; }

            LifeCycleManager.Instance.OnKeyboard_KeyHold(i_KeyCode);
        }
        public virtual void OnKeyboard_KeyUp(KeyCode i_KeyCode)
        {
            if (!Active) { return; }

            LifeCycleManager.Instance.OnKeyboard_KeyUp(i_KeyCode);
        }
        #endregion
    }
}

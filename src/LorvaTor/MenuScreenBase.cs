/*
 * Shows and hides a menu panel by fading a CanvasGroup's alpha and scaling a child "Screen"
 * transform with DOTween tweens that ignore Time.timeScale, and reports the start and end of each
 * transition to MenuManager. GamePlayReset puts the panel in its hidden state: canvas group active
 * but transparent and non-interactive, screen scaled to zero, close button rewired. Open activates
 * the object and tweens alpha to 1 and scale to OpenedSize, and Close tweens both back to zero. In
 * both directions the scale tween's completion runs the end hook: after opening it enables
 * interaction, and after closing it deactivates the object. SetRefs fills the three references
 * from child object names in the editor.
 */
using System;
using System.Linq;
using DG.Tweening;
using Sirenix.OdinInspector;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace LorvaTor
{
    public class MenuScreenBase : LateBehaviour, ICoreLoopEvents, IUpdateEvents, IFixedUpdateEvents
    {
        /// <summary>
        /// When true, a core loop reset leaves the object inactive; when false it stays active but
        /// transparent, because GamePlayReset has already zeroed alpha.
        /// </summary>
        public bool HideOnReset = true;

        /// <summary>
        /// The fade durations and eases here are separate from the scale ones below, so the two
        /// tweens can end at different times, and only the scale tween fires the open and close end
        /// hooks.
        /// </summary>
        [BoxGroup("Menu Screen Base"), BoxGroup("Menu Screen Base"), Header("Canvas Group")]
        public float GroupAnimationInDuration = 0.5f;

        [BoxGroup("Menu Screen Base")] public float GroupAnimationOutDuration = 0.5f;
        [BoxGroup("Menu Screen Base")] public Ease GroupEaseIn = Ease.Linear;
        [BoxGroup("Menu Screen Base")] public Ease GroupEaseOut = Ease.Linear;

        [BoxGroup("Menu Screen Base"), BoxGroup("Menu Screen Base"), Header("Screen")]
        public float ScreenAnimationInDuration = 0.5f;

        [BoxGroup("Menu Screen Base")] public float ScreenAnimationOutDuration = 0.5f;
        [BoxGroup("Menu Screen Base")] public Ease ScreenEaseIn = Ease.Linear;
        [BoxGroup("Menu Screen Base")] public Ease ScreenEaseOut = Ease.Linear;

        [BoxGroup("Menu Screen Base")]
        [TooltipAttribute("Object must be named - Canvas Group")]
        [Sirenix.OdinInspector.ReadOnlyAttribute]
        public CanvasGroup CanvasGroup;

        [BoxGroup("Menu Screen Base")]
        [TooltipAttribute("Object must be named - Screen")]
        [Sirenix.OdinInspector.ReadOnlyAttribute]
        public Transform Screen;

        [BoxGroup("Menu Screen Base")]
        [Sirenix.OdinInspector.ReadOnlyAttribute]
        [TooltipAttribute("Object must be named - Close Button")]
        public Button CloseButton;

        /// <summary>
        /// Not serialized, so it returns to "Canvas Group" on each load; the dropdown lists the
        /// names of every CanvasGroup under this object, inactive ones included.
        /// </summary>
        [NonSerialized]
        [ValueDropdown("getCanvases", DoubleClickToConfirm = false)]
        [InlineButton("SetRefs")]
        [Header("References")]
        [BoxGroup("Menu Screen Base")]
        [ShowInInspector]
        public string CanvasGroupName = "Canvas Group";

         /// <summary>
         /// Target scale for Open; a subclass can set another size.
         /// </summary>
         protected Vector3 OpenedSize = Vector3.one;

        private Image[] m_CanvasGroupChildImages;

        protected override int GetExecutionOrder() => Constants.ExecutionOrder_MenuScreen;

        /// <summary>
        /// With no CanvasGroup the lifted comparison is false; any alpha above zero, even partway
        /// through a fade, counts as visible.
        /// </summary>
        public bool IsVisible => CanvasGroup?.alpha > 0;

        string[] getCanvases => GetComponentsInChildren<CanvasGroup>(true).Select(x => x.name).ToArray();

        /// <summary>
        /// Each lookup searches under the previous result, so a missing or misnamed object breaks
        /// the chain, and a null from transform.Find throws on GetComponent.
        /// </summary>
        protected virtual void SetRefs()
        {
            CanvasGroup = transform.Find(CanvasGroupName).GetComponent<CanvasGroup>();
            Screen = CanvasGroup.transform.FindDeepChild("Screen");
            CloseButton = Screen.FindDeepChild<Button>("Close Button");
        }

        protected override void Init()
        {
            // Resets first so the panel starts hidden and the close button is wired before
            // anything opens it.
            GamePlayReset();
            m_CanvasGroupChildImages = GetComponentsInChildren<Image>(true);
        }

        protected override void Late_OnEnable()
        {
        }

        protected override void Late_OnDisable()
        {
        }

        protected virtual void GamePlayReset()
        {
            if (CanvasGroup != null)
            {
                // Hiding relies on alpha and interactable rather than deactivation, so Open only
                // has to activate the root object.
                CanvasGroup.gameObject.SetActive(true);
                CanvasGroup.interactable = false;
                CanvasGroup.alpha = 0;
            }

            if (Screen != null)
            {
                Screen.localScale = Vector3.zero;
            }

            if (CloseButton != null)
            {
                // Clearing first keeps repeated resets from stacking handlers;
                // OnCloseButtonClicked is added first, so the subclass hook runs before Close.
                CloseButton.onClick.RemoveAllListeners();
                CloseButton.onClick.AddListener(OnCloseButtonClicked);
                CloseButton.onClick.AddListener(Close);
            }
        }

        public virtual void Open()
        {
            OnScreenOpenStart();
            gameObject.SetActive(true);
            AnimateCanvasGroupAlpha(1, GroupAnimationInDuration, GroupEaseIn);
            // Interaction stays off until the scale tween completes and OnScreenOpenEnd runs.
            AnimateScreenSize(OpenedSize, ScreenAnimationInDuration, ScreenEaseIn, OnScreenOpenEnd);
        }

        protected virtual void OnScreenOpenStart()
        {
             MenuManager.OnMenu_ScreenOpenStart(this);
        }

        protected virtual void OnScreenOpenEnd()
        {
            CanvasGroup.interactable = true;
            MenuManager.OnMenu_ScreenOpenEnd(this);
        }

        public virtual void OnCloseButtonClicked()
        {
        }

        public virtual void Close()
        {
            OnScreenCloseStart();
            // Interaction is cut at once, so clicks during the fade-out do nothing; the object is
            // deactivated only when the scale reaches zero.
            CanvasGroup.interactable = false;
            AnimateCanvasGroupAlpha(0, GroupAnimationOutDuration, GroupEaseOut);
            AnimateScreenSize(Vector3.zero, ScreenAnimationOutDuration, ScreenEaseOut, OnScreenCloseEnd);
        }

        protected virtual void OnScreenCloseStart()
        {
            MenuManager.OnMenu_ScreenCloseStart(this);
        }

        protected virtual void OnScreenCloseEnd()
        {
            MenuManager.OnMenu_ScreenCloseEnd(this);
            gameObject.SetActive(false);
        }

        protected void AnimateCanvasGroupAlpha(float i_Alpha, float i_Duration, Ease i_Ease)
        {
            // SetUpdate(true) runs the tween independently of Time.timeScale, so menus still
            // animate while the game is paused at timeScale 0.
            DOTween.To(() => CanvasGroup.alpha, x => CanvasGroup.alpha = x, i_Alpha, i_Duration)
                .SetEase(i_Ease)
                .SetUpdate(true);
        }

        protected void AnimateScreenSize(Vector3 i_Size, float i_Duration, Ease i_Ease, Action i_Action = null)
        {
            // This tween carries the completion callback: with ScreenAnimationInDuration 1 and
            // GroupAnimationInDuration 0.5, the panel is fully opaque after 0.5 s but becomes
            // interactive only after 1 s.
            Screen.DOScale(i_Size, i_Duration)
                .SetEase(i_Ease)
                .SetUpdate(true)
                .OnComplete(() =>
                {
                    if (i_Action != null)
                    {
                        i_Action.InvokeSafe();
                    }
                });
        }

        [Button]
        [BoxGroup("Debug")]
        public virtual void OpenDebug()
        {
            // Inspector buttons; they do nothing outside play mode.
            if (Application.isPlaying)
            {
                Open();
            }
        }

        [Button]
        [BoxGroup("Debug")]
        public virtual void CloseDebug()
        {
            if (Application.isPlaying)
            {
                Close();
            }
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

        public virtual void OnCoreLoop_Reset()
        {
            // Returns the panel to its hidden state, then sets the root active or inactive from
            // HideOnReset.
            GamePlayReset();
            gameObject.SetActive(!HideOnReset);
        }

        public virtual void OnUpdate_Update()
        {
        }

        public virtual void OnFixedUpdate_Update()
        {
        }
    }
}

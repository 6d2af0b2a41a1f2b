/*
 * Shows a single reusable message box whose text, buttons, size, position, background and
 * animations come from a MessageBoxConfig built with chained setters. A request goes through
 * Open(message, config), which runs OpenCoroutine on the MenuManager; it waits until m_IsAvailable
 * is true, claims the box, applies the config and then animates it open. Buttons named in
 * ClosingButtons call Close, which animates out; OnScreenCloseEnd then deactivates the box, frees
 * it, clears listeners and fires the close-end callback. CurrentMessageBoxConfig is the shared
 * state that every open, close and callback step reads, so it must be set before Open() or Close()
 * run.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Sirenix.OdinInspector;

namespace LorvaTor
{
	public class MessageBox : MenuScreenBase
	{
		[Header("References")]
		[NotNull, ReadOnly]
		public Text MessageText;
		[NotNull, ReadOnly]
		public Image Background;
		[Header("Callbacks"), ReadOnly, NotNull]
		public Button Ok;
		[ReadOnly, NotNull]
		public Button Yes;
		[NotNull, ReadOnly]
		public Button No;
		[NotNull, ReadOnly]
		public Button Next;


		private Button[] _Buttons = null;

		[ReadOnly, ShowInInspector]
		private MessageBoxConfig CurrentMessageBoxConfig = null;

		// This property is for performance and memory waste optimizetions.
		// When this property called for the first time it executes once and gathers the info to _buttons.
		private Button[] m_Buttons
		{
			get
			{
				if (_Buttons == null || _Buttons.Length == 0)
                {
					_Buttons = new Button[] { Ok, Yes, No, Next };
				}

				return _Buttons;
			}
		}

		/// <summary>
		/// False from the moment a request claims the box until OnScreenCloseEnd, and also while an
		/// animated SetSize runs, so queued requests wait in both cases.
		/// </summary>
		[ReadOnly, ShowInInspector] private bool m_IsAvailable = true;

		protected override int GetExecutionOrder() => Constants.ExecutionOrder_MessageBox;

		/// <summary>
		/// References are found by child name under the canvas group, so these object names must
		/// match the hierarchy.
		/// </summary>
		protected override void SetRefs()
		{
			base.SetRefs();

			//Refs
			Background = CanvasGroup.GetComponent<Image>();

			MessageText = CanvasGroup.transform.FindDeepChild<Text>("Message Text");
			Ok = CanvasGroup.transform.FindDeepChild<Button>("Ok Button");
			Yes = CanvasGroup.transform.FindDeepChild<Button>("Yes Button");
			No = CanvasGroup.transform.FindDeepChild<Button>("No Button");
			Next = CanvasGroup.transform.FindDeepChild<Button>("Next Button");
		}

		public override void Open()
		{
			OnScreenOpenStart();

			CanvasGroup.gameObject.SetActive(true);

			//Animation
			AnimateCanvasGroupAlpha(1, (CurrentMessageBoxConfig.IsAnimateIn) ? GroupAnimationInDuration : 0, GroupEaseIn);

			// Only the size animation carries a completion callback, so OnScreenOpenEnd fires when
			// scaling to OpenedSize finishes.
			AnimateScreenSize(OpenedSize, (CurrentMessageBoxConfig.IsAnimateIn) ? ScreenAnimationInDuration : 0, ScreenEaseIn, OnScreenOpenEnd);

		}

        protected override void OnScreenOpenStart()
        {
            base.OnScreenOpenStart();

			// Runs after the base start hook and before the box is activated or animated.
			CurrentMessageBoxConfig.OnOpenStartCallback.InvokeSafe();
        }

        protected override void OnScreenOpenEnd()
        {
            base.OnScreenOpenEnd();

			CurrentMessageBoxConfig.OnOpenEndCallback.InvokeSafe();
        }

        public override void Close()
		{
			OnScreenCloseStart();

			// Turned off at once so the buttons cannot be pressed again while the box animates
			// out.
			CanvasGroup.interactable = false;
			
			//Animation
			AnimateCanvasGroupAlpha(0, (CurrentMessageBoxConfig.IsAnimateOut) ? GroupAnimationOutDuration : 0, GroupEaseOut);

			// Scaling to zero ends in OnScreenCloseEnd, which finishes the close.
			AnimateScreenSize(Vector3.zero, (CurrentMessageBoxConfig.IsAnimateOut) ? ScreenAnimationOutDuration : 0, ScreenEaseOut, OnScreenCloseEnd);
		}

        protected override void OnScreenCloseStart()
        {
            base.OnScreenCloseStart();

			CurrentMessageBoxConfig.OnCloseStartCallback.InvokeSafe();
        }

        protected override void OnScreenCloseEnd()
        {
            base.OnScreenCloseEnd();

			// This deactivates the whole object, which is why OpenCoroutine reactivates it once the
			// box is free.
			gameObject.SetActive(false);
			// The box is freed and its listeners cleared before the close-end callback, so a box
			// opened from that callback starts at once and keeps the buttons it sets up.
			m_IsAvailable = true;

			clearAllListeners();

			CurrentMessageBoxConfig.OnCloseEndCallback.InvokeSafe();
		}

		/// <summary>
		/// Default setup: only Ok is shown, but any of the four buttons closes the box if it is
		/// later made active.
		/// </summary>
		public static MessageBoxConfig Builder()
        {
			return new MessageBoxConfig(i_ActiveButtons: eMessageBoxButtons.Ok, i_ClosingButtons: eMessageBoxButtons.Ok | eMessageBoxButtons.Yes | eMessageBoxButtons.No | eMessageBoxButtons.Next);
		}

		public void Open(string i_Message)
		{
			Open(i_Message, Builder());
		}

		public void Open(string i_Message, MessageBoxConfig i_MessageBoxConfig)
		{
			// The request runs on the MenuManager, which stays active: each close deactivates the
			// box, and that would end a request still waiting on the box itself.
			MenuManager.StartCoroutine(OpenCoroutine(i_Message, i_MessageBoxConfig));
		}

		/// <summary>
		/// Debug values read by the inspector buttons SetSize and SetPosition below.
		/// </summary>
		[BoxGroup("Debug")]
		public float Size = 1f;

		[BoxGroup("Debug")]
		public Vector2 Position = Vector2.zero;

		public IEnumerator OpenCoroutine(string i_Message, MessageBoxConfig i_MessageBoxConfig)
		{
			if(!m_IsAvailable)
            {
				// The condition is checked once per frame until the box currently shown has
				// closed.
				yield return new WaitUntil(() =>
				{
					return m_IsAvailable;
				});
            }

			// Claimed before any setup, so other waiting requests keep waiting.
			m_IsAvailable = false;
			// The close of the request before deactivated the box.
			this.gameObject.SetActive(true);
			MessageText.text = i_Message;
			CurrentMessageBoxConfig = i_MessageBoxConfig;

			// Size is stored without animating; for Size 0.8, OpenedSize becomes (0.8, 0.8, 0.8)
			// and Open() then animates the screen up to that scale.
			SetMessageBoxExtras(i_MessageBoxConfig);

			SetButtons(i_MessageBoxConfig);

			Open();
		}

		public void SetMessageBoxExtras(MessageBoxConfig i_MessageBoxConfig)
        {
			SetBgModalActive(i_MessageBoxConfig.IsBgModalActive);
			SetSize(i_MessageBoxConfig.Size, false, false);
			SetPosition(i_MessageBoxConfig.LocalPosition);
		}

		public void SetBgModalActive(bool i_Active)
        {
			Background.enabled = i_Active;
		}

		/// <summary>
		/// Can also swap buttons on a box that is already open; an empty message keeps the current
		/// text.
		/// </summary>
		public void SetButtons(MessageBoxConfig i_MessageBoxConfig, string i_Message = "")
		{
			if(i_Message != "")
				MessageText.text = i_Message;

			clearAllListeners();

			addListener(Ok, i_MessageBoxConfig.OkButtonCallBack, eMessageBoxButtons.Ok, i_MessageBoxConfig);
			addListener(Yes, i_MessageBoxConfig.YesButtonCallBack, eMessageBoxButtons.Yes, i_MessageBoxConfig);
			addListener(No, i_MessageBoxConfig.NoButtonCallBack, eMessageBoxButtons.No, i_MessageBoxConfig);
			addListener(Next, i_MessageBoxConfig.NextButtonCallBack, eMessageBoxButtons.Next, i_MessageBoxConfig);
		}

		/// <summary>
		/// Attaches the caller's callback, then for closing buttons adds Close and a step that
		/// removes every listener on that button, in that order.
		/// </summary>
		private void addListener(Button i_Button, UnityEngine.Events.UnityAction i_ButtonCallback, eMessageBoxButtons i_ButtonType, MessageBoxConfig i_MessageBoxConfig)
		{
			i_Button.AddListener(i_ButtonCallback);

            // Flag test: with ClosingButtons = Ok | Yes and button type No, the AND gives 0, which
            // is not No, so No gets no close step.
            if ((i_MessageBoxConfig.ClosingButtons & i_ButtonType) == i_ButtonType)
            {
				i_Button.AddListener(() => Close());
				i_Button.AddListener(() => i_Button.onClick.RemoveAllListeners());
			}

			// Buttons missing from ActiveButtons are hidden but still receive their listeners.
			i_Button.gameObject.SetActive((i_MessageBoxConfig.ActiveButtons & i_ButtonType) == i_ButtonType);
		}

		private void clearAllListeners()
        {
			foreach (Button _button in m_Buttons)
            {
				// Skips any button whose reference is not assigned.
				if (_button != null)
					_button.onClick.RemoveAllListeners();
			}
		}

		/// <summary>
		/// With both flags false only OpenedSize changes and takes effect on the next Open();
		/// i_Animate animates to it now, and i_SetWithoutAnimation sets the scale directly.
		/// </summary>
		public void SetSize(float i_Size, bool i_Animate = false, bool i_SetWithoutAnimation = false)
        {
			OpenedSize = Vector3.one * i_Size;

			if (i_Animate)
			{
				// Makes the box unavailable and not interactive until OnSetSizeEnd restores both
				// after the animation.
				m_IsAvailable = CanvasGroup.interactable = false;
				AnimateScreenSize(OpenedSize, ScreenAnimationInDuration, ScreenEaseIn, OnSetSizeEnd);
			}
			else if (i_SetWithoutAnimation)
			{
				Screen.localScale = Vector3.one * i_Size;
			}
		}

        private void OnSetSizeEnd()
        {
			m_IsAvailable = CanvasGroup.interactable = true;
		}

        public void SetPosition(Vector2 i_LocalPosition)
        {
            Screen.transform.localPosition = i_LocalPosition;
        }

        [BoxGroup("Debug"), Button]
        private void SetSize()
		{
			SetSize(Size, i_Animate: true);
		}

		[BoxGroup("Debug"), Button]
		private void SetPosition()
        {
			SetPosition(Position);
		}

		/// <summary>
		/// Resets OpenedSize and position, then applies the debug Position and animates to the
		/// debug Size.
		/// </summary>
		[BoxGroup("Debug"), Button]
		private void ResetSizeAndPosition()
        {
			OpenedSize = Vector3.one;
			Screen.transform.localPosition = Vector2.zero;
            SetPosition();
            SetSize();
        }

        [BoxGroup("Debug"), Button]
		public void ToggleBgModal()
        {
            // Flips the flag on the current config and applies it, so it needs a box that has been
            // opened at least once.
            SetBgModalActive(CurrentMessageBoxConfig.ToggleBgModal().IsBgModalActive);
        }
	}

	/// <summary>
	/// Holds one request's settings; each setter returns the same object, so calls chain after
	/// MessageBox.Builder().
	/// </summary>
	public class MessageBoxConfig
	{
		public eMessageBoxButtons ActiveButtons;
		public eMessageBoxButtons ClosingButtons;
		public UnityEngine.Events.UnityAction OkButtonCallBack;
		public UnityEngine.Events.UnityAction YesButtonCallBack;
		public UnityEngine.Events.UnityAction NoButtonCallBack;
		public UnityEngine.Events.UnityAction NextButtonCallBack;
		public UnityEngine.Events.UnityAction OnOpenStartCallback;
		public UnityEngine.Events.UnityAction OnOpenEndCallback;
		public UnityEngine.Events.UnityAction OnCloseStartCallback;
		public UnityEngine.Events.UnityAction OnCloseEndCallback;
		public bool IsBgModalActive = true;
		public bool IsAnimateIn = true;
		public bool IsAnimateOut = true;
		public float Size = 1f;
		/// <summary>
		/// The Vector3 is converted to a Vector2, dropping z.
		/// </summary>
		public Vector2 LocalPosition = Vector3.zero;


		// Constructor of the class, Configute default settings of the message box object
		public MessageBoxConfig(eMessageBoxButtons i_ActiveButtons = eMessageBoxButtons.Ok,
								eMessageBoxButtons i_ClosingButtons = eMessageBoxButtons.Ok | eMessageBoxButtons.Yes | eMessageBoxButtons.No | eMessageBoxButtons.Next)
		{
			ActiveButtons = i_ActiveButtons;
			ClosingButtons = i_ClosingButtons;
		}

		//// Extra methods to set up different settings

		public MessageBoxConfig SetSize(float i_Size)
        {
			Size = i_Size;

			return this;
        }

		public MessageBoxConfig SetLocalPosition(float i_X, float i_Y)
		{
			LocalPosition = new Vector2(i_X, i_Y);

			return this;
		}

		public MessageBoxConfig SetIsAnimateIn(bool i_IsActive)
        {
			IsAnimateIn = i_IsActive;

			return this;
        }

		public MessageBoxConfig SetIsAnimateOut(bool i_IsActive)
		{
			IsAnimateOut = i_IsActive;

			return this;
		}

		/// <summary>
		/// Goes through SetBgModalActive, so toggling twice restores the first value.
		/// </summary>
		public MessageBoxConfig ToggleBgModal()
        {
			SetBgModalActive(!IsBgModalActive);

			return this;
		}

		public MessageBoxConfig SetBgModalActive(bool i_IsActive)
		{
			IsBgModalActive = i_IsActive;

			return this;
		}

		public MessageBoxConfig SetActiveButtons(eMessageBoxButtons i_ActiveButtons)
		{
			ActiveButtons = i_ActiveButtons;

			return this;
		}

		public MessageBoxConfig SetClosingButtons(eMessageBoxButtons i_ClosingButtons)
		{
			ClosingButtons = i_ClosingButtons;

			return this;
		}

		public MessageBoxConfig SetOkButtonCallBack(UnityEngine.Events.UnityAction i_OkButtonCallBack)
		{
			OkButtonCallBack = i_OkButtonCallBack;

			return this;
		}

		public MessageBoxConfig SetYesButtonCallBack(UnityEngine.Events.UnityAction i_YesButtonCallBack)
		{
			YesButtonCallBack = i_YesButtonCallBack;

			return this;
		}

		public MessageBoxConfig SetNoButtonCallBack(UnityEngine.Events.UnityAction i_NoButtonCallBack)
		{
			NoButtonCallBack = i_NoButtonCallBack;

			return this;
		}

		public MessageBoxConfig SetNextButtonCallBack(UnityEngine.Events.UnityAction i_NextButtonCallBack)
		{
			NextButtonCallBack = i_NextButtonCallBack;

			return this;
		}

		public MessageBoxConfig SetOnOpenStartCallback(UnityEngine.Events.UnityAction i_OnOpenedCallback)
        {
			OnOpenStartCallback = i_OnOpenedCallback;

			return this;
		}

		public MessageBoxConfig SetOnOpenEndCallback(UnityEngine.Events.UnityAction i_OnOpenedCallback)
		{
			OnOpenEndCallback = i_OnOpenedCallback;

			return this;
		}

		public MessageBoxConfig SetOnCloseStartCallback(UnityEngine.Events.UnityAction i_OnClosedCallback)
		{
			OnCloseStartCallback = i_OnClosedCallback;

			return this;
		}

		public MessageBoxConfig SetOnCloseEndCallback(UnityEngine.Events.UnityAction i_OnClosedCallback)
		{
			OnCloseEndCallback = i_OnClosedCallback;

			return this;
		}
	}
}

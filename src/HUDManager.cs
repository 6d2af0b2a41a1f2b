/*
 * Keeps the HUD in step with play. On awake it wires the camera and debug buttons, hides the extra
 * stars and tutorials, and starts an endless star-blink loop; each reset refreshes the flag text,
 * ball icons and trajectory background and starts that loop again. Ball icons are the children of
 * BallsTransformParent, scaled to one for a remaining try and zero for a used one. Most methods
 * read HUDRefs, which HUDRefs.OnInit_Init assigns, so they depend on that init having run first.
 */
using DG.Tweening;
using LorvaTor;
using Sirenix.OdinInspector;
using UnityEngine;
using UnityEngine.UI;

public class HUDManager : HUDManagerBase, IGameLoopEvents, IStorageEvents, IRemoteSettingsEvents
{
    [Header("Diamond Star")]
    public bool ChangeStarLocation = false;
    private Vector2 DiamondStarOriginalPosition = Vector2.zero;
    public float TrajectoryFadeInDuration = 0.75f;
    public float TrajectoryFadeOutDuration = 0.5f;
    public float DiamondStarTimeUntilNextAnim = 2f;
    public int DiamondStarBlinkingNumber = 3;
    public float DiamondStarAnimDuration = 0.25f;
    public float DiamondStarDelay = 0.15f;
    public float DiamondStarDistance = 20f;

    [Header("Balls")]
    public float BallsAnimDuration = 0.5f;
    public Ease BallsAnimShowEase = Ease.Linear;
    public Ease BallsAnimHideEase = Ease.Linear;
    public float BallAnimDelay = 0.1f;
    /// <summary>
    /// Running stagger delay shared by DiamondStarAnim and ShowBalls, each of which resets it to
    /// zero before its loop.
    /// </summary>
    private float m_DummyFloat = 0;

    [Header("Others")]
    public float BottomCloudsDistanceFromCameraMultiplier = 1f;
    public float BottomCloudsLerpSpeed = 2f;
    public float TutorialLerpSpeed = 0.5f;


    #region Life Cycle

    public override void OnCoreLoop_Awake()
    {
        base.OnCoreLoop_Awake();
        // Starts disabled; BallStopped enables it and BallPlayed disables it again.
        HUDRefs.CameraButton.interactable = false;
        // Listeners are cleared first so a repeated awake does not stack handlers.
        HUDRefs.CameraButton.onClick.RemoveAllListeners();
        // Switching the camera also hides both tutorials, though SetTutorial only fades one out
        // once it is fully shown.
        HUDRefs.CameraButton.onClick.AddListener(() =>
        {
            GameManager.Refs.CameraManager.SwitchTopState();
            SetTutorial(false, 0);
            SetTutorial(false, 1);
        });

        HUDRefs.DebugButton.gameObject.SetActive(RemoteSettingsManager.FirebaseRemoteConfig.IsDebugMenuEnabled);
        HUDRefs.DebugButton.onClick.RemoveAllListeners();
        HUDRefs.DebugButton.onClick.AddListener(() => 
        {
            MenuManager.OpenMenuScreen("Screen_Debug");
        });

        DiamondStarOriginalPosition = HUDRefs.Star1.rectTransform.anchoredPosition;

        // Extra stars start at zero scale and zero alpha, so each blink grows them from nothing.
        for (int i = 0; i < HUDRefs.StarExtraImages.Count; i++)
        {
            HUDRefs.StarExtraImages[i].rectTransform.localScale = Vector3.zero;
            HUDRefs.StarExtraImages[i].DOFade(0, 0);
        }

        // With ignoreTimeScale true and loops set to -1, the blink runs every
        // DiamondStarTimeUntilNextAnim seconds of real time, without end.
        DOVirtual.DelayedCall(DiamondStarTimeUntilNextAnim, DiamondStarAnim, true)
            .SetLoops(-1);

        UpdateFlagText();

        ResetHUDBall();

        for (int i = 0; i < HUDRefs.TutorialCanvas.Length; i++)
        {
            HUDRefs.TutorialCanvas[i].gameObject.SetActive(false);
        }
    }

    public override void OnCoreLoop_Reset()
    {
        base.OnCoreLoop_Reset();
        UpdateFlagText();
        ResetHUDBall();
        GameManager.Refs.TrajectoryBG.DOFade(1, TrajectoryFadeInDuration);
        // Zeroes the alpha of the extra stars so a blink cut off by the restart does not stay
        // visible.
        StopDiamond();

        // The restart that sends this reset kills every tween first, the last star loop included,
        // so this loop replaces it.
        DOVirtual.DelayedCall(DiamondStarTimeUntilNextAnim, DiamondStarAnim, true)
            .SetLoops(-1);
    }

    public override void OnFixedUpdate_Update()
    {
        base.OnFixedUpdate_Update();
        // Keeps the ball mask over the ball by mapping its world position into the camera-based
        // canvas.
        HUDRefs.BallMask.position = HUDRefs.CameraBasedCanvas.WorldToUISpace(GameManager.Refs.Ball.transform.position);
    }
    /// <summary>
    /// Clouds keep their x while their target y is -max(cameraZ * multiplier, 0). For example,
    /// camera z 10 and multiplier 1 give -10, and at 60 fps with speed 2 each frame closes about
    /// 3.3% of the gap.
    /// </summary>
    public override void OnUpdate_Update()
    {
        base.OnUpdate_Update();
        // The bottom clouds follow the camera to get the effect of moving endlessly.

        HUDRefs.BottomClouds.anchoredPosition = Vector3.Lerp(HUDRefs.BottomClouds.anchoredPosition,
        HUDRefs.BottomClouds.anchoredPosition.x * Vector3.right + (Mathf.Max(GameManager.Refs.CameraManager.CameraRig.transform.position.z * BottomCloudsDistanceFromCameraMultiplier, 0) * Vector3.down),
        Time.deltaTime * BottomCloudsLerpSpeed);
    }

    #endregion //Life Cycle


    /// <summary>
    /// Showing is skipped once the tutorial is seen; otherwise the canvas is activated at alpha 0
    /// and tweened to 1. Hiding runs only when the canvas is active at exactly alpha 1, so a canvas
    /// still fading in is left alone, and it is deactivated when the fade out ends.
    /// </summary>
    public void SetTutorial(bool i_Show, int i_ID)
    {
        if (i_Show)
        {
            if (StorageManager.StorageData.HasSeenTutorial)
            {
                return;
            }
            HUDRefs.TutorialCanvas[i_ID].gameObject.SetActive(true);
            HUDRefs.TutorialCanvas[i_ID].alpha = 0;
            DOTween.To(() => { return HUDRefs.TutorialCanvas[i_ID].alpha; }, x => HUDRefs.TutorialCanvas[i_ID].alpha = x, 1, TutorialLerpSpeed);
        }
        else
        {
            if (HUDRefs.TutorialCanvas[i_ID].gameObject.activeSelf && HUDRefs.TutorialCanvas[i_ID].alpha == 1)
            {
                DOTween.To(() => { return HUDRefs.TutorialCanvas[i_ID].alpha; }, x => HUDRefs.TutorialCanvas[i_ID].alpha = x, 0, TutorialLerpSpeed)
                    .OnComplete(() => HUDRefs.TutorialCanvas[i_ID].gameObject.SetActive(false));
            }
        }
    }

    public void UpdateFlagText()
    {
        HUDRefs.FlagText.text = LevelManager.Score.ToString();
    }


    private void UpdateDiamonds(bool i_Animate)
    {
        HUDRefs.DiamondsText.text = StorageManager.StorageData.Diamonds.ToString();
        if (i_Animate) HUDRefs.DiamondsParentScaler.StartAnimation();
    }


    /// <summary>
    /// Acts only while the ball is at its start position. Killing the tween with the shared ID
    /// stops a running fade out from fighting this fade in.
    /// </summary>
    public void ShowTrajectoryBG()
    {
        if (GameManager.Refs.Ball.IsInitPos)
        {
            DOTween.Kill(DOTweenIDs.TrajectoryBackgroundID, false);
            GameManager.Refs.TrajectoryBG.DOFade(1, TrajectoryFadeInDuration).SetId(DOTweenIDs.TrajectoryBackgroundID);
        }
    }
    public void HideTrajectoryBG()
    {
        if (GameManager.Refs.Ball.IsInitPos)
        {
            DOTween.Kill(DOTweenIDs.TrajectoryBackgroundID, false);
            GameManager.Refs.TrajectoryBG.DOFade(0, TrajectoryFadeOutDuration).SetId(DOTweenIDs.TrajectoryBackgroundID);
        }
    }

    /// <summary>
    /// Staggers the blinks: with 3 extra stars and DiamondStarDelay 0.15, the delays are 0, 0.15
    /// and 0.30.
    /// </summary>
    [Button]
    public void DiamondStarAnim()
    {
        m_DummyFloat = 0;

        for (int i = 0; i < HUDRefs.StarExtraImages.Count; i++)
        {
            StarBlink(HUDRefs.StarExtraImages[i], m_DummyFloat);
            m_DummyFloat += DiamondStarDelay;
        }
    }
    /// <summary>
    /// Two yoyo loops grow and fade the star in and then back out, taking twice
    /// DiamondStarAnimDuration. The optional move jumps instantly to a random offset within
    /// ±DiamondStarDistance of the parent.
    /// </summary>
    private void StarBlink(Image i_Star, float i_Delay)
    {
        if (ChangeStarLocation) i_Star.transform.DOMove(i_Star.transform.parent.position + Vector3.right * Random.Range(-DiamondStarDistance, DiamondStarDistance) + Vector3.up * Random.Range(-DiamondStarDistance, DiamondStarDistance), 0).SetDelay(i_Delay);
        i_Star.rectTransform.DOScale(1, DiamondStarAnimDuration).SetDelay(i_Delay).SetLoops(2, LoopType.Yoyo);
        i_Star.DOFade(1, DiamondStarAnimDuration).SetDelay(i_Delay).SetLoops(2, LoopType.Yoyo);
    }

    private void StopDiamond()
    {
        for (int i = 0; i < HUDRefs.StarExtraImages.Count; i++)
        {
            HUDRefs.StarExtraImages[i].DOFade(0, 0);
        }
    }

    #region Balls
    /// <summary>
    /// First hides every icon instantly (100000 is capped by the child count), then animates the
    /// first MaxTrys back in. With 10 children and MaxTrys 3, icons 0 to 2 appear with delays 0,
    /// 0.1 and 0.2.
    /// </summary>
    public void ResetHUDBall()
    {
        ShowBalls(100000, false, true);
        ShowBalls(GameManager.MaxTrys, true, false);
    }

    public void ShowBalls(int i_Amount, bool i_Show, bool i_Instant)
    {
        m_DummyFloat = 0;

        for (int i = 0; i < Mathf.Min(i_Amount, HUDRefs.BallsTransformParent.childCount); i++)
        {
            ShowBall(i,i_Show, i_Instant, m_DummyFloat);
            m_DummyFloat += BallAnimDelay;
        }
    }

    public void ShowBall(int i_ID, bool i_Show, bool i_Instant, float i_Delay = 0)
    {
        // The index is clamped, so -1 targets the first icon and an index past the end targets the
        // last.
        if (i_Instant)
            HUDRefs.BallsTransformParent.GetChild(Mathf.Clamp(i_ID, 0, HUDRefs.BallsTransformParent.childCount - 1)).localScale = Vector3.one * (i_Show? 1 : 0);
        else
            HUDRefs.BallsTransformParent.GetChild(Mathf.Clamp(i_ID, 0, HUDRefs.BallsTransformParent.childCount - 1)).DOScale(i_Show ? 1 : 0, BallsAnimDuration)
                .SetDelay(i_Delay)
            .SetEase(i_Show ? BallsAnimShowEase : BallsAnimHideEase);
    }

    #endregion

    public void BallPlayed()
    {
        HUDRefs.CameraButton.interactable = false;
    }

    public void BallStopped()
    {
        HUDRefs.CameraButton.interactable = true;
    }



    #region GameStates
    public void OnGame_ModeSelection(eGameMode i_GameMode)
    {
    }

    public void OnGame_Start()
    {
    }

    public void OnGame_Reset()
    {
    }

    public void OnGame_Pause()
    {
    }

    public void OnGame_UnPause()
    {
    }

    public void OnGame_Continue()
    {
    }

    public virtual void OnGame_OnGamePreOver()
    {
    }

    public void OnGame_OnGameOver()
    {
    }

    #endregion

    /// <summary>
    /// Runs on every storage change; the text comparison drops changes that leave the diamond count
    /// as shown.
    /// </summary>
    public virtual void OnStorage_DataValueChanged(StorageData i_StorageData)
    {
        // Make sure that we want to update the text on the HUD.
        if (HUDRefs.DiamondsText.text == i_StorageData.Diamonds.ToString()) return;

        // Don't animate if we are not playing.
        UpdateDiamonds((GameManager.GameState != eGameState.Idle) && (GameManager.GameState != eGameState.Finished));
    }

    public void OnRemote_SettingsUpdate(GameRemoteSettings i_GameRemoteSettings, RemoteSettingsUpdateState i_UpdateState)
    {
    }

    public void OnRemote_FirebaseUpdate(FirebaseRemoteConfig i_FirebaseRemoteSettings, bool i_UpdateResult)
    {
        // HUDRefs is null-checked since this callback can arrive before the refs register
        // themselves.
        HUDRefs?.DebugButton.gameObject.SetActive(RemoteSettingsManager.FirebaseRemoteConfig.IsDebugMenuEnabled);
        // The UDID label appears only when the remote flag is on and the label exists.
        if(RemoteSettingsManager.FirebaseRemoteConfig.ShowUDIDDebug && (HUDRefs?.UDID != null))
        {
            HUDRefs.UDID.gameObject.SetActive(true);
            HUDRefs.UDID.text = "UDID: " + SystemInfo.deviceUniqueIdentifier;
        }
    }
}

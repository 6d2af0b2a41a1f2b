/*
 * Holds HUD component references for HUDManager. SetRefs, run from an inspector button, fills them
 * by object name through FindDeepChild and rebuilds both lists from the children of their parents
 * in order. On OnInit_Init the component registers itself as HUDManager.HUDRefs. The returned
 * execution order places it at the refs stage.
 */
using LorvaTor;
using Sirenix.OdinInspector;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class HUDRefs : LifeCycleAttacher, IInitializationEvents
{
    [ReadOnly][NotNull]
    public Text DiamondsText = null;
    [ReadOnly][NotNull]
    public Scaler DiamondsParentScaler = null;
    [ReadOnly][NotNull]
    public Image Star1 = null;
    [ReadOnly, NotNull]
    public List<Image> StarExtraImages = new List<Image>();
    [ReadOnly, NotNull]
    public Transform StarExtraParent = null;


    [ReadOnly]
    [NotNull]
    public Text FlagText = null;

    [ReadOnly]
    [NotNull]
    public Image TrajectoryBG = null;
	[ReadOnly][NotNull]
    public RectTransform GreenDot = null;
    [ReadOnly]
    [NotNull]
    public RectTransform BallMask = null;
    [ReadOnly]
    [NotNull]
    public Canvas CameraBasedCanvas = null;
    [ReadOnly]
    [NotNull]
    public RectTransform BottomClouds = null;
    [ReadOnly]
    [NotNull]
    public Button CameraButton = null;

    [NotNull]
    public CanvasGroup[] TutorialCanvas = null;

    [ReadOnly][NotNull]
    public Transform BallsTransformParent = null;
    [ReadOnly, NotNull]
    public List<Transform> BallsTransform = new List<Transform>();

    [ReadOnly]
    [NotNull]
    public Button DebugButton = null;

    [ReadOnly]
    [NotNull]
    public Text UDID = null;



    [Space(8)]
    public Transform HUDParent = null;

    #region Life cycle
    protected override int GetExecutionOrder()
    {
        return Constants.ExecutionOrder_Refs;
    }

    [Button]
    public void SetRefs()
    {
        CameraButton = transform.FindDeepChild<Button>("Camera Button");
        DebugButton = transform.FindDeepChild<Button>("Debug Button");


        DiamondsText = transform.FindDeepChild<Text>("Diamonds Text");
        DiamondsParentScaler = transform.FindDeepChild<Scaler>("Diamond Parent");
        Star1 = transform.FindDeepChild<Image>("Star 1");
        StarExtraParent = transform.FindDeepChild<Transform>("Star Extra Parent");

        // Cleared first so running SetRefs again does not duplicate entries.
        StarExtraImages.Clear();

        for (int i = 0; i < StarExtraParent.childCount; i++)
        {
            StarExtraImages.Add(StarExtraParent.GetChild(i).GetComponent<Image>());
        }

        FlagText = transform.FindDeepChild<Text>("Flag Text");

        TrajectoryBG = transform.FindDeepChild<Image>("Trajectory BG");

        GreenDot = transform.FindDeepChild<RectTransform>("Green Dot");

        BallMask = transform.FindDeepChild<RectTransform>("Ball Mask");
        
        CameraBasedCanvas = transform.FindDeepChild<Canvas>("Camera Based Canvas");

        BottomClouds = transform.FindDeepChild<RectTransform>("Bottom Clouds");

        BallsTransformParent = transform.FindDeepChild<Transform>("Balls Parent");

        BallsTransform.Clear();

        for (int i = 0; i < BallsTransformParent.childCount; i++)
        {
            BallsTransform.Add(BallsTransformParent.GetChild(i));
        }

        UDID = transform.FindDeepChild<Text>("UDID");
    }

    public virtual void OnInit_AppLaunch()
    {
    }

    public virtual void OnInit_Init()
    {
        // HUDManager reads its references through this static assignment, so the HUD must not be
        // used before this step.
        HUDManager.HUDRefs = this;
    }

    #endregion //Life cycle
}

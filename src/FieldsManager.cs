using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using LorvaTor;
using Sirenix.OdinInspector;
using TMPro;
using UnityEngine;

public class FieldsManager : LifeCycleAttacher, IInitializationEvents, ICoreLoopEvents, IUpdateEvents, IRemoteSettingsEvents, ILevelEvents
{
    [NotNull] public Transform Field1Parent;
    [NotNull] public Transform Field2Parent;
    private Transform Field2ParentOriginalParent;
    private Vector3 Field2InitPos;

    [NotNull] public Transform FieldsParent;
    [NotNull] public Transform FieldsBonusParent;

    public float Field1AnimDuration = 1.5f;    
    public float Field2AnimDuration = 1.5f;

    public float SideFieldDistance = 50;

#if ODIN_INSPECTOR
    [ReadOnly]
#endif
    public List<FieldRefs> Fields = new List<FieldRefs>();
#if ODIN_INSPECTOR
    [ReadOnly]
#endif
    public List<FieldRefs> FieldsBonus = new List<FieldRefs>();

    public List<int> m_FieldsOrder = new List<int>();
    private FieldRefs GetFieldByFieldNum(int i_Num)
    {
        i_Num = GetActiveFieldNormalized(i_Num);
        return Fields[m_FieldsOrder[i_Num]];
    }

#if ODIN_INSPECTOR
    [ReadOnly]
#endif
    public FieldRefs CurrField;
#if ODIN_INSPECTOR
    [ReadOnly]
#endif
    public FieldRefs NextField;

    private bool m_NextIsBonusField = false;
#if ODIN_INSPECTOR
    [ReadOnly]
#endif
    public bool m_IsBonusField = false;
#if ODIN_INSPECTOR
    [ReadOnly]
#endif
    public bool m_PreviousWasBonusField = false;

    public Transform FakeBall;
    private Vector3 FakerBallInitPos;
    
    [Header("Pole")] [NotNull] public Transform Pole;
    [NotNull] public TextMeshPro PoleText;
    [NotNull] public GameObject TutorialHandDrag;

    public float EndPositionY = 10;

    public float PoleAnimWaitForBallHeight = 0.15f;
    public float PoleAnimWaitForBallDuration = 0.5f;    
    public Ease PoleAnimWaitForBallEase = Ease.OutCubic;
    public float PoleAnimEnterDuration = 0.5f;    
    public Ease PoleAnimEnterEase = Ease.OutCubic;

    public virtual void OnInit_AppLaunch()
    {
        
    }
    
    public virtual void OnInit_Init()
    {
        FakerBallInitPos = FakeBall.localPosition;

        Field2ParentOriginalParent = Field2Parent.parent;
        Field2Parent.gameObject.SetActive(false);
        FieldsParent.gameObject.SetActive(false);

        for (int i = 0; i < FieldsParent.childCount; i++)
        {
            Fields.Add(FieldsParent.GetChild(i).GetComponent<FieldRefs>());
            m_FieldsOrder.Add(i);
        }
        for (int i = 0; i < FieldsBonusParent.childCount; i++)
        {
            FieldsBonus.Add(FieldsBonusParent.GetChild(i).GetComponent<FieldRefs>());
        }        

        Field2InitPos = Field2Parent.position + Vector3.up * -GetFieldByFieldNum(GameManager.CurrFieldNum).transform.GetChild(0).transform.position.y;

        InitSetup();        
    }

    public virtual void OnLevel_Start(LevelData i_LevelData)
    {

    }

    public virtual void OnLevel_Complete(LevelData i_LevelData)
    {
        SwitchFields();
    }

    public virtual void OnLevel_Fail(LevelData i_LevelData)
    {

    }
    void InitSetup()
    {        
        if (m_ShouldUpdateFields)
        {
            UpdateFieldsOrder();
        }

        m_NextIsBonusField = false;
        m_IsBonusField = false;
        m_PreviousWasBonusField = false;
                
        CurrField = GetFieldByFieldNum(GameManager.CurrFieldNum);
        NextField = GetFieldByFieldNum(GameManager.CurrFieldNum + 1);
        
        SetFlagLevelText();

        FakeBall.localPosition = FakerBallInitPos;

        for (int i = 0; i < Fields.Count; i++)
        {
            Fields[i].transform.parent = FieldsParent.transform;
            Fields[i].transform.localPosition = Vector3.right * SideFieldDistance;
        }
        for (int i = 0; i < FieldsBonus.Count; i++)
        {
            FieldsBonus[i].transform.parent = FieldsBonusParent.transform;
            FieldsBonus[i].transform.localPosition = Vector3.right * SideFieldDistance;
        }

        SpawnField(Field1Parent, GameManager.CurrFieldNum);

        SetField2Parent();
        SpawnField(Field2Parent, GameManager.CurrFieldNum + 1);
        SetPolePosition();
    }

    public virtual void OnCoreLoop_Awake()
    {
        TutorialHandDrag.SetActive(true);
    }

    public virtual void OnCoreLoop_Start()
    {

    }

    public virtual void OnCoreLoop_End()
    {
        
    }

    public void OnCoreLoop_Reset()
    {
        InitSetup();
    }
    
    [Button]
    public void AlignFields()
    {
        for (int i = 0; i < FieldsParent.childCount; i++)
        {
            FieldsParent.GetChild(i).transform.position = Vector3.right * 2f * i;
            FieldsParent.GetChild(i).name = "Field " + i;
        }
        for (int i = 0; i < FieldsBonusParent.childCount; i++)
        {
            FieldsBonusParent.GetChild(i).transform.position = Vector3.right * 2f * i + Vector3.back * 10f;
            FieldsBonusParent.GetChild(i).name = "Field Bonus " + i;
        }
    }    

    public virtual void OnUpdate_Update()
    {
        Pole.rotation = GameManager.Refs.CameraManager.CameraRig.rotation;
    }

    void SpawnField(Transform i_Parent, int i_FieldID)
    {
        if (i_Parent != null)
            GetFieldByFieldNum(i_FieldID).transform.SetParent(i_Parent);

        GetFieldByFieldNum(i_FieldID).transform.localPosition = Vector3.zero;

        for (int i = 0; i < GetFieldByFieldNum(i_FieldID).Collectibles.Length; i++)
        {
            GetFieldByFieldNum(i_FieldID).Collectibles[i].SetVisibility(true);
        }
        GetFieldByFieldNum(i_FieldID).transform.localRotation = Quaternion.identity;
    }
    void SpawnBonusField(Transform i_Parent)
    {
        m_NextIsBonusField = true;
        if (i_Parent != null)
            FieldsBonus[0].transform.SetParent(i_Parent);

        FieldsBonus[0].transform.localPosition = Vector3.zero;

        for (int i = 0; i < FieldsBonus[0].Collectibles.Length; i++)
        {
            FieldsBonus[0].Collectibles[i].SetVisibility(true);
        }
        FieldsBonus[0].transform.localRotation = Quaternion.identity;
    }

    void DespawnField()
    {
        if (m_PreviousWasBonusField)
        {
            CurrField.transform.SetParent(FieldsBonusParent);
        }
        else
        {
            CurrField.transform.SetParent(FieldsParent);
        }        
        CurrField.transform.localPosition = Vector3.right * SideFieldDistance;
    }

    public void HideTutorialHandDrag()
    {
        TutorialHandDrag.SetActive(false);
    }    

    int GetActiveFieldNormalized(int i_FieldID)
    {
        if (i_FieldID < 0)
        {
            i_FieldID = Fields.Count + i_FieldID;
            GameManager.CurrFieldNum = i_FieldID;
        }
        return i_FieldID % Fields.Count;
    }
    
    public void SwitchFields()
    {
        PlayAnim();
        PoleAnimExit();
    }
    
    [Button]
    public void PlayAnim()
    {        
        SetField2Parent();

        if (m_NextIsBonusField)
        {
            m_IsBonusField = true;
            m_NextIsBonusField = false;
        }
        else
        {
            if (m_IsBonusField)
            {
                m_PreviousWasBonusField = true;
            }
            else
            {
                m_PreviousWasBonusField = false;
            }
            m_IsBonusField = false;
        }        

        if (GameManager.Refs.CameraManager.IsTopView)
        {
            Field1Parent.gameObject.SetActive(false);

            Pole.position = Vector3.right * 100000;

            Field2Parent.DOMove(Vector3.zero, Field2AnimDuration);
        }
        else
        {
            Field1Parent.transform.DOMoveY(EndPositionY, Field1AnimDuration);

            Field2Parent.parent = GameManager.Refs.CameraManager.CameraRig;

            Field2Parent.DOLocalMove(Vector3.zero, Field2AnimDuration);
        }

        if (m_IsBonusField)
        {
            GameManager.Refs.CameraManager.SetTopCamera(FieldsBonus[0]);
        }
        else
        {
            GameManager.Refs.CameraManager.SetTopCamera(NextField);
        }

        FakeBall.DOLocalMove(Vector3.zero, Field2AnimDuration).SetEase(Ease.OutBounce).OnComplete(() =>
        {
            SwitchFieldsParent();
            SetFinalState();
        });
        
        SetFlagLevelText();

        Field2Parent.gameObject.SetActive(true);
    }

    Transform m_DummyTransform;
    void SwitchFieldsParent()
    {
        m_DummyTransform = Field1Parent;
        Field1Parent = Field2Parent;
        Field2Parent = m_DummyTransform;
    }

    void SetFinalState()
    {
        Field1Parent.parent = Field2ParentOriginalParent;
        Field1Parent.transform.position = Vector3.zero;
        Field1Parent.rotation = Quaternion.identity;

        Field1Parent.gameObject.SetActive(true);

        DespawnField();

        if (m_ShouldUpdateFields)
        {
            UpdateFieldsOrder();
        }

        if (!m_IsBonusField)
        {
            GameManager.CurrFieldNum += 1;
            GameManager.CheckForTutorial();
            CurrField = NextField;
            NextField = GetFieldByFieldNum(GameManager.CurrFieldNum + 1);
            if (GameManager.CurrFieldNum != 0 && (GameManager.CurrFieldNum + 1) % RemoteSettingsManager.FirebaseRemoteConfig.BonusFieldEveryXWins == 0)
            {
                SpawnBonusField(Field2Parent);
            }
            else
            {
                SpawnField(Field2Parent, GameManager.CurrFieldNum + 1);    
            }
            
        }
        else
        {
            CurrField = FieldsBonus[0];
            SpawnField(Field2Parent, GameManager.CurrFieldNum + 1);
        }

        FakeBall.SetParent(Field2Parent);
        FakeBall.localPosition = FakerBallInitPos;

        GameManager.FieldsSwitched();

        PoleAnimEnter();
        
        Field2Parent.gameObject.SetActive(false);
    }

    void SetField2Parent()
    {
        Field2Parent.rotation = GameManager.Refs.CameraManager.CameraRig.transform.rotation;

        if (GameManager.Refs.CameraManager.IsTopView)
        {
            Field2Parent.position = Vector3.up * Field2InitPos.y;
        }
        else if (m_IsBonusField)
        {   
            Field2Parent.position = FieldsBonus[0].EndTile.transform.position + GameManager.Refs.CameraManager.CameraRig.transform.rotation * Field2InitPos;
        }
        else
        {
            Field2Parent.position = CurrField.EndTile.transform.position + GameManager.Refs.CameraManager.CameraRig.transform.rotation * Field2InitPos;
        }
    }

    void SetPolePosition()
    {
        if (CurrField.Hole == null)
        {
            Pole.position = CurrField.EndTile.position;
            Pole.rotation = CurrField.EndTile.rotation;
        }
        else
        {
            Pole.position = CurrField.Hole.GetChild(0).position;
            Pole.rotation = CurrField.Hole.rotation;
        }
    }

    public void SetFlagLevelText()
    {
        PoleText.text = GameManager.CurrFieldNum % Fields.Count + 1+"";
    }
    
    #region Pole Anims

    public void PoleAnimWaitForBall(bool i_BallIn = true)
    {
        DOTween.Kill(DOTweenIDs.PoleAnimID);
        if (i_BallIn)
        {
            Pole.GetChild(0).DOLocalMoveY(PoleAnimWaitForBallHeight, PoleAnimWaitForBallDuration).SetEase(PoleAnimWaitForBallEase).SetId(DOTweenIDs.PoleAnimID);
        }
        else
        {
            Pole.GetChild(0).DOLocalMoveY(0, PoleAnimWaitForBallDuration).SetEase(PoleAnimWaitForBallEase).SetId(DOTweenIDs.PoleAnimID);
        }
    }
    public void PoleAnimExit()
    {
        DOTween.Kill(DOTweenIDs.PoleAnimID);
        Pole.DOLocalMoveY(EndPositionY * 0.5f, Field1AnimDuration).SetEase(PoleAnimWaitForBallEase).SetId(DOTweenIDs.PoleAnimID);
    }

    public void PoleAnimEnter()
    {
        SetFlagLevelText();
        Pole.GetChild(0).transform.localPosition = Vector3.zero;
        SetPolePosition();
        Pole.DOLocalMoveY(EndPositionY * 0.5f, PoleAnimEnterDuration).From().SetEase(PoleAnimEnterEase).SetId(DOTweenIDs.PoleAnimID);
    }
    
    #endregion
    
    private bool m_ShouldUpdateFields = false;

    void UpdateFieldsOrder()
    {
        string[] l_LevelsOrder = RemoteSettingsManager.FirebaseRemoteConfig.LevelsOrder.Split(',');
        int l_PamameterResult = 0;
        
        for (int i = 0; i < l_LevelsOrder.Length; i++)
        {
            if (!int.TryParse(l_LevelsOrder[i], out l_PamameterResult))
            {
                Debug.Log("Can't Update Field Order - Can't parse current entry");
                return;
            }

            if (int.Parse(l_LevelsOrder[i]) > m_FieldsOrder.Count)
            {
                Debug.Log("Can't Update Field Order - Entry is greater than the field count");
                return;
            }
        }

        for (int i = 1; i <= m_FieldsOrder.Count; i++)
        {
            if (!l_LevelsOrder.Contains(i.ToString()))
            {
                Debug.Log("Can't Update Field Order - Level not available on the list - " + i);
                return;
            }
        }

        if (GetActiveFieldNormalized(GameManager.CurrFieldNum) == int.Parse(l_LevelsOrder[GetActiveFieldNormalized(GameManager.CurrFieldNum + 2)]) - 1 ||
            GetActiveFieldNormalized(GameManager.CurrFieldNum + 1) == int.Parse(l_LevelsOrder[GetActiveFieldNormalized(GameManager.CurrFieldNum + 2)]) - 1)
        {
            Debug.Log("Can't Update Field Order - Next level is the same as current one.");
            return;
        }

        if (l_LevelsOrder.Length != m_FieldsOrder.Count)
        {
            Debug.Log("Can't Update Field Order - Entry list count is different from the Fields amount");
            return;
        }

        m_FieldsOrder.Clear();

        for (int i = 0; i < l_LevelsOrder.Length; i++)
        {
            m_FieldsOrder.Add(int.Parse(l_LevelsOrder[i]) - 1);
        }

        m_ShouldUpdateFields = false;
    }
    
    public void OnRemote_SettingsUpdate(GameRemoteSettings i_GameRemoteSettings, RemoteSettingsUpdateState i_UpdateState) { }

    public void OnRemote_FirebaseUpdate(FirebaseRemoteConfig i_FirebaseRemoteSettings, bool i_UpdateResult)
    {
        m_ShouldUpdateFields = true;
    }
}

/*
 * Connects the Button on the same object so that each click passes IsRestore to iAPManager. The
 * listener is added on enable and removed on disable, so repeated enable cycles do not stack
 * listeners.
 */
using LorvaTor;
using Sirenix.OdinInspector;
using Sirenix.Serialization;
using UnityEngine;
using UnityEngine.UI;

public class iAPHelper : LateBehaviour
{
    public bool IsRestore;
    
    [ShowInInspector, ReadOnly, OdinSerialize]
    private Button m_Button;

    [Button]
    public void SetRefs()
    {
        // Looks up the Button only when none is assigned, so a reference set in the inspector is
        // kept.
        if (m_Button == null)
        {
            m_Button = GetComponent<Button>();
        }
    }

    protected override void Init()
    {
        SetRefs();
    }
    
    protected override void Late_OnEnable()
    {
        if (m_Button != null)
        {
            m_Button.onClick.AddListener(onPurchaseClicked);
        }
    }

    protected override void Late_OnDisable()
    {
        if (m_Button != null)
        {
           m_Button.onClick.RemoveListener(onPurchaseClicked);
        }
    }

    void onPurchaseClicked()
    {
        iAPManager.SetIsRestore(IsRestore);
    }

    /// <summary>
    /// Unity calls Reset in the editor when the component is added or reset, which fills in the
    /// Button reference there.
    /// </summary>
    void Reset()
    {
        SetRefs();
    }
}

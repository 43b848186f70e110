/*
 * Account-choice dialog that HSPIntroMgr shows in its SELECT_ACCOUNT state; Awake wires its two
 * buttons by method name.
 */
using UnityEngine;

public class PopupSelectAccount : MonoBehaviour
{
    public UIButton m_btnOld;
    public UIButton m_btnNew;
    public PopupTransferWarning m_popupWarning;

    void Awake()
    {
        Init();
    }

    void Init()
    {
        m_btnOld.scriptWithMethodToInvoke = this;
        m_btnOld.methodToInvoke = "OnOld";

        m_btnNew.scriptWithMethodToInvoke = this;
        m_btnNew.methodToInvoke = "OnNew";        
    }

    public void ShowDlg()
    {
        Tools.Activate(gameObject.transform, true);
        // Resets the dialog to its parent's origin each time it is shown.
        gameObject.transform.localPosition = new Vector3(0, 0, 0);
    }

    public void Close()
    {        
        Tools.Activate(gameObject.transform, false);   
    }

    public void OnOld()
    {
        HSPIntroMgr mgr = GameObject.Find("Main Camera").GetComponent<HSPIntroMgr>();
        
        // On its next Update, HSPIntroMgr sees INPUT_TRANSFER_ACCOUNT and opens the old-account
        // popup; the terms prefab is instantiated alongside it.
        mgr.SetState(HSPIntroMgr.INTRO_STATE_INPUT_TRANSFER_ACCOUNT);  

        GameObject goTermsDlg = (GameObject)Instantiate(Resources.Load("Common/PrefTerms", typeof(GameObject)));
        goTermsDlg.name = "TermsDlg";

        Close();
    }

    public void OnNew()
    {
        HSPIntroMgr mgr = GameObject.Find("Main Camera").GetComponent<HSPIntroMgr>();
        // NONE stops the intro state machine, and the transfer warning opened with IS_JOIN takes
        // over the flow.
        mgr.SetState(HSPIntroMgr.INTRO_STATE_NONE);

        m_popupWarning.ShowDlg(IntroMgr.INTRO_STATE.IS_JOIN);

        Close();
    }
}

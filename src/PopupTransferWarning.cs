using UnityEngine;

public class PopupTransferWarning : MonoBehaviour
{
	public UIButton m_btnOK;
	public UIButton m_btnCancel;
	public IntroMgr.INTRO_STATE m_nextState;
	
	private void Init()
	{
        m_btnOK.scriptWithMethodToInvoke = this;
        m_btnOK.methodToInvoke = "OnOK";
        m_btnCancel.scriptWithMethodToInvoke = this;
        m_btnCancel.methodToInvoke = "OnCancel";
	}
	/// <summary>
	/// Stores the other intro's next state; here OK goes on to the nickname, Cancel back to the account choice.
	/// </summary>
	public void ShowDlg(IntroMgr.INTRO_STATE nextState)
	{
		Init();
		m_nextState = nextState;
		Tools.Activate(transform, true);
	}
	
    private void Close()
	{
		Tools.Activate(transform, false);
	}
	
	public void OnCancel()
	{
		HSPIntroMgr introMgr = GameObject.Find("Main Camera").GetComponent<HSPIntroMgr>(); 
		introMgr.SetState(HSPIntroMgr.INTRO_STATE_SELECT_ACCOUNT);
		Close();
	}
	public void OnOK()
	{
		HSPIntroMgr introMgr = GameObject.Find("Main Camera").GetComponent<HSPIntroMgr>(); 
		introMgr.SetState(HSPIntroMgr.INTRO_STATE_CREATE_NICK);
		Close();		
	}	
}

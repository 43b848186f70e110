/*
 * Result popup that shows MyInfo's email value; OK returns the intro manager to transfer account
 * input and hides the popup.
 */
using UnityEngine;

public class PopupFindPwdResult : MonoBehaviour
{
	public SpriteText m_txtID;
	public UIButton m_btnOK;
	
	private MyInfo m_myInfo;
	private HSPIntroMgr m_IntroMgr;
	
	void Awake ()
	{
		m_myInfo = MyInfo.instance;
	}
	
	public void Show()
    {
    	// Rewired on every Show, so repeated calls keep a single callback.
    	m_btnOK.scriptWithMethodToInvoke = this;
        m_btnOK.methodToInvoke = "OnClose";
        
        Tools.Activate(gameObject.transform, true);
    	m_txtID.Text = m_myInfo.m_val[(int)MyInfo.ARG_VALUE.AV_EMAIL];
    }

    public void OnClose()
	{
		m_IntroMgr = GameObject.Find("Main Camera").GetComponent("HSPIntroMgr") as HSPIntroMgr; 	
		m_IntroMgr.SetState(HSPIntroMgr.INTRO_STATE_INPUT_TRANSFER_ACCOUNT);
		Tools.Activate(transform, false);
	}
}

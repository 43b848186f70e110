/*
 * First choice popup on the intro screen: login, join, quick join or find password. Each handler
 * hides the popup and either sets an IntroMgr state or, for quick join, opens the transfer warning
 * with IS_QUICK_JOIN.
 */
using UnityEngine;

public class PopupSelectStep : MonoBehaviour {
	
	IntroMgr	m_IntroMgr;

	public UIButton m_btnLogin;
	public UIButton m_btnJoin;
	public UIButton m_btnQuickJoin;
	public UIButton m_btnFindPwd;
	
	public PopupTransferWarning m_popupWarning;
	
	// Use this for initialization
	void Awake() {
		m_IntroMgr = GameObject.Find("Main Camera").GetComponent<IntroMgr>();
	}
	
	public void Show() {
		Tools.Activate(transform, true);

		// Button targets are rewired on every Show; these names must match the handler methods,
		// since the buttons invoke them by string.
		m_btnLogin.scriptWithMethodToInvoke = this;
		m_btnLogin.methodToInvoke = "OnLogin";		
		
		m_btnJoin.scriptWithMethodToInvoke = this;
		m_btnJoin.methodToInvoke = "OnJoin";
		
		m_btnQuickJoin.scriptWithMethodToInvoke = this;
		m_btnQuickJoin.methodToInvoke = "OnQuickJoin";

		m_btnFindPwd.scriptWithMethodToInvoke = this;
		m_btnFindPwd.methodToInvoke = "OnFindPwd";
	}
	
	public void Hide() {
		Tools.Activate(transform, false);
	}	
	
	void OnJoin() {
		m_IntroMgr.SetState(IntroMgr.INTRO_STATE.IS_SELECT_JOIN_TYPE);
		Hide();
	}	
	
	void OnQuickJoin() {
		m_popupWarning.ShowDlg(IntroMgr.INTRO_STATE.IS_QUICK_JOIN);
		Hide();
	}
	
	void OnLogin() {
		m_IntroMgr.SetState(IntroMgr.INTRO_STATE.IS_LOGIN);
		Hide();
	}
	
	void OnFindPwd() {		
		m_IntroMgr.SetState(IntroMgr.INTRO_STATE.IS_FIND_PWD);
		Hide();
	}
}

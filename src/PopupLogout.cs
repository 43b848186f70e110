/*
 * Logout confirmation popup opened from the lobby. Cancel releases the lobby's focus and hides it;
 * OK also logs out through ClientMgr and loads the Intro scene. It hides itself on Awake.
 */
using UnityEngine;
using MyUtil;
using System.Xml.Schema;

public class PopupLogout : MonoBehaviour {
	
	ClientMgr m_client;
	LobbyMgr m_lobbyMgr;
	
	public GameObject m_goBtnLogout;
	public GameObject m_goBtnCancel;
	
	UIButton m_btnLogout;
	UIButton m_btnCancel;

	// Use this for initialization

	void Awake () {
		
		m_btnLogout = (UIButton)m_goBtnLogout.GetComponent("UIButton");
		m_btnCancel = (UIButton)m_goBtnCancel.GetComponent("UIButton");
		
		// Both buttons call methods on this script.
		m_btnLogout.scriptWithMethodToInvoke = this;
		m_btnCancel.scriptWithMethodToInvoke = this;
		
		Hide();
	}
	
	void Update () {
	}
	
	public void Show() {
		Tools.Activate(transform,true);
		// Activated before scaling up; Hide scales down before deactivating.
		transform.localScale = new Vector3(1,1,1);
	}
	
	public void Hide() {
		transform.localScale = new Vector3(0,0,0);
		Tools.Activate(transform,false);
	}
	
	public void OnCancel()
	{
		// LobbyMgr is looked up on the Main Camera on every call rather than cached.
		m_lobbyMgr = (LobbyMgr)GameObject.Find("Main Camera").GetComponent("LobbyMgr");
		m_lobbyMgr.ReleaseFocus(gameObject);		
		Hide();
	}
	
	public void OnOK()
	{
		m_lobbyMgr = (LobbyMgr)GameObject.Find("Main Camera").GetComponent("LobbyMgr");
		m_lobbyMgr.ReleaseFocus(gameObject);		
		
		m_client = Tools.GetClientMgr();
		m_client.DoLogOut();

		Hide();
		
		// 로긴 화면으로 전환처리
		Application.LoadLevel("Intro");		
	}
}

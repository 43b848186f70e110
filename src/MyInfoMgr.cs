/*
 * Switches the info screen between an account tab and a music tab, each a toggle button paired
 * with a UI object at the same array index. Init wires the log-out and tab buttons by method name,
 * opens the account tab and hides both account popups. Choosing a tab runs SetMode first and then
 * refreshes that tab's content through MyAccount.Set or MyMusicList.UpdateMusicList.
 */
using UnityEngine;

public class MyInfoMgr : MonoBehaviour {
	public const int INFO_MODE_MY_ACCOUNT	= 0;
	public const int INFO_MODE_MY_MUSIC		= 1;
	const int		MAX_INFO_MODE			= 2;

	public GameObject		m_goBtnLogOut;
	UIButton				m_btnLogout;

	LobbyMgr				m_lobbyMgr;
	MyMusicList				m_myMusicList;

	public PopupChangeJoin	m_popupJoin;
	public PopupChangePwd	m_popupPwd;

	/// <summary>
	/// Starts at 2, which matches no tab, until SetMode runs.
	/// </summary>
	public int				m_mode			= MAX_INFO_MODE;
	public UIStateToggleBtn[]		m_btnMode	= new UIStateToggleBtn[MAX_INFO_MODE];
	public GameObject[]		m_goUI			= new GameObject[MAX_INFO_MODE];

	// Use this for initialization
	public void Init () {
		m_lobbyMgr 	= (LobbyMgr)GameObject.Find("Main Camera").GetComponent("LobbyMgr");
		m_btnLogout	= (UIButton) m_goBtnLogOut.GetComponent("UIButton");
		m_btnLogout.scriptWithMethodToInvoke	= this;
		m_btnLogout.methodToInvoke = "OnLogOut";

		m_btnMode[INFO_MODE_MY_ACCOUNT].scriptWithMethodToInvoke = this;
		m_btnMode[INFO_MODE_MY_MUSIC].scriptWithMethodToInvoke = this;

		m_btnMode[INFO_MODE_MY_ACCOUNT].methodToInvoke = "OnMyInfo";
		m_btnMode[INFO_MODE_MY_MUSIC].methodToInvoke = "OnMyMusic";

		OnMyInfo();

		m_popupJoin.Hide();
		m_popupPwd.Hide();
	}
	
	/// <summary>
	/// Only the index equal to mode is toggled on and activated, so a value outside 0 to 1 turns
	/// every tab off.
	/// </summary>
	public void SetMode (int mode) {
		m_mode = mode;
		for(int i=0; i<MAX_INFO_MODE; ++i) {
			if(i == m_mode) {
				m_btnMode[i].SetToggleState(1);
				Tools.Activate(m_goUI[i].transform,true);
			} else {
				m_btnMode[i].SetToggleState(0);
				Tools.Activate(m_goUI[i].transform,false);
			}
		}
	}

	public void OnMyInfo() {
		SetMode(INFO_MODE_MY_ACCOUNT);
		m_goUI[INFO_MODE_MY_ACCOUNT].GetComponent<MyAccount>().Set();
	}

	public void OnMyMusic() {
		SetMode(INFO_MODE_MY_MUSIC);
		UpdateMyMusic();
	}

	void OnLogOut() {
		m_lobbyMgr.OnLogOut();
	}

	public void UpdateMyMusic() {
		m_myMusicList				= (MyMusicList)m_goUI[INFO_MODE_MY_MUSIC].GetComponent("MyMusicList");
		m_myMusicList.UpdateMusicList();
	}
}

/*
 * Asks the server whether the current music can be played and starts the game if so. ShowDlg sends
 * the check, records the expected gem or cash change in Config and sets m_bCheck, and Update then
 * calls CheckPlayGame each frame until the reply settles. On success the recorded change is
 * applied to MyInfo and the Loading scene opens. On refusal a money or error popup appears and
 * this object is destroyed.
 */
using UnityEngine;

public class PopupStartGame : MonoBehaviour {
	ClientMgr 		m_client;
	DownLoader		m_downLoader;
	Config			m_config;
	LobbyMgr		m_lobbyMgr;
	MyInfo			m_myInfo;
	bool			m_bCheck;

	// Use this for initialization
	void Awake () {
		m_lobbyMgr 	= (LobbyMgr)GameObject.Find("Main Camera").GetComponent("LobbyMgr");
		gameObject.name = "PopupStartGame";
		Tools.Activate(gameObject.transform,false);
	}
	
	// Update is called once per frame
	void Update () {
		if(m_bCheck) {
			CheckPlayGame();
		}
	}

	public void ShowDlg() {
		Tools.Activate(gameObject.transform,true);
		Vector3 vPos = GameObject.Find("Main Camera").transform.position;
		transform.position = new Vector3(vPos.x,vPos.y,vPos.z + 1);
		m_config 	= Config.instance;
		m_client	= Tools.GetClientMgr();
		m_downLoader = m_client.m_downLoader;
		m_client.DoCheckPlayable(m_config.g_curMusicData.m_musicID,m_config.m_gameKey,m_config.m_gameDiffidulty);
		MusicData md = GameDefine.g_musicList.FindByID(m_config.g_curMusicData.m_musicID);

		m_myInfo = MyInfo.instance;
		// Method and price are indexed by difficulty. Method 1 charges gems and 2 charges cash.
		// Any other method charges nothing here.
		int idx			= m_config.m_gameDiffidulty;
		int payMethod 	= md.m_payMetod[idx];
		int price		= md.m_price[idx];
		int curVal		= 0;

		switch(payMethod) {
		case 1:
			curVal					= m_myInfo.m_gem;
			// Example: a gem price of 30 stores -30, which is added to MyInfo.m_gem only after the
			// server allows play.
			m_config.m_deltaGem		= -price;
			m_config.m_deltaCash	= 0;
			break;
		case 2:
			curVal					= m_myInfo.m_cash;
			m_config.m_deltaGem		= 0;
			m_config.m_deltaCash	= -price;
			break;
		default:
			m_config.m_deltaGem		= 0;
			m_config.m_deltaCash	= 0;
			break;
		}

		m_bCheck		= true;
	}

	void Hide() {
		m_bCheck		= false;
		Tools.Activate(gameObject.transform,false);
	}

	void CheckPlayGame() {
		if (m_downLoader.m_www.error != null)
		{
			Hide();
			if(m_lobbyMgr != null)
				m_lobbyMgr.ShowError(3);
			return;
		}
		if (!m_downLoader.m_www.isDone)
			return;		

		string strHtml = m_downLoader.m_www.text;
		strHtml			= Tools.SafeTrim(strHtml);

		if(!Tools.CheckValidPacket(strHtml)) {
			if(m_lobbyMgr != null)
				m_lobbyMgr.ShowError(3);
			Hide();
			return;
		}

		// The reply must split into at least five parts when refused and four when allowed, since
		// fixed indexes up to 4 are read.
		string[] lines	= strHtml.Split(GameDefine.WEB_SPLITTER_0);
		string errCmd	= lines[1];
		// A reply for another command hides the popup without any message.
		if(errCmd != "O2JAM_CHECK_PLAY") {
			Hide();
			return;
		}

		string playable	= lines[2];
		if(playable == "false") {
			int errCode	= Tools.GetIntVal(lines[4]);
			// Code 5896 closes quietly, and any other refusal picks its message from the pay
			// method of the selected difficulty.
			if(errCode == 5896) {
				Hide();
				return;
			}
			Hide();
			PopupNotEnoughMoney dlg	= Tools.GetPopupNotEnoughMoney();
			if(m_config.g_curMusicData.m_payMetod[m_config.m_gameDiffidulty] == 1) {
				dlg.ShowErr(5018);
			} else if(m_config.g_curMusicData.m_payMetod[m_config.m_gameDiffidulty] == 2) {
				dlg.ShowErr(5019);
			} else if(m_config.g_curMusicData.m_payMetod[m_config.m_gameDiffidulty] > 10) {
				m_lobbyMgr.m_popupBuyItem.ShowPopup(m_config.g_curMusicData.m_musicID);
			} else {
				if(m_lobbyMgr != null)
					m_lobbyMgr.ShowError(6);
			}

			DestroyImmediate(gameObject);
		} else if(playable == "true") {
			string curGameID			= lines[3];
			m_config.m_curGameID 		= curGameID;
			MyInfo mi					= MyInfo.instance;
			mi.m_cash					+= m_config.m_deltaCash;
			mi.m_gem					+= m_config.m_deltaGem;

			if(GameDefine.g_musicListMgr != null) {
				GameDefine.g_musicListMgr.Clear();
				GameDefine.g_musicListMgr	= null;
			}

			if(m_lobbyMgr != null)
				m_lobbyMgr.m_goBG.transform.localPosition = new Vector3(0,0,5);
			Application.LoadLevel("Loading");

			Hide();
		}
	}
}

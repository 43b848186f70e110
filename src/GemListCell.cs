/*
 * Drives one gem-shop row. A click sends a cash-to-gem exchange through ClientMgr, and Update then
 * polls the shared DownLoader response each frame until it settles. OnClick only acts from RS_NONE
 * and moves to RS_RECHRAGE. CheckRecharge returns to RS_NONE on an error, a bad packet or a parsed
 * reply. Set must run before any click, since it supplies the item and wires the buy button.
 */
using UnityEngine;

public class GemListCell : MonoBehaviour {
	GemItem m_item;
	ClientMgr m_client;
	DownLoader m_downLoader;
	MyInfo m_myInfo;
	LobbyMgr m_lobbyMgr;
	
	public GameObject m_BG;
	public UIButton m_btnBuy;
	
	const int RS_NONE		= -1;	// 아무것도 안하는 중
	const int RS_GET_INFO	= 0;	// 서버에 코인 정보를 요청함
	const int RS_RECHRAGE	= 1;	// 서버에 충전 요청 완료, 응답을 체크 중
	int m_state = RS_NONE;
	
	void Start () {
		m_client = GameDefine.g_goClientMgr.GetComponent(typeof(ClientMgr)) as ClientMgr;
		m_downLoader = m_client.m_downLoader;
		m_myInfo = MyInfo.instance;
		m_lobbyMgr = GameObject.Find("Main Camera").GetComponent("LobbyMgr") as LobbyMgr;
	}
	
	void Update () {
		switch(m_state) {
		case RS_RECHRAGE:		CheckRecharge();		break;
		}
	}
	
	public void Set(GemItem obj, Texture2D tex) {
		m_item = obj;
		
		m_BG.renderer.material.mainTexture = tex;
		
		// 버튼 설정
		m_btnBuy.scriptWithMethodToInvoke = this;
		m_btnBuy.methodToInvoke = "OnClick";
	}
	
	void SetState(int state) {
		m_state = state;
	}


	// 코인으로 아이템 구매 체크
	void CheckRecharge() {
		// The error check comes before isDone, so a failed request ends the wait and closes the
		// wait indicator at once.
		if(m_downLoader.m_www.error != null) {
			m_lobbyMgr.CloseWait();
			m_lobbyMgr.ShowNotice("충전에 실패하었습니다.");
			SetState(RS_NONE);
			return;
		}
		
		if(!m_downLoader.m_www.isDone) return;
			
		string	strBuffer = m_downLoader.m_www.text;
		
		if(!Tools.CheckValidPacket(strBuffer)) {
			m_lobbyMgr.CloseWait();
			m_lobbyMgr.ShowNotice("충전에 실패하었습니다.");
			SetState(RS_NONE);
			return;
		}

		// From here the row accepts clicks again, whatever result the reply carries.
		SetState(RS_NONE);
		m_lobbyMgr.CloseWait();
		// Fields are read by position: index 2 is the result type. On success, 3 to 5 hold two
		// cash values and the gem count; otherwise 6 holds an error code, and two specific codes
		// go to ShowNotEnoughMoney.
		string[] strSplit = strBuffer.Split(GameDefine.WEB_SPLITTER_0, System.StringSplitOptions.None);
		//	여기서부터 읽어야 함.
		int nType = Tools.GetIntVal(strSplit[2]);
		if(nType == 0) {
			int cash1 = Tools.GetIntVal(strSplit[3]);
			int cash2 = Tools.GetIntVal(strSplit[4]);
			int gem = Tools.GetIntVal(strSplit[5]);
			
			// The two cash fields are summed into one balance, e.g. 300 and 50 give m_cash 350.
			m_myInfo.m_cash = cash1 + cash2;
			m_myInfo.m_gem = gem;
			
			PopupRechargeResult popup = GameObject.Find("PopupRechargeResult").GetComponent("PopupRechargeResult") as PopupRechargeResult;
			popup.ShowPopup();
		}
		else {
			int nError = Tools.GetIntVal(strSplit[6]);
			if(nError == 5018 || nError == 5019) {
				m_lobbyMgr.ShowNotEnoughMoney(nError);
			}
			else {
				string strMsg;
				strMsg = "충전에 실패하었습니다.\n";
				m_lobbyMgr.ShowNotice(strMsg);
			}
		}
	}
	
	public void OnClick() {
		if(m_state != RS_NONE) return;
		if(!m_lobbyMgr.canClick(m_lobbyMgr.gameObject)) return;
		
		m_lobbyMgr.PlaySound(LobbySoundManager.LobbySound.LS_SUB);
		
		m_client.DoChangeCashToGem(m_item.m_cash, m_item.m_gem);
		SetState(RS_RECHRAGE);
		m_lobbyMgr.ShowWait();
	}
}

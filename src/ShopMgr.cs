/*
 * Switches the shop between four panels selected by toggle buttons. It keeps exactly one panel
 * active and refreshes the music list whenever the music panel is entered. The item button is
 * disabled in Start, and a mode change is refused whenever LobbyMgr.canClick fails.
 */
using UnityEngine;

public class ShopMgr : MonoBehaviour {
	public const int SHOP_MODE_CASH			= 0;
	public const int SHOP_MODE_GEM			= 1;
	public const int SHOP_MODE_MUSIC		= 2;
	public const int SHOP_MODE_ITEM			= 3;
	public const int MAX_SHOP_MODE			= 4;
	
	LobbyMgr m_lobbyMgr;
	
	public GameObject[] m_goBtnShopMode = new GameObject[MAX_SHOP_MODE];
	UIStateToggleBtn[] m_btnShopMode = new UIStateToggleBtn[MAX_SHOP_MODE];
	
	public GameObject[] m_goUIShopMode = new GameObject[MAX_SHOP_MODE];
	int m_mode = -1;
	
	
	public void ShowShop() {
		if(m_mode == -1) {
			SetMode(SHOP_MODE_CASH);
		}
		else {
			// Clearing m_mode gets past the same-mode early return in SetMode. Reopening the shop
			// then reactivates the remembered panel and, for music, fetches the list again.
			int mode = m_mode;
			m_mode = -1;
			SetMode(mode);
		}
	}
	
	void Start() {
		for(int seq = 0; seq < MAX_SHOP_MODE; seq++) {
			m_btnShopMode[seq] = m_goBtnShopMode[seq].GetComponent("UIStateToggleBtn") as UIStateToggleBtn;
		}
		m_btnShopMode[SHOP_MODE_ITEM].SetToggleState(2);
		m_btnShopMode[SHOP_MODE_ITEM].controlIsEnabled = false;
		
		m_lobbyMgr = GameObject.Find("Main Camera").GetComponent("LobbyMgr") as LobbyMgr;
	}
	
	public void SetmodeCash() {
		SetMode(SHOP_MODE_CASH);
	}
	
	public void SetmodeGem() {
		SetMode(SHOP_MODE_GEM);
	}
	
	public void SetmodeMusic() {
		SetMode(SHOP_MODE_MUSIC);
	}
	
	public void SetmodeItem() {
		SetMode(SHOP_MODE_ITEM);
	}
	
	void SetMode(int mode) {
		if(!m_lobbyMgr.canClick(m_lobbyMgr.gameObject)) {
			// A refused click toggles the pressed button once more and leaves the mode and panels
			// unchanged.
			m_btnShopMode[mode].ToggleState();
			return;
		}
		
		// Only the first three buttons are set here; the item button keeps the state 2 given in
		// Start.
		for(int seq = 0; seq < 3; seq++) {
			if(seq == mode) {
				m_btnShopMode[seq].SetToggleState(1);
			}
			else {
				m_btnShopMode[seq].SetToggleState(0);
			}
		}
		
		if(m_mode == mode) return;
		
		m_mode = mode;
		
		for(int seq = 0; seq < MAX_SHOP_MODE; seq++) {
			if(m_mode == seq) {
				Tools.Activate(m_goUIShopMode[seq].transform, true);
			}
			else {
				Tools.Activate(m_goUIShopMode[seq].transform, false);
			}
		}
		
		switch(m_mode) {
			case SHOP_MODE_MUSIC:
				UpdateMusicList();
				break;
		}
	}
	
	// 음원 리스트 표시
	public void UpdateMusicList() {
		MusicItemListMgr mgr;
		mgr = m_goUIShopMode[SHOP_MODE_MUSIC].GetComponent("MusicItemListMgr") as MusicItemListMgr;
		mgr.ShowList();
	}
}

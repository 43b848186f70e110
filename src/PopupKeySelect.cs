/*
 * Popup that sets the game key type and then moves the lobby on to music selection. The three
 * buttons map to key types 0, 1 and 2, and a choice is applied only when the lobby allows a click
 * on this popup.
 */
using UnityEngine;

public class PopupKeySelect : MonoBehaviour {
	Config m_config;
	LobbyMgr m_lobbyMgr;
	// Use this for initialization
	void Awake () {
		m_lobbyMgr = (LobbyMgr)GameObject.Find("Main Camera").GetComponent("LobbyMgr");
		m_config = Config.instance;
		Hide();
	}
	
	public void Show() {
		Tools.Activate(transform, true);
		m_lobbyMgr.SetFocus(gameObject);
	}
	
	public void Hide() {
		Tools.Activate(transform, false);
	}
	
	public void OnSelect2() {
		// The button effect plays before the click check in OnSelect, so it shows even when the
		// choice is ignored.
		m_lobbyMgr.ShowButtonEffect (GameObject.Find("PopupSelectKeyBtn_2"),1.0f,1.0f);
		OnSelect (0);
	}
	public void OnSelect4() {
		m_lobbyMgr.ShowButtonEffect (GameObject.Find("PopupSelectKeyBtn_4"),1.0f,1.0f);
		OnSelect (1);
	}
	public void OnSelect5() {
		m_lobbyMgr.ShowButtonEffect (GameObject.Find("PopupSelectKeyBtn_5"),1.0f,1.0f);
		OnSelect (2);
	}
	private void OnSelect(int keyType) {
		if (!m_lobbyMgr.canClick(gameObject))
			return;
		m_config.SetGameKey(keyType);
		m_lobbyMgr.ShowSelectMusic();
		Close ();
	}

	public void Close()	{		
		if (!m_lobbyMgr.canClick(gameObject))
			return;

		m_lobbyMgr.PlaySound(LobbySoundManager.LobbySound.LS_CLOSE);
		Hide();
		m_lobbyMgr.ReleaseFocus(gameObject);
	}
}

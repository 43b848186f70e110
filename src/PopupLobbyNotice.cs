/*
 * Shows the lobby notice image held in GameDefine.g_textureNotice and holds the lobby focus while
 * open.
 */
using UnityEngine;

public class PopupLobbyNotice : MonoBehaviour {
	LobbyMgr m_lobbyMgr;
	public GameObject m_notice;

	// Use this for initialization
	void Awake () {
		Tools.Activate(transform, false);
	}
	
	public void ShowPopup() {
		Tools.Activate(transform, true);
		m_lobbyMgr = (LobbyMgr)GameObject.Find("Main Camera").GetComponent("LobbyMgr");
		m_lobbyMgr.SetFocus(gameObject);
		m_notice.renderer.material.mainTexture = GameDefine.g_textureNotice;
	}

	public void ClosePopup() {
		// Looks the lobby manager up again, so closing works even if ShowPopup never ran.
		m_lobbyMgr = (LobbyMgr)GameObject.Find("Main Camera").GetComponent("LobbyMgr");
		m_lobbyMgr.ReleaseFocus(gameObject);
		Tools.Activate(transform, false);
	}
}

/*
 * Popup that shows a given text in front of the camera and holds the lobby focus until Close.
 */
using UnityEngine;

public class PopupNotice : MonoBehaviour {
	LobbyMgr m_lobbyMgr;
	public SpriteText m_text;
	// Use this for initialization
	void Awake () {
		Hide();
	}
	
	public void Show(string strText) {
		Tools.Activate(transform, true);
		m_text.Text = strText;
		m_lobbyMgr = (LobbyMgr)GameObject.Find("Main Camera").GetComponent("LobbyMgr");
		m_lobbyMgr.SetFocus(gameObject.gameObject);
		Vector3 vPos = GameObject.Find("Main Camera").transform.position;
		transform.position = new Vector3(vPos.x,vPos.y,vPos.z + 1);
	}

	public void Hide() {
		Tools.Activate(gameObject.transform,false);
	}

	public void Close() {
		Hide();
		// m_lobbyMgr is set only in Show, so Close needs Show to have run first.
		m_lobbyMgr.ReleaseFocus(gameObject.gameObject);
	}
}

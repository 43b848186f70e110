/*
 * Wait popup placed just in front of the camera, which takes the lobby focus while shown and
 * returns it on Close.
 */
using UnityEngine;

public class PopupWait : MonoBehaviour {
	private LobbyMgr	m_lobbyMgr;
	// Use this for initialization
	void Awake () {
		m_lobbyMgr = (LobbyMgr)GameObject.Find("Main Camera").GetComponent("LobbyMgr");
		Tools.Activate(gameObject.transform,false);
	}

	public void ShowDlg() {
		Vector3 vPos = GameObject.Find("Main Camera").transform.position;
		transform.position = new Vector3(vPos.x,vPos.y,vPos.z + 1);
		Tools.Activate(gameObject.transform,true);

		// Both methods check m_lobbyMgr, so the popup still shows and hides if the lobby manager
		// was not found.
		if(m_lobbyMgr != null)
			m_lobbyMgr.SetFocus(gameObject);
	}

	public void Close() {
		if(m_lobbyMgr != null)
			m_lobbyMgr.ReleaseFocus(gameObject);
		Tools.Activate(gameObject.transform,false);
	}
}

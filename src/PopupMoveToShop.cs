/*
 * Confirmation popup that, on OK, releases the lobby focus and asks the lobby to open the shop.
 */
using UnityEngine;

public class PopupMoveToShop : MonoBehaviour {	
	LobbyMgr m_lobbyMgr;
	// Use this for initialization
	void Awake () {
		Hide();
	}
	
	public void Show() {
		Tools.Activate(transform, true);
		// m_lobbyMgr is set only here, so Close, OnOK and OnCancel need Show to have run first.
		m_lobbyMgr = (LobbyMgr)GameObject.Find("Main Camera").GetComponent("LobbyMgr");
		m_lobbyMgr.SetFocus(gameObject.gameObject);
		Vector3 vPos = GameObject.Find("Main Camera").transform.position;
		transform.position = new Vector3(vPos.x,vPos.y,vPos.z + 1);
	}

	public void OnOK() {
		Close();
		m_lobbyMgr.MoveToShop();
	}


	public void OnCancel() {
		Close();
	}

	public void Close() {
		m_lobbyMgr.ReleaseFocus(gameObject.gameObject);
		Hide();
	}

	public void Hide() {
		Tools.Activate(gameObject.transform,false);
	}
}

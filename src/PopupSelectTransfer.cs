/*
 * Popup choosing between the old and new options. Cancel returns IntroMgr to IS_SELECT_STEP, old
 * goes to IS_CHECK_UDID and new to IS_JOIN; each then closes the popup. Buttons are wired once in
 * Awake.
 */
using UnityEngine;

public class PopupSelectTransfer : MonoBehaviour {

	public UIButton m_btnOld;
	public UIButton m_btnNew;
	public UIButton m_btnX;
	
	public PopupTransferWarning m_popupWarning;
	
	void Awake() {
		Init();
	}
	
	void Init() {
		m_btnOld.scriptWithMethodToInvoke = this;
		m_btnOld.methodToInvoke = "OnOld";
		
		m_btnNew.scriptWithMethodToInvoke = this;
		m_btnNew.methodToInvoke = "OnNew";
		
		m_btnX.scriptWithMethodToInvoke = this;
		m_btnX.methodToInvoke = "OnCancel";
	}
	
	public void Show() {
		Tools.Activate(gameObject.transform, true);
		// Activated and moved to the parent's origin.
		transform.localPosition = new Vector3(0,0,0);
	}
	
	public void Close() {
		Tools.Activate(gameObject.transform, false);
		
	}	
	
	public void OnCancel() {
		IntroMgr introMgr = GameObject.Find("Main Camera").GetComponent<IntroMgr>();
		introMgr.SetState(IntroMgr.INTRO_STATE.IS_SELECT_STEP);
		Close();
	}
	
	public void OnOld() {
		IntroMgr introMgr = GameObject.Find("Main Camera").GetComponent<IntroMgr>();
		introMgr.SetState(IntroMgr.INTRO_STATE.IS_CHECK_UDID);
		Close();
	}
	
	public void OnNew() {
		IntroMgr introMgr = GameObject.Find("Main Camera").GetComponent<IntroMgr>();
		introMgr.SetState(IntroMgr.INTRO_STATE.IS_JOIN);
		Close();
	}
}

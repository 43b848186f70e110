/*
 * Confirmation popup for a cash purchase. Awake registers it as GameDefine.g_popupBuyCashConfirm
 * and hides it. ShowPopup fills it from a CreditListCell, and OnBuy passes the purchase back to
 * that cell, so OnBuy relies on ShowPopup having stored the cell.
 */
using UnityEngine;

public class PopupBuyCashConfirm : MonoBehaviour {
	CreditListCell m_objCell;
	
	public SpriteText m_txtCash;
	public SpriteText m_txtPrice;
	
	void Awake() {
		GameDefine.g_popupBuyCashConfirm = this;
		
		ClosePopup();
	}
	
	public void ShowPopup(CreditListCell obj) {
		m_objCell = obj;
		
		// 팝업의 좌표를 조정
		Vector3 vCam = GameObject.Find("Main Camera").transform.position;
		transform.localPosition = new Vector3(vCam.x, vCam.y, -5.0f);
		string strCash = string.Empty;
		string strPrice = string.Empty;
		// The item price selects fixed display strings, e.g. 3000 shows cash 3500 and price 3300.
		// Any other price leaves both texts empty.
		switch(m_objCell.m_item.m_price) {
			case 1000 :
				strCash = "1000";
				strPrice = "1100";
				break;
			case 3000 :
				strCash = "3500";
				strPrice = "3300";
				break;
			case 5000 :
				strCash = "6000";
				strPrice = "5500";
				break;
			case 10000 :
				strCash = "12500";
				strPrice = "11000";
				break;
			default :
				break;
		}
		m_txtCash.Text = strCash;
		m_txtPrice.Text = strPrice;
		
		
		
		Tools.Activate(transform, true);
	}
	
	public void ClosePopup() {
		Tools.Activate(transform, false);
	}
	
	public void OnBuy() {
		m_objCell.StartBuyProcess();
		ClosePopup();
	}
}

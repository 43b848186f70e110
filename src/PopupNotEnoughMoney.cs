/*
 * Money error popup, hidden and shown by scaling to zero or one. ShowErr maps codes 5018, 5019 and
 * 5020 to animations 0, 1 and 2 and hides the popup for any other code.
 */
using UnityEngine;

public class PopupNotEnoughMoney : MonoBehaviour {
	public PackedSprite m_bg;

	// Use this for initialization
	void Awake () {
		Close();
	}

	public void ShowErr(int errCode) {
		transform.localScale = new Vector3(1,1,1);
		switch(errCode) {
		case 5018:
			m_bg.PlayAnim(0);
			break;
		case 5019:
			m_bg.PlayAnim(1);
			break;
		case 5020:
			m_bg.PlayAnim(2);
			break;
		default:
			Close();
			return;
		}
		Vector3 vPos = GameObject.Find("Main Camera").transform.position;
		// Z is set to -5 outright instead of as an offset from the camera.
		transform.position = new Vector3(vPos.x,vPos.y,-5);
	}
	
	public void OnOK() {
		Close();
	}

	void Close() {
		transform.localScale = new Vector3(0,0,0);
	}
}

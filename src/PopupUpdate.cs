/*
 * Shows an update prompt that opens a stored URL, in either a recommended or an enforced layout;
 * Awake hides it until ShowPopup is called.
 */
using UnityEngine;

public class PopupUpdate : MonoBehaviour {
	public const int UPDATE_STATE_RECOMMAND = 0;
	public const int UPDATE_STATE_ENFORCE = 1;

	public UIButton m_btnUpdate;
	public UIButton m_btnCancel;

	string m_strURL;
	int	m_state;

	void Awake () {
		Tools.Activate(transform, false);
	}
	
	// 업데이트 팝업이다.
	// 파라미터는 이동할 URL 및 업데이트'권장'이냐, 업데이트'필수'냐를 의미하는 변수다.

	public void ShowPopup(string strURL, int state)
	{
		m_state = state;
		m_strURL = strURL;
		Tools.Activate(transform, true);

		// Enforced centres the update button and hides cancel; recommended places both side by
		// side at x ±0.5; any other state leaves the layout untouched.
		switch (m_state)
		{
		case UPDATE_STATE_ENFORCE:
			m_btnUpdate.transform.localPosition = new Vector3(0, -0.38f, -0.1f);
			Tools.Activate(m_btnCancel.transform, false);
			break;
		case UPDATE_STATE_RECOMMAND:
			m_btnCancel.transform.localPosition = new Vector3(-0.5f, -0.38f, -0.1f);
			m_btnUpdate.transform.localPosition = new Vector3(0.5f, -0.38f, -0.1f);
			break;
		}
	}
	
	public void OnCancel()
	{
		HSPIntroMgr introMgr = GameObject.Find("Main Camera").GetComponent("HSPIntroMgr") as HSPIntroMgr;
		Tools.Activate(introMgr.m_goAlert.transform, true);
		Tools.Activate(transform, false);
	}

	public void OnUpdate()
	{
		// The popup stays open after the page opens.
		Tools.ShowWebPage(m_strURL);
	}
}

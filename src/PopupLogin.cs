/*
 * Presents an email and password login popup backed by MyInfo.instance's m_val slots, which the
 * shared keyboard edits. Show runs Init to cache the intro manager and keyboard and to load saved
 * data, then shows the stored email with the password cleared. OnLogin checks both lengths, sets
 * m_joinType to 0 and calls DoLogin.
 */
using UnityEngine;

public class PopupLogin : MonoBehaviour
{
	public UIStateToggleBtn m_txtID;
	public UIStateToggleBtn m_txtPWD;
	public UIStateToggleBtn m_checkAutoLogin;

	Keyboard m_keyBoard;
	MyInfo m_myInfo;
	IntroMgr m_IntroMgr;
	private int MAX_SHOW_LENGTH = 21;		// 21글자 이상에서는 뒤에 꺼만 보여준다

	void Start ()
	{
	}
	
	private void Init()
	{
		m_IntroMgr = GameObject.Find("Main Camera").GetComponent("IntroMgr") as IntroMgr;
		m_myInfo = MyInfo.instance;
		m_myInfo.Load();
		m_keyBoard = Tools.GetKeyBoard();
	}
	
	public void Show()
	{
		Init();

		Tools.Activate(transform, true);

		// Reloads the stored values, so edits left from an earlier showing are replaced before the
		// password slot is emptied.
		m_myInfo.Load();
		// 비번은 보여줄 필요없으므로 비워둔다.
		m_myInfo.m_val[(int)MyInfo.ARG_VALUE.AV_PW] = string.Empty;

		m_txtPWD.SetToggleState(0);
		m_txtID.SetToggleState(0);

		transform.localPosition = new Vector3(0,0,0);
		transform.localScale= new Vector3(1,1,1);

		string strVal = m_myInfo.m_val[(int)MyInfo.ARG_VALUE.AV_EMAIL];
		int nLen = strVal.Length;
		// An email longer than 21 characters shows only its last 21.
		if (nLen > MAX_SHOW_LENGTH)
		{
			strVal = strVal.Substring(nLen - MAX_SHOW_LENGTH, MAX_SHOW_LENGTH);
		}

		m_txtID.Text = strVal;

		strVal = m_myInfo.m_val[(int)MyInfo.ARG_VALUE.AV_PW];
		nLen = strVal.Length;
		if (nLen > MAX_SHOW_LENGTH)
		{
			strVal = strVal.Substring(nLen - MAX_SHOW_LENGTH, MAX_SHOW_LENGTH);
		}

		nLen = strVal.Length;

		// Because the password slot was just emptied, this masking is skipped on Show and the
		// field displays blank.
		if (nLen > 0)
		{
			string strMask = string.Empty;
			for (int i = 0; i < nLen - 1; ++i)
			{
				strMask += "*";
			}
			strVal = strMask + strVal.Substring(nLen-1, 1);
		}

		m_txtPWD.Text = strVal;
	}

	public void Hide()
	{
		Tools.Activate(transform, false);
	}

	public void OnInputID()
	{
		// The first tap activates the field; the keyboard opens on the next tap.
		if (m_txtID.StateNum == 0)
		{
			m_txtID.ToggleState();
			return;
		}

		transform.position = new Vector3(0, 0.77f, 0);
		m_txtPWD.SetToggleState(0);
		m_keyBoard.ShowKeyboard(transform, m_txtID, MyInfo.ARG_VALUE.AV_EMAIL, 100, MAX_SHOW_LENGTH, 5, 1, m_myInfo.m_val[(int)MyInfo.ARG_VALUE.AV_EMAIL]);
	}

	public void OnInputPWD()	
	{
		if (m_txtPWD.StateNum == 0)
		{
			m_txtPWD.ToggleState();
			return;
		}

		transform.position = new Vector3(0, 0.77f, 0);
		m_txtID.SetToggleState(0);
		m_keyBoard.ShowKeyboard(transform, m_txtPWD, MyInfo.ARG_VALUE.AV_PW, 16, MAX_SHOW_LENGTH, 6, 2, m_myInfo.m_val[(int)MyInfo.ARG_VALUE.AV_PW]);
	}

	public void OnLogin() 	
	{
		m_keyBoard.Show(false);

		// An email or password under four characters sends the user back to that field's input
		// instead of logging in.
		if (m_myInfo.m_val[(int)MyInfo.ARG_VALUE.AV_EMAIL].Length < 4)
		{
			OnInputID();
			return;
		}

		if (m_myInfo.m_val[(int)MyInfo.ARG_VALUE.AV_PW].Length < 4)
		{
			OnInputPWD();
			return;
		}

		m_myInfo.m_joinType = 0;
		m_IntroMgr.DoLogin();		
		Hide();
	}

	/// <summary>
	/// Clears and saves the stored data, so the next Show finds no email, then returns the intro to
	/// IS_SELECT_STEP.
	/// </summary>
	public void OnNew() {		// 취소

		m_txtPWD.SetToggleState(0);
		m_txtID.SetToggleState(0);
		m_myInfo.InitData();
		m_myInfo.Save();
		m_keyBoard.Show(false);
		Hide();
		m_IntroMgr.SetState(IntroMgr.INTRO_STATE.IS_SELECT_STEP);
	}

	public void OnFind()	// 비밀번호 찾기.
	{
		m_keyBoard.Show(false);
		m_txtPWD.SetToggleState(0);
		m_txtID.SetToggleState(0);
		Hide();
		m_IntroMgr.SetState(IntroMgr.INTRO_STATE.IS_FIND_PWD);
	}

}

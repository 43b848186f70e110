/*
 * Drives a sign-up form for email, nickname, password and confirmation, with every value held in
 * MyInfo.instance's m_val slots that the shared keyboard fills. Show runs Init to cache the intro
 * manager and keyboard and to wire the OK and cancel buttons, then resets the fields and
 * placeholders. Update re-evaluates every frame: the last focused field's indicator sprite follows
 * the keyboard's IsInputValid, and the OK button is enabled only while Isvalid passes. OnJoin
 * closes the keyboard, checks again and calls the intro manager's DoJoin.
 */
using UnityEngine;

public class PopupJoin : MonoBehaviour
{
	public UIStateToggleBtn m_txtID;
	public UIStateToggleBtn m_txtNick;
	public UIStateToggleBtn m_txtPWD;
	public UIStateToggleBtn m_txtPWDConf;
	public UIButton m_btnOK;
	public UIButton m_btnCancel;
	Keyboard m_keyBoard;
	MyInfo m_myInfo;
	ClientMgr m_client;
	IntroMgr m_IntroMgr;
	GameObject m_dlgTerms;	// 약관 팝업
	/// <summary>
	/// Set by each OnInput* to the first PackedSprite under the field being edited; it keeps
	/// pointing at that field until another field takes focus.
	/// </summary>
	PackedSprite m_inputValidCheck;// 인풋 후 유효성 검사

	private int MAX_SHOW_LENGTH = 11;		// 11글자 이상에서는 뒤에 꺼만 보여준다

	void Start ()
	{
		m_myInfo = MyInfo.instance;
	}
	
	private void Init()
	{
		m_myInfo = MyInfo.instance;
		m_IntroMgr = GameObject.Find("Main Camera").GetComponent("IntroMgr") as IntroMgr;
		m_keyBoard = Tools.GetKeyBoard();
		// OK starts disabled and is enabled only by Update once Isvalid returns true.
		m_btnOK.SetControlState(UIButton.CONTROL_STATE.DISABLED);
		m_btnOK.scriptWithMethodToInvoke = this;
		m_btnCancel.scriptWithMethodToInvoke = this;
		m_btnOK.methodToInvoke = "OnJoin";
		m_btnCancel.methodToInvoke = "OnCancel";
	}

	void Update ()
	{
		// Null until a field has been opened for input, so no indicator plays before then.
		if (m_inputValidCheck != null)
		{
			if (m_keyBoard.IsInputValid())
			{
				m_inputValidCheck.PlayAnim((int)PackedSprite.ANI.OFF, 0);
			}
			else
			{
				m_inputValidCheck.PlayAnim((int)PackedSprite.ANI.ON, 0);
			}
		}

		if (Isvalid())
		{
			m_btnOK.SetControlState(UIButton.CONTROL_STATE.NORMAL);
		}
		else
		{
			m_btnOK.SetControlState(UIButton.CONTROL_STATE.DISABLED);
		}
	}
	
	public void Show()
	{
		Init();

		transform.localPosition = new Vector3(0,0,0);
		m_txtPWD.SetToggleState(0);
		m_txtID.SetToggleState(0);
		m_txtNick.SetToggleState(0);
		m_txtPWDConf.SetToggleState(0);

		m_myInfo.InitPwd();

		// Empty email or nickname slots get placeholder text; stored values are shown as they are.
		if (m_myInfo.m_val[(int)MyInfo.ARG_VALUE.AV_EMAIL] == string.Empty)
		{
			m_txtID.Text = "mail@email.com";
		}
		else
		{
			m_txtID.Text = m_myInfo.m_val[(int)MyInfo.ARG_VALUE.AV_EMAIL];
		}

		if (m_myInfo.m_val[(int)MyInfo.ARG_VALUE.AV_ID] == string.Empty)
		{
			m_txtNick.Text = "영문 숫자 4~16자";
		}
		else
		{
			m_txtNick.Text = m_myInfo.m_val[(int)MyInfo.ARG_VALUE.AV_ID];
		}

		// The password always shows its placeholder, and the confirmation starts blank.
		m_txtPWD.Text = "영문 숫자 6~16자";
		m_txtPWDConf.Text = string.Empty;

		Tools.Activate(transform, true);
	}

	public void Hide()
	{
		Tools.Activate(transform, false);
	}

	public void OnInputEmail()
	{
		// Input is ignored while the terms dialog reference is set.
		if (m_dlgTerms != null)
		{
			return;
		}
		if (m_txtID.StateNum == 0)
		{
			m_txtID.ToggleState();
			return;
		}

		transform.position = new Vector3(0, 0.86f, 0);
		m_txtNick.SetToggleState(0);
		m_txtPWD.SetToggleState(0);
		m_txtPWDConf.SetToggleState(0);
		m_keyBoard.ShowKeyboard(transform, m_txtID, MyInfo.ARG_VALUE.AV_EMAIL, 100, MAX_SHOW_LENGTH, 5, 1, m_myInfo.m_val[(int)MyInfo.ARG_VALUE.AV_EMAIL]);

		// GetComponentsInChildren includes the field's own object and, with false, only active
		// objects; the first match becomes the indicator that Update drives.
		Component[] comps = m_txtID.transform.GetComponentsInChildren(typeof(PackedSprite), false);

		if (comps.Length > 0)
		{
			m_inputValidCheck = (PackedSprite)comps[0];
		}
	}

	public void OnInputNick()
	{
		if (m_dlgTerms != null)
		{
			return;
		}
		if (m_txtNick.StateNum == 0)
		{
			m_txtNick.ToggleState();
			return;
		}
		
		transform.position = new Vector3(0, 0.86f, 0);
		m_txtID.SetToggleState(0);
		m_txtPWD.SetToggleState(0);
		m_txtPWDConf.SetToggleState(0);
		m_keyBoard.ShowKeyboard(transform, m_txtNick, MyInfo.ARG_VALUE.AV_ID, 16, MAX_SHOW_LENGTH, 4, 0, m_myInfo.m_val[(int)MyInfo.ARG_VALUE.AV_ID]);
		
		Component[] comps = m_txtNick.transform.GetComponentsInChildren(typeof(PackedSprite), false);
		
		if (comps.Length > 0)
		{
			m_inputValidCheck = (PackedSprite)comps[0];
		}
	}

	public void OnInputPWD()
	{
		if (m_dlgTerms != null)
		{
			return;
		}
		if (m_txtPWD.StateNum == 0)
		{
			m_txtPWD.ToggleState();
			return;
		}

		transform.position = new Vector3(0, 0.86f, 0);
		m_txtID.SetToggleState(0);
		m_txtNick.SetToggleState(0);
		m_txtPWDConf.SetToggleState(0);
		m_keyBoard.ShowKeyboard(transform, m_txtPWD, MyInfo.ARG_VALUE.AV_PW, 16, MAX_SHOW_LENGTH, 6, 2, m_myInfo.m_val[(int)MyInfo.ARG_VALUE.AV_PW]);

		Component[] comps = m_txtPWD.transform.GetComponentsInChildren(typeof(PackedSprite), false);
		
		if (comps.Length > 0)
		{
			m_inputValidCheck = (PackedSprite)comps[0];
		}
	}

	public void OnInputPWDConf()
	{
		if (m_dlgTerms != null)
		{
			return;
		}
		if (m_txtPWDConf.StateNum == 0)
		{
			m_txtPWDConf.ToggleState();
			return;
		}

		transform.position = new Vector3(0, 0.86f, 0);
		m_txtID.SetToggleState(0);
		m_txtNick.SetToggleState(0);
		m_txtPWD.SetToggleState(0);
		// The confirmation starts from an empty string rather than from any stored value.
		m_keyBoard.ShowKeyboard(transform, m_txtPWDConf, MyInfo.ARG_VALUE.AV_PW_CONF, 16, MAX_SHOW_LENGTH, 6, 2, string.Empty);

		Component[] comps = m_txtPWDConf.transform.GetComponentsInChildren(typeof(PackedSprite), false);
		
		if (comps.Length > 0)
		{
			m_inputValidCheck = (PackedSprite)comps[0];
		}
	}

	public bool Isvalid()
	{
		// Bounds are inclusive: email 5 to 100 characters, nickname 4 to 16, password 6 to 16,
		// confirmation at least 6, and password equal to confirmation; for example 'abc123' in
		// both passes, while 'abc12' fails the length test.
		if ((m_myInfo.m_val[(int)MyInfo.ARG_VALUE.AV_EMAIL].Length < 5) || (m_myInfo.m_val[(int)MyInfo.ARG_VALUE.AV_EMAIL].Length > 100))
		{
			return false;
		}

		if ((m_myInfo.m_val[(int)MyInfo.ARG_VALUE.AV_ID].Length < 4) || (m_myInfo.m_val[(int)MyInfo.ARG_VALUE.AV_ID].Length > 16))
		{
			return false;
		}
		if ((m_myInfo.m_val[(int)MyInfo.ARG_VALUE.AV_PW].Length < 6) || (m_myInfo.m_val[(int)MyInfo.ARG_VALUE.AV_PW].Length > 16))
		{
			return false;
		}
		if ((m_myInfo.m_val[(int)MyInfo.ARG_VALUE.AV_PW_CONF].Length < 6) || (m_myInfo.m_val[(int)MyInfo.ARG_VALUE.AV_PW].Length > 16))
		{
			return false;
		}
		if (m_myInfo.m_val[(int)MyInfo.ARG_VALUE.AV_PW] != m_myInfo.m_val[(int)MyInfo.ARG_VALUE.AV_PW_CONF])
		{
			return false;
		}
		
		return true;
	}

	public void OnJoin() 	// 주는 서버로 주고 받고는 거기서, 여긴 화면 연출 및 입력값 관리
	{
		if (m_dlgTerms != null)
		{
			return;
		}
		m_keyBoard.Show(false);
		
		// Validity is checked again before joining; an invalid form leaves the popup open with the
		// keyboard closed.
		if (Isvalid() == false)
		{
			return;
		}

		m_IntroMgr.DoJoin();
		Hide();
	}

	public void OnTerm() 	// 이용약관
	{

	}
	
	public void OnCancel() {		// 취소
		
		m_txtPWD.SetToggleState(0);
		m_txtID.SetToggleState(0);
		m_txtNick.SetToggleState(0);
		m_myInfo.InitData();

		if (m_dlgTerms != null)
		{
			return;
		}
		m_keyBoard.Show(false);
		Hide();
		m_IntroMgr.SetState(IntroMgr.INTRO_STATE.IS_SELECT_STEP);
	}
}

/*
 * Form that collects an email, a password and its confirmation through the shared Keyboard, which
 * writes each entry into a MyInfo.m_val slot. Show runs Init, which caches MyInfo, IntroMgr and
 * the keyboard and wires OK and Cancel. Update then polls the keyboard to animate the check mark
 * of the field being edited, and enables OK only while Isvalid passes. OK stores the nickname and
 * starts the transfer through IntroMgr.
 */
using UnityEngine;

public class PopupTransfer : MonoBehaviour {
	
	
	public UIStateToggleBtn m_txtID;
	public UIStateToggleBtn m_txtPWD;
	public UIStateToggleBtn m_txtPWDConf;
	
	public UIButton m_btnOK;
	public UIButton m_btnCancel;
	
	Keyboard	m_keyBoard;
	
	MyInfo      m_myInfo;
	ClientMgr   m_client;
	IntroMgr	m_IntroMgr;
	
	/// <summary>
	/// While set, the input handlers and the closing steps of OnCancel are skipped.
	/// </summary>
	GameObject m_dlgTerms = null;
	
	/// <summary>
	/// First PackedSprite under the field last opened; animation 1 shows valid input and 2 invalid.
	/// </summary>
	PackedSprite m_inputValidCheck;
	
	SpriteText m_txtNick; 
	
	/// <summary>
	/// Number of trailing characters the keyboard draws in a field.
	/// </summary>
	int MAX_SHOW_LENGTH = 11;
	string m_strNick;
	void Start () {
		
	}
	
	void Init() {
		m_myInfo		= MyInfo.instance;
		m_IntroMgr      = GameObject.Find("Main Camera").GetComponent("IntroMgr") as IntroMgr;
		m_keyBoard 		= Tools.GetKeyBoard();
		
		m_btnOK.SetControlState(UIButton.CONTROL_STATE.DISABLED);		

		m_btnOK.scriptWithMethodToInvoke = this;
		m_btnCancel.scriptWithMethodToInvoke = this;
		
		m_btnOK.methodToInvoke = "OnJoin";
		m_btnCancel.methodToInvoke = "OnCancel";
	}
	
	// Update is called once per frame
	void Update () {
		if(m_inputValidCheck != null) {
			if(m_keyBoard.IsInputValid()) {
				m_inputValidCheck.PlayAnim(1);
			} else {
				m_inputValidCheck.PlayAnim(2);
			}
		}		
		
		if(Isvalid()) {
			m_btnOK.SetControlState(UIButton.CONTROL_STATE.NORMAL);
		} else {
			m_btnOK.SetControlState(UIButton.CONTROL_STATE.DISABLED);
		}
	}
	
	public void Show(string strNick) {
		Init();
		transform.localPosition = new Vector3(0,0,0);
		m_txtPWD.SetToggleState(0);
		m_txtID.SetToggleState(0);
		
		// Stored values are reset before the email slot is read, so an empty slot shows the
		// placeholder address.
		m_myInfo.InitPwd();
		m_myInfo.InitData();
		
		if(m_myInfo.m_val[(int)MyInfo.ARG_VALUE.AV_EMAIL]==string.Empty) {
			m_txtID.Text = "mail@email.com";
		} else {
			m_txtID.Text = m_myInfo.m_val[(int)MyInfo.ARG_VALUE.AV_EMAIL];
		}
		
		m_txtPWD.Text = "영문 숫자 6~16자";
		
		Tools.Activate(transform, true);
		
		// The nickname is drawn in the child named txtID.
		m_txtNick	= transform.FindChild("txtID").GetComponent<SpriteText>();
		m_txtNick.Text = strNick;
		
		m_strNick = strNick;		
	}
	
	public void Hide() {
		Tools.Activate(transform, false);
	}	
	
	public void OnInputEmail() {
		if(m_dlgTerms!=null)
			return;		
		
		// The first tap only switches the field to its edit state; a second tap opens the
		// keyboard.
		if(m_txtID.StateNum == 0) {
			m_txtID.ToggleState();// 편집상태로 체인지
			return;
		}
		// The popup is raised to y 0.86 while the keyboard is open, and the other fields leave
		// edit state.
		transform.position = new Vector3(0,0.86f,0);	
		
		m_txtPWD.SetToggleState(0);
		m_txtPWDConf.SetToggleState(0);		

		// Email input: at most 100 characters, 11 shown, at least 5, type 1 for email, starting
		// from the stored email; these limits match Isvalid.
		m_keyBoard.ShowKeyboard(transform,
								m_txtID,
								MyInfo.ARG_VALUE.AV_EMAIL,
								100,
								MAX_SHOW_LENGTH,
								5,
								1,
								m_myInfo.m_val[(int)MyInfo.ARG_VALUE.AV_EMAIL]);
		
		Component[] comp = m_txtID.transform.GetComponentsInChildren (typeof(PackedSprite));			
		
		if(comp.Length>0) {
			m_inputValidCheck = (PackedSprite)comp[0];
		}		
	}
	
	public void OnInputNick() {
	
	}
	
	public void OnInputPWD() {
		
		if(m_dlgTerms!=null)
			return;
		
		if(m_txtPWD.StateNum == 0) {
			m_txtPWD.ToggleState();// 편집상태로 체인지
			return;
		}		
		transform.position = new Vector3(0,0.86f,0);	
		m_txtID.SetToggleState(0);
		m_txtPWDConf.SetToggleState(0);		
		
		// Password input: 6 to 16 characters, masked, starting from the stored password.
		m_keyBoard.ShowKeyboard(transform,
								m_txtPWD,
								MyInfo.ARG_VALUE.AV_PW,
								16,
								MAX_SHOW_LENGTH,
								6,
								Keyboard.INPUT_TYPE_PWD,
								m_myInfo.m_val[(int)MyInfo.ARG_VALUE.AV_PW]);
		
		Component[] comp = m_txtPWD.transform.GetComponentsInChildren (typeof(PackedSprite));			
		
		if(comp.Length>0) {
			m_inputValidCheck = (PackedSprite)comp[0];
		}

	}
	
	public void OnInputPWDConf() {
		if(m_dlgTerms!=null)
			return;
		
		if(m_txtPWDConf.StateNum == 0) {
			m_txtPWDConf.ToggleState();// 편집상태로 체인지
			return;
		}		
		transform.position 	= new Vector3(0,0.86f,0);	
		m_txtID.SetToggleState(0);
		m_txtPWD.SetToggleState(0);
		
		// No default string is passed, so the confirmation restarts empty and the keyboard's first
		// update clears its MyInfo slot.
		m_keyBoard.ShowKeyboard(transform,
								m_txtPWDConf,
								MyInfo.ARG_VALUE.AV_PW_CONF,
								16,
								MAX_SHOW_LENGTH,
								6,
								Keyboard.INPUT_TYPE_PWD);
		
		Component[] comp = m_txtPWDConf.transform.GetComponentsInChildren (typeof(PackedSprite));			
		if(comp.Length>0) {
			m_inputValidCheck = (PackedSprite)comp[0];
		}	
	}	
	
	/// <summary>
	/// Checks lengths only: email 5-100, password 6-16, confirmation at least 6, and confirmation
	/// equal to the password, which also bounds it at 16. The keyboard's format check is not
	/// consulted here.
	/// </summary>
	public bool Isvalid() {
		if(m_myInfo.m_val[(int)MyInfo.ARG_VALUE.AV_EMAIL].Length<5)
			return false;
		if(m_myInfo.m_val[(int)MyInfo.ARG_VALUE.AV_EMAIL].Length>100)
			return false;
		
		if(m_myInfo.m_val[(int)MyInfo.ARG_VALUE.AV_PW].Length<6)
			return false;
		if(m_myInfo.m_val[(int)MyInfo.ARG_VALUE.AV_PW].Length>16)
			return false;
		
		if(m_myInfo.m_val[(int)MyInfo.ARG_VALUE.AV_PW_CONF].Length<6)
			return false;
		if(m_myInfo.m_val[(int)MyInfo.ARG_VALUE.AV_PW].Length>16)
			return false;
		
		if(m_myInfo.m_val[(int)MyInfo.ARG_VALUE.AV_PW]!=m_myInfo.m_val[(int)MyInfo.ARG_VALUE.AV_PW_CONF])
			return false;
		return true;
	}
	
	public void OnJoin() {
		// The nickname is stored and the keyboard hidden even when the form then proves invalid.
		m_myInfo.m_val[(int)MyInfo.ARG_VALUE.AV_NICK] = m_strNick;
		
		m_keyBoard.Show(false);
		
		if(!Isvalid())
			return;		
		
		m_IntroMgr.DoTransfer();
		
		Hide();
	}	
	
	public void OnTerm() {

	}
	
	public void OnCancel() {
		
		m_txtPWD.SetToggleState(0);
		m_txtID.SetToggleState(0);
		
		// Stored values are cleared before the m_dlgTerms check, so they are cleared even when
		// cancel stops early.
		m_myInfo.InitData();
		
		if(m_dlgTerms!=null)
			return;			
		
		m_keyBoard.Show(false);
		Hide();
		m_IntroMgr.SetState(IntroMgr.INTRO_STATE.IS_SELECT_STEP);
	}
}

/*
 * Popup that asks for an account email and starts a password search. OnInputID opens the keyboard
 * on MyInfo's email value, OnFind sends the request through ClientMgr and sets the intro manager's
 * wait state, and OnCancel returns to transfer account input.
 */
using UnityEngine;

public class PopupFindPwd : MonoBehaviour
{
	public UIStateToggleBtn m_txtID;
	public UIButton m_btnOK;
	public UIButton m_btnCancel;
	
	private Keyboard m_keyBoard;
	private MyInfo m_myInfo;
	private HSPIntroMgr m_IntroMgr;
	
	private ClientMgr m_client;
	int MAX_SHOW_LENGTH = 21;
	
	void Awake()
	{
		m_myInfo = MyInfo.instance;
	}
		
	/// <summary>
	/// HSPIntroMgr is found in Start, so the other objects exist by then. OnFind and OnCancel need it
	/// before they can run.
	/// </summary>
	void Start ()
	{		
		m_IntroMgr = GameObject.Find("Main Camera").GetComponent("HSPIntroMgr") as HSPIntroMgr; 
    	m_txtID.scriptWithMethodToInvoke = this;
        m_txtID.methodToInvoke = "OnInputID";
    	
    	m_btnOK.scriptWithMethodToInvoke = this;
        m_btnOK.methodToInvoke = "OnFind";
    	m_btnCancel.scriptWithMethodToInvoke = this;
        m_btnCancel.methodToInvoke = "OnCancel";
                
		m_keyBoard = Tools.GetKeyBoard();
		m_client = Tools.GetClientMgr();	
    }
	
	void Update ()
	{
	}
	
    public void Show()
    {
    	// Reloads MyInfo before the ID is copied into the tab text.
    	m_myInfo = MyInfo.instance;
		m_myInfo.Load();
    	m_txtID.SetToggleState(0);
    	transform.localPosition = new Vector3(0,0,0);
    	Tools.Activate(gameObject.transform, true);
    	m_txtID.Text = m_myInfo.m_val[(int)MyInfo.ARG_VALUE.AV_ID];
    }
    
    public void Hide()
    {
    	Tools.Activate(transform, false);
    }
    
    public void OnFind()
    {
		m_keyBoard.Show(false);
		
    	// With fewer than 4 characters, no request is sent and input is reopened instead.
    	if (m_myInfo.m_val[(int)MyInfo.ARG_VALUE.AV_EMAIL].Length < 4)
    	{
    		OnInputID();
    		return;
    	}
    	
    	m_client.DoFindPwd();
    	m_IntroMgr.SetState(HSPIntroMgr.INTRO_STATE_WAIT_FIND_PWD);    	
    	Hide();
    }
	
	public void OnCancel()
	{
		m_txtID.SetToggleState(0);
		m_keyBoard.Show(false);
		Hide();		
		m_IntroMgr.SetState(HSPIntroMgr.INTRO_STATE_INPUT_TRANSFER_ACCOUNT);					
	}
	
    public void OnInputID()
    {
		// While the tab is in state 0, a call only toggles its state; the keyboard opens on a call
		// made after that.
		if (m_txtID.StateNum == 0)
		{
			m_txtID.ToggleState();
			return;
		}
		transform.position = new Vector3(0, 0.77f, 0);
		// Unlike the other popups, this call passes an empty string where they pass the current
		// value.
		m_keyBoard.ShowKeyboard(transform, m_txtID, MyInfo.ARG_VALUE.AV_EMAIL, 100, MAX_SHOW_LENGTH, 5, 1, string.Empty, 0, null);
	}	
}

/*
 * Popup for signing in with an existing account to migrate it. Two tabs feed the on-screen
 * keyboard into MyInfo's ID and password values, and Update polls them to light the active tab's
 * check mark and enable Migrate. Migrate asks ClientMgr to transfer and moves the intro manager to
 * its wait state; Find Password hands over to PopupFindPwd, and Cancel returns to account
 * selection.
 */
using UnityEngine;

public class PopupOldAccount : MonoBehaviour
{	
	public UIButton m_btnMigrate;
	public UIButton m_btnCancel;
	public UIButton m_btnFindPWD;

	public UIStateToggleBtn m_tabInputID;
	public UIStateToggleBtn m_tabInputPWD;
	
	private Keyboard m_keyBoard;
	private PackedSprite m_inputValidCheck;
	
	private MyInfo m_myInfo;
	private ClientMgr m_client;
	
	/// <summary>
	/// Must be assigned in the scene, since OnFindPWD calls Show on it.
	/// </summary>
	public PopupFindPwd m_popupFindPwd = null;
	
	int MAX_SHOW_LENGTH = 19;

	void Awake()
	{
		Init();
	}
	
	/// <summary>
	/// Runs each frame, so Migrate follows every keyboard edit without an explicit callback.
	/// </summary>
	void Update()
	{
	    if (m_inputValidCheck != null)
	    {
		    if (m_keyBoard.IsInputValid())
		    {
		    	m_inputValidCheck.PlayAnim(1, 0);
		    }
		    else
		    {
		    	m_inputValidCheck.PlayAnim(2, 0);
		    }
	    }
	    
        if (Isvalid())
        {
        	if (m_btnMigrate.controlState == UIButton.CONTROL_STATE.DISABLED)
        		m_btnMigrate.SetControlState(UIButton.CONTROL_STATE.NORMAL);
        }
        else
        {
        	if (m_btnMigrate.controlState == UIButton.CONTROL_STATE.NORMAL)
        		m_btnMigrate.SetControlState(UIButton.CONTROL_STATE.DISABLED);
        }		
	}
	
	private void Init()
	{
		m_myInfo = MyInfo.instance;
		
        m_btnMigrate.scriptWithMethodToInvoke = this;
        m_btnMigrate.methodToInvoke = "OnMigrate";
        m_btnCancel.scriptWithMethodToInvoke = this;
        m_btnCancel.methodToInvoke = "OnCancel";        
        m_btnFindPWD.scriptWithMethodToInvoke = this;
        m_btnFindPWD.methodToInvoke = "OnFindPWD";
        
        m_tabInputID.scriptWithMethodToInvoke = this;
        m_tabInputID.methodToInvoke = "OnInputID";
        
        m_tabInputPWD.scriptWithMethodToInvoke = this;
        m_tabInputPWD.methodToInvoke = "OnInputPWD";
		
		m_keyBoard = Tools.GetKeyBoard();
		m_client = Tools.GetClientMgr();	
	}
	
    public void ShowDlg()
    {
    	Tools.Activate(gameObject.transform, true);
    	m_tabInputID.SetToggleState(0);
    	m_tabInputPWD.SetToggleState(0);
		m_tabInputID.Text = m_myInfo.m_val[(int)MyInfo.ARG_VALUE.AV_ID];
		string strPWD = m_myInfo.m_val[(int)MyInfo.ARG_VALUE.AV_PW];
		// Passwords longer than 19 characters are cut to their last 19 before masking.
		int length = strPWD.Length;
		if(length > MAX_SHOW_LENGTH)
		{
			strPWD = strPWD.Substring(length - MAX_SHOW_LENGTH, MAX_SHOW_LENGTH);
		}
		
		length = strPWD.Length;
		// All but the last character become "*": "secret12" shows as "*******2", and a
		// 25-character password shows 18 stars followed by its last character.
		if(length > 0)
		{
			string strMask = string.Empty;
			for (int i=0; i<length-1; i++)
			{
				strMask += "*";
			}
			strPWD = strMask + strPWD.Substring(length-1, 1);
		}
		
		m_tabInputPWD.Text = strPWD;
    	transform.localPosition = new Vector3(0,0,0);
	}
	public void Close()
	{
		m_keyBoard.Show(false);
		Tools.Activate(gameObject.transform, false);
	}
	
	public void OnFindPWD()
	{
		// Shows the find popup before closing this one; Close also hides the keyboard.
		m_popupFindPwd.Show();
		Close();
	}	
		
	public void OnInputID()
	{
		m_tabInputID.SetToggleState(1);
		// Resetting the other tab keeps only one tab highlighted, and the check mark then follows
		// the tab being edited.
		m_tabInputPWD.SetToggleState(0);
		transform.position = new Vector3(0,0.93f,0);
		m_keyBoard.ShowKeyboard(transform, m_tabInputID, MyInfo.ARG_VALUE.AV_ID, 100, MAX_SHOW_LENGTH, 5, 1, m_myInfo.m_val[(int)MyInfo.ARG_VALUE.AV_ID]);
		Component[] checkSprite = m_tabInputID.transform.GetComponentsInChildren(typeof(PackedSprite), false);
		if (checkSprite.Length > 0)
			m_inputValidCheck = checkSprite[0] as PackedSprite;
	}
	
	public void OnInputPWD()
	{
		m_tabInputID.SetToggleState(0);
		m_tabInputPWD.SetToggleState(1);
		transform.position = new Vector3(0,0.93f,0);
		// As with 100 and 5 for the ID in OnInputID, the 16 and 6 passed here match the password
		// bounds in Isvalid.
		m_keyBoard.ShowKeyboard(transform, m_tabInputPWD, MyInfo.ARG_VALUE.AV_PW, 16, MAX_SHOW_LENGTH, 6, 2, m_myInfo.m_val[(int)MyInfo.ARG_VALUE.AV_PW]);
		Component[] checkSprite = m_tabInputPWD.transform.GetComponentsInChildren(typeof(PackedSprite), false);
		if (checkSprite.Length > 0)
			m_inputValidCheck = checkSprite[0] as PackedSprite;	
	}

    public bool Isvalid()
    {
        // The ID must be 5 to 100 characters and the password 6 to 16, and both are checked:
        // "abcde" with "12345" leaves Migrate disabled.
        if (m_myInfo.m_val[(int)MyInfo.ARG_VALUE.AV_ID].Length < 5 || m_myInfo.m_val[(int)MyInfo.ARG_VALUE.AV_ID].Length > 100)
        {
            return false;
        }
            
        if (m_myInfo.m_val[(int)MyInfo.ARG_VALUE.AV_PW].Length < 6 || m_myInfo.m_val[(int)MyInfo.ARG_VALUE.AV_PW].Length > 16)
        {
            return false;
        }
        
        return true;
    }	
		
	public void OnMigrate()
	{
		HSPIntroMgr introMgr = GameObject.Find("Main Camera").GetComponent("HSPIntroMgr") as HSPIntroMgr; 
		m_client.DoTransfer();
		introMgr.SetState(HSPIntroMgr.INTRO_STATE_WAIT_INPUT_TRANSFER_ACCOUNT);
		// Close hides the keyboard as well as the popup.
		Close();	
	}
	public void OnCancel()
	{
		HSPIntroMgr introMgr = GameObject.Find("Main Camera").GetComponent("HSPIntroMgr") as HSPIntroMgr; 		
		introMgr.SetState(HSPIntroMgr.INTRO_STATE_SELECT_ACCOUNT);
		Close();
	}		
}

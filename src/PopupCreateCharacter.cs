/*
 * Popup for entering a new nickname. The on-screen keyboard writes into MyInfo's ID value, and
 * Update polls that value each frame to light the check mark and enable Create. Create asks
 * ClientMgr to join and moves the intro manager to its wait state, while Cancel returns to account
 * selection; both hide the keyboard and the popup.
 */
using UnityEngine;

public class PopupCreateCharacter : MonoBehaviour 
{	
	public UIButton m_btnCreate;
	public UIButton m_btnCancel;	
	public UIStateToggleBtn m_tabInputNick;
	
	private Keyboard m_keyBoard;
	private PackedSprite m_inputValidCheck;
	
		
	private MyInfo m_myInfo;
	private ClientMgr m_client;
	int MAX_SHOW_LENGTH = 17;
		
	void Awake()
	{
		Init();
	}
	private void Init()
	{
		m_myInfo = MyInfo.instance;
		
    	m_btnCreate.scriptWithMethodToInvoke = this;
        m_btnCreate.methodToInvoke = "OnCreateCharacter";
    	m_btnCancel.scriptWithMethodToInvoke = this;
        m_btnCancel.methodToInvoke = "OnCancel";
        
		m_tabInputNick.scriptWithMethodToInvoke = this;
        m_tabInputNick.methodToInvoke = "OnInputNick";
        		
		m_keyBoard = Tools.GetKeyBoard();
		m_client = Tools.GetClientMgr();	
    }
    
    void Update()
    {        	
	    // Stays null until OnInputNick has found the tab's sprite, so no check mark plays before
	    // the first edit.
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
        	// Only flips between DISABLED and NORMAL, so any other button state is left as it is.
        	if (m_btnCreate.controlState == UIButton.CONTROL_STATE.DISABLED)
        		m_btnCreate.SetControlState(UIButton.CONTROL_STATE.NORMAL);
        }
        else
        {
        	if (m_btnCreate.controlState == UIButton.CONTROL_STATE.NORMAL)
        		m_btnCreate.SetControlState(UIButton.CONTROL_STATE.DISABLED);
        }
    }
    
    public bool Isvalid()
    {
        // Valid for 4 to 12 characters: "abc" keeps Create disabled, "abcd" enables it.
        if (m_myInfo.m_val[(int)MyInfo.ARG_VALUE.AV_ID].Length < 4 || m_myInfo.m_val[(int)MyInfo.ARG_VALUE.AV_ID].Length > 12)
        {
            return false;
        }
        return true;
    }    
    public void ShowDlg()
    {
    	Tools.Activate(gameObject.transform, true);
    	m_tabInputNick.SetToggleState(0);
   		// Clearing the ID means Create starts disabled each time the dialog opens.
   		m_myInfo.m_val[(int)MyInfo.ARG_VALUE.AV_ID] = string.Empty;
    	transform.localPosition = new Vector3(0,0,0);
	}
	public void Close()
	{
		m_keyBoard.Show(false);
		Tools.Activate(gameObject.transform, false);
	}	
	public void OnCreateCharacter()
	{
		m_client.DoJoin();
		HSPIntroMgr introMgr = GameObject.Find("Main Camera").GetComponent("HSPIntroMgr") as HSPIntroMgr;		
		introMgr.SetState(HSPIntroMgr.INTRO_STATE_WAIT_CREATE_NICK);
		Close();
	}
	public void OnCancel()
	{
		HSPIntroMgr introMgr = GameObject.Find("Main Camera").GetComponent("HSPIntroMgr") as HSPIntroMgr;		
		introMgr.SetState(HSPIntroMgr.INTRO_STATE_SELECT_ACCOUNT);
		Close();
	}
    public void OnInputNick()
    {
		m_tabInputNick.SetToggleState(1);
		transform.position = new Vector3(0, 0.86f, 0);
		// The limits 12 and 4 passed here match the bounds in Isvalid.
		m_keyBoard.ShowKeyboard(transform, m_tabInputNick, MyInfo.ARG_VALUE.AV_ID, 12, MAX_SHOW_LENGTH, 4, 0, m_myInfo.m_val[(int)MyInfo.ARG_VALUE.AV_ID]);
		Component[] checkSprite = m_tabInputNick.transform.GetComponentsInChildren(typeof(PackedSprite), false);
		if (checkSprite.Length > 0)
			m_inputValidCheck = checkSprite[0] as PackedSprite;
	}		
}

/*
 * Result popup for migration and character creation. ShowDlg picks the background frame and lays
 * out the text and OK button by type, and OK always moves the intro manager to member login.
 */
using UnityEngine;

public class PopupHSPResult : MonoBehaviour
{	
	public const int POPUP_TYPE_MIG_FAIL        = 0;
	public const int POPUP_TYPE_MIG_SUCCESS     = 1;
	public const int POPUP_TYPE_CHARACTER_FAIL   = 2;
	public const int POPUP_TYPE_CHARACTER_SUCCESS = 3;	
	
	public PackedSprite m_bg;
	public SpriteText m_txt;
	public UIButton m_btnOK;
			
	private MyInfo m_myInfo;
		
	private int m_type = -1;
		
	void Start ()
	{
	}
	
    public void ShowDlg(int popupType)
    {
    	Tools.Activate(transform, true);
    	m_myInfo = MyInfo.instance;
    	m_type = popupType;
    	// The popup type doubles as the animation index, so types 0 to 3 need matching animations
    	// on the background.
    	m_bg.PlayAnim(m_type);
    	
    	// POPUP_TYPE_CHARACTER_FAIL has no case, so the button position and text stay as the
    	// previous call left them; MIG_FAIL clears the text but keeps its last position.
    	switch (m_type)
    	{
    	case POPUP_TYPE_MIG_FAIL:
    		m_btnOK.transform.localPosition = new Vector3(0,-0.37f, -0.1f);
    		m_txt.Text = string.Empty;
    		break;
    	case POPUP_TYPE_MIG_SUCCESS:
    		m_btnOK.transform.localPosition = new Vector3(0,-0.67f, -0.1f);
    		m_txt.transform.localPosition = new Vector3(0,0.2f, -0.1f);
    		m_txt.Text = m_myInfo.m_val[(int)MyInfo.ARG_VALUE.AV_ID];
    		break;
    	case POPUP_TYPE_CHARACTER_SUCCESS:
    		m_btnOK.transform.localPosition = new Vector3(0,-0.5f, -0.1f);			
    		m_txt.transform.localPosition = new Vector3(0,0.35f, -0.1f);
			m_txt.Text = m_myInfo.m_val[(int)MyInfo.ARG_VALUE.AV_ID];
    		break;
    	}
	
    	
    	m_btnOK.scriptWithMethodToInvoke = this;
        m_btnOK.methodToInvoke = "OnOK";
    }	
	public void Close()
	{
		Tools.Activate(transform, false);
	}
	
	public void OnOK()
	{
		HSPIntroMgr introMgr = GameObject.Find("Main Camera").GetComponent("HSPIntroMgr") as HSPIntroMgr; 		
		introMgr.SetState(HSPIntroMgr.INTRO_STATE_MEMBER_LOGIN);
		Close();
	}
}

/*
 * Runs a popup that collects the old password, a new one and its confirmation into the shared
 * MyInfo table through the on-screen keyboard and asks the server to change the password. Show
 * runs Init, which fetches the keyboard and client manager and binds controls to methods by name,
 * then resets the fields. Update enables OK each frame while Isvalid passes. OnChange sends the
 * old and new passwords through ClientMgr.ChangePwd; OnResult reads the result code, saves MyInfo
 * on success or reloads it otherwise, and hides the popup.
 */
using System;
using UnityEngine;

public class PopupChangePwd : MonoBehaviour
{
    private const float X_POS = 2.9f;
    private const float Z_POS = -1f;

	public UIStateToggleBtn m_txtOldPWD;
    public UIStateToggleBtn m_txtPWD;
    public UIStateToggleBtn m_txtPWDConf;
    public UIButton m_btnOK;
    public UIButton m_btnCancel;
	
#region 키보드입력
    Keyboard m_keyBoard;
#endregion
	
#region 유저정보
    MyInfo m_myInfo;
#endregion
	
#region 네트워크 통신
    ClientMgr m_client;
#endregion

#region 투명막
    GameObject m_dlgTerms;
#endregion

    /// <summary>
    /// Display length passed to the keyboard for every field.
    /// </summary>
    int MAX_SHOW_LENGTH = 11;

	/// <summary>
	/// Only caches MyInfo; unlike the join popup, Start does not hide this one.
	/// </summary>
	void Start () 
    {
        m_myInfo = MyInfo.instance;
	}

    void Init()
    {		
		m_myInfo = MyInfo.instance;
		// The client manager is fetched here, so OnChange depends on Show having run.
		m_client = Tools.GetClientMgr();
		
		m_keyBoard = Tools.GetKeyBoard();
        // OK starts disabled; Update re-enables it once Isvalid passes.
        m_btnOK.SetControlState(UIButton.CONTROL_STATE.DISABLED);
		
#region OK, CANCEL버튼 클릭시에 어떤 함수가 실행되는지 설정. 반드시 넣어줘요~
		m_txtOldPWD.scriptWithMethodToInvoke = this;
		m_txtPWD.scriptWithMethodToInvoke = this;
		m_txtPWDConf.scriptWithMethodToInvoke = this;
        m_btnOK.scriptWithMethodToInvoke = this;
        m_btnCancel.scriptWithMethodToInvoke = this;

		// Method names invoked on this component; they must match the public methods below
		// exactly.
		m_txtOldPWD.methodToInvoke = "OnInputOldPWD";
		m_txtPWD.methodToInvoke = "OnInputPWD";
		m_txtPWDConf.methodToInvoke = "OnInputPWDConf";
        m_btnOK.methodToInvoke = "OnChange";
        m_btnCancel.methodToInvoke = "OnCancel";
#endregion
	}
	
	void Update () 
    {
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
        this.transform.localPosition = new Vector3(X_POS, 0f, Z_POS);
		m_txtOldPWD.SetToggleState(0);
		m_txtPWD.SetToggleState(0);
		m_txtPWDConf.SetToggleState(0);
		// Only the new-password field gets prompt text; Isvalid reads MyInfo, so it has no effect
		// on OK.
		m_txtPWD.Text = "영문 숫자 6~16자";
		Tools.Activate(this.transform, true);
    }

	public void Hide()
	{
		this.transform.localPosition = new Vector3(X_POS, 0f, -10000f);
		Tools.Activate(this.transform, false);
	}
	
    public void OnInputOldPWD()
    {
        if(m_dlgTerms != null)
        {
            return;
        }

        // A tap on an untoggled field (state 0) only toggles it and returns; the keyboard opens on
        // a later call.
        if (m_txtOldPWD.StateNum == 0)
        {
            m_txtOldPWD.ToggleState();
            return;
        }

        // Raises the popup to y 0.86 while the keyboard is up and resets the other fields so only
        // one is active; Return restores y 0.
        this.transform.localPosition = new Vector3(X_POS, 0.86f, Z_POS);
		m_txtPWD.SetToggleState(0);
        m_txtPWDConf.SetToggleState(0);
		
		// Old password goes to the AV_PW_OLD slot, lower-case keyboard, limit 16.
		m_keyBoard.ShowKeyboard(this.transform, m_txtOldPWD, MyInfo.ARG_VALUE.AV_PW_OLD, 16, MAX_SHOW_LENGTH, (int)Keyboard.TYPE.ALL_LOWERCASE, 2, string.Empty, 5.1f, new Keyboard.delReturn(Return));
    }	
	
    public void OnInputPWD()
    {
       if(m_dlgTerms != null)
        {
            return;
        }

        if (m_txtPWD.StateNum == 0)
        {
            m_txtPWD.ToggleState();
            return;
        }

        this.transform.localPosition = new Vector3(X_POS, 0.86f, Z_POS);
		m_txtOldPWD.SetToggleState(0);
        m_txtPWDConf.SetToggleState(0);
		
		// New password goes to AV_PW with the same type and limit.
		m_keyBoard.ShowKeyboard(this.transform, m_txtPWD, MyInfo.ARG_VALUE.AV_PW, 16, MAX_SHOW_LENGTH, (int)Keyboard.TYPE.ALL_LOWERCASE, 2, string.Empty, 5.1f, new Keyboard.delReturn(Return));
    }

	public void OnInputPWDConf()
    {
        if(m_dlgTerms != null)
        {
            return;
        }

        if (m_txtPWDConf.StateNum == 0)
        {
            m_txtPWDConf.ToggleState();
            return;
        }

        this.transform.localPosition = new Vector3(X_POS, 0.86f, Z_POS);
		m_txtPWD.SetToggleState(0);
		m_txtOldPWD.SetToggleState(0);

		// Confirmation goes to AV_PW_CONF, which Isvalid compares with AV_PW.
		m_keyBoard.ShowKeyboard(this.transform, m_txtPWDConf, MyInfo.ARG_VALUE.AV_PW_CONF, 16, MAX_SHOW_LENGTH, (int)Keyboard.TYPE.ALL_LOWERCASE, 2, string.Empty, 5.1f, new Keyboard.delReturn(Return));
    }
	
	/// <summary>
	/// Old password 6 to 16 characters, new password 6 to 16, confirmation at least 6, then new
	/// equal to confirmation. Example: old "secret1", new "newpass" and confirmation "newpass" pass
	/// all checks.
	/// </summary>
	public bool Isvalid()
	{
        if (m_myInfo.m_val[(int)MyInfo.ARG_VALUE.AV_PW_OLD].Length < 6  || m_myInfo.m_val[(int)MyInfo.ARG_VALUE.AV_PW_OLD].Length > 16)
        {
            return false;
        }

        if (m_myInfo.m_val[(int)MyInfo.ARG_VALUE.AV_PW].Length < 6 || m_myInfo.m_val[(int)MyInfo.ARG_VALUE.AV_PW].Length > 16)
        {
            return false;
        }

        if (m_myInfo.m_val[(int)MyInfo.ARG_VALUE.AV_PW_CONF].Length < 6 || m_myInfo.m_val[(int)MyInfo.ARG_VALUE.AV_PW].Length > 16)
        {
            return false;
        }

        if (m_myInfo.m_val[(int)MyInfo.ARG_VALUE.AV_PW] != m_myInfo.m_val[(int)MyInfo.ARG_VALUE.AV_PW_CONF])
        {
            return false;
        }
		
        return true;
	}

	public void OnChange()
	{
		// Position and toggle states reset before validation, so they clear even when the request
		// is not sent.
		this.transform.localPosition = new Vector3(X_POS, 0f, Z_POS);
		m_txtOldPWD.SetToggleState(0);
		m_txtPWD.SetToggleState(0);
		m_txtPWDConf.SetToggleState(0);

		if(m_dlgTerms != null)
        {
            return;
        }

		m_keyBoard.Show(false);
        if (!Isvalid())
        {
            return;
        }

        LobbyMgr mgr = GameObject.Find("Main Camera").GetComponent("LobbyMgr") as LobbyMgr;
        mgr.ShowWait();

        // The popup is not hidden here; OnResult hides it after the reply.
        m_client.ChangePwd(OnResult, m_myInfo.m_val[(int)MyInfo.ARG_VALUE.AV_PW_OLD], m_myInfo.m_val[(int)MyInfo.ARG_VALUE.AV_PW]);
	}
	
    /// <summary>
    /// Callback given to ChangePwd.
    /// </summary>
    public void OnResult(bool bSuccess, string strPacket)
    {
        LobbyMgr mgr = GameObject.Find("Main Camera").GetComponent("LobbyMgr") as LobbyMgr;
        mgr.CloseWait();

        if (bSuccess)
        {
            strPacket = strPacket.Trim();
            Debug.Log(strPacket);
            // The third field of the split reply is the result code.
            string[] arrstr = strPacket.Split(GameDefine.WEB_SPLITTER_0);

            int nRet = Tools.GetIntVal(arrstr[2]);
            switch (nRet)
            {
                case 0:
                    // Clears the old-password and confirmation slots before the file is cleared
                    // and MyInfo saved.
                    m_myInfo.m_val[(int)MyInfo.ARG_VALUE.AV_PW_OLD] = string.Empty;
                    m_myInfo.m_val[(int)MyInfo.ARG_VALUE.AV_PW_CONF] = string.Empty;
                    m_myInfo.ClearFile();
                    m_myInfo.Save();
                    mgr.ShowNotice("비밀 번호가 변경되었습니다.");
                    break;
                default:
                    RestoreMyInfo();
                    // Nonzero codes reload saved values and append the reply's fifth field to the
                    // notice, so such replies need at least five fields.
                    mgr.ShowNotice("비밀 번호 변경에 실패하였습니다.\n" + arrstr[4]);
                    break;
            }
        }
        else
        {
            mgr.ShowNotice("비밀 번호 변경에 실패하였습니다.");
            RestoreMyInfo();
        }
        // Hides on every outcome.
        Hide();
    }

    private void RestoreMyInfo()
    {
        m_myInfo.Load();
    }	

	public void OnCancel()
	{		
		this.transform.localPosition = new Vector3(X_POS, 0f, Z_POS);
		m_txtOldPWD.SetToggleState(0);
		m_txtPWD.SetToggleState(0);
		m_txtPWDConf.SetToggleState(0);
		
        // Discards the typed passwords and restores the saved values before the overlay check, so
        // they are reset even when the popup stays open.
        m_myInfo.InitPwd();
        RestoreMyInfo();

		if(m_dlgTerms != null)
        {
            return;
        }
		
		// The keyboard is hidden before the popup, as in OnChange.
		m_keyBoard.Show(false);
		Hide();
	}

    /// <summary>
    /// Keyboard callback: lowers the popup back to y 0.
    /// </summary>
    public void Return()
    {
		this.transform.localPosition = new Vector3(X_POS, 0f, Z_POS);
    }
}

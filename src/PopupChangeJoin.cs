/*
 * Runs a popup form that collects an email, nickname, password and confirmation into the shared
 * MyInfo value table through the on-screen keyboard, then submits a membership change to the
 * server. Show must be called first: it stores the parent, runs Init to bind each toggle field and
 * button to a method name on this component, and resets the fields. Update enables OK each frame
 * only while Isvalid passes on the MyInfo values. OnJoin sends the request through
 * ClientMgr.ChangeJoin, and OnResult parses the reply code, saves or reloads MyInfo, refreshes the
 * parent and hides.
 */
using System;
using UnityEngine;

public class PopupChangeJoin : MonoBehaviour
{
    /// <summary>
    /// X and Z of the popup's local position while shown; Hide keeps X but pushes Z to -10000
    /// instead.
    /// </summary>
    private const float X_POS = 2.9f;
    private const float Z_POS = -1f;

    public UIStateToggleBtn m_txtID;
    public UIStateToggleBtn m_txtNick;
    public UIStateToggleBtn m_txtPWD;
	public UIStateToggleBtn m_txtPWDConf;
    public UIButton m_btnOK;
    public UIButton m_btnCancel;
    Keyboard m_keyBoard;
    MyInfo m_myInfo;
    ClientMgr m_client;
    /// <summary>
    /// First PackedSprite under the field being edited; stays null until a field opens the
    /// keyboard, so Update skips the indicator until then.
    /// </summary>
    PackedSprite m_inputValidCheck;
    /// <summary>
    /// AV_ID value read in Init, before any edit, and passed to ChangeJoin with the request.
    /// </summary>
    string m_strOldNick;
    MyAccount m_parent;

    /// <summary>
    /// Display length passed to the keyboard for every field.
    /// </summary>
    int MAX_SHOW_LENGTH = 10;

	void Start () 
    {
        m_myInfo = MyInfo.instance;
		// Hiding at startup keeps the popup off screen until Show is called.
		Hide();
	}

    void Init()
    {		
        m_myInfo = MyInfo.instance;
        m_strOldNick = m_myInfo.m_val[(int)MyInfo.ARG_VALUE.AV_ID];
		m_keyBoard = Tools.GetKeyBoard();
        // OK starts disabled; Update re-enables it once Isvalid passes.
        m_btnOK.SetControlState(UIButton.CONTROL_STATE.DISABLED);
		
        // OK, CANCEL버튼 클릭시에 어떤 함수가 실행되는지 설정. 반드시 넣어줘요~
        m_txtID.scriptWithMethodToInvoke = this;
        m_txtNick.scriptWithMethodToInvoke = this;
		m_txtPWD.scriptWithMethodToInvoke = this;
		m_txtPWDConf.scriptWithMethodToInvoke = this;
        m_btnOK.scriptWithMethodToInvoke = this;
        m_btnCancel.scriptWithMethodToInvoke = this;

        // These strings are method names invoked on this component, so they must match the public
        // methods below exactly.
        m_txtID.methodToInvoke = "OnInputEmail";
        m_txtNick.methodToInvoke = "OnInputNick";
		m_txtPWD.methodToInvoke = "OnInputPWD";
		m_txtPWDConf.methodToInvoke = "OnInputPWDConf";
        m_btnOK.methodToInvoke = "OnJoin";
        m_btnCancel.methodToInvoke = "OnCancel";
	}
	
	void Update () 
    {
        if (m_inputValidCheck != null)
        {
            // Animation 1 while the keyboard reports valid input, 2 otherwise.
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
            m_btnOK.SetControlState(UIButton.CONTROL_STATE.NORMAL);
        }
        else
        {
            m_btnOK.SetControlState(UIButton.CONTROL_STATE.DISABLED);
        }
	}

    public void Show(MyAccount objParent)
    {
        m_parent = objParent;
        // Init must run first, because the lines below use the keyboard and MyInfo it fetches.
        Init();
        this.transform.localPosition = new Vector3(X_POS, 0f, Z_POS);
		m_txtPWD.SetToggleState(0);
        m_txtID.SetToggleState(0);
        m_txtNick.SetToggleState(0);
        m_txtPWDConf.SetToggleState(0);
		
		m_myInfo.InitPwd();
        // Only display prompts: Isvalid reads MyInfo values, not Text, so prompt text never
        // enables OK.
        m_txtID.Text = "mail@email.com";
        m_txtNick.Text = "영문 숫자 4~16자";
        m_txtPWD.Text = "영문 숫자 6~16자";
        m_txtPWDConf.Text = string.Empty;

		Tools.Activate(this.transform, true);
    }

	public void Hide()
	{
		this.transform.localPosition = new Vector3(X_POS, 0f, -10000f);
		Tools.Activate(this.transform, false);
	}

    public void OnInputEmail()
    {
        // A tap on an untoggled field (state 0) only toggles it and returns; the keyboard opens on
        // a later call once the state is nonzero.
        if (m_txtID.StateNum == 0)
        {
            m_txtID.ToggleState();
            return;
        }

        // Raises the popup to y 0.86 while the keyboard is up; Return puts it back at y 0. The
        // other fields reset to state 0 so only one is active.
        this.transform.localPosition = new Vector3(X_POS, 0.86f, Z_POS);
        m_txtNick.SetToggleState(0);
		m_txtPWD.SetToggleState(0);
		m_txtPWDConf.SetToggleState(0);

		// Input goes to the AV_EMAIL slot with a limit of 100, the same upper bound Isvalid
		// checks; Return is the keyboard's callback.
		m_keyBoard.ShowKeyboard(this.transform, m_txtID, MyInfo.ARG_VALUE.AV_EMAIL, 100, MAX_SHOW_LENGTH, (int)Keyboard.TYPE.EMAIL_ADDR, 1, string.Empty, 5.1f, new Keyboard.delReturn(Return));
        // Only active children are searched; the first sprite found drives the validity indicator
        // in Update.
        Component[] checkSprite = m_txtID.transform.GetComponentsInChildren(typeof(PackedSprite), false);
        if (checkSprite.Length > 0)
        {
            m_inputValidCheck = (PackedSprite)checkSprite[0];
        }
    }

    public void OnInputNick()
    {
        if (m_txtNick.StateNum == 0)
        {
            m_txtNick.ToggleState();
            return;
        }

        this.transform.localPosition = new Vector3(X_POS, 0.86f, Z_POS);
        m_txtID.SetToggleState(0);
		m_txtPWD.SetToggleState(0);
		m_txtPWDConf.SetToggleState(0);

		// Nickname limit 16 matches the 4 to 16 range in Isvalid.
		m_keyBoard.ShowKeyboard(this.transform, m_txtNick, MyInfo.ARG_VALUE.AV_ID, 16, MAX_SHOW_LENGTH, (int)Keyboard.TYPE.ALL, 0, string.Empty, 5.1f, new Keyboard.delReturn(Return));

        Component[] checkSprite = m_txtNick.transform.GetComponentsInChildren(typeof(PackedSprite), false);
        if (checkSprite.Length > 0)
        {
            m_inputValidCheck = (PackedSprite)checkSprite[0];
        }
    }

    public void OnInputPWD()
    {
        if (m_txtPWD.StateNum == 0)
        {
            m_txtPWD.ToggleState();
            return;
        }

        this.transform.localPosition = new Vector3(X_POS, 0.86f, Z_POS);
        m_txtID.SetToggleState(0);
        m_txtNick.SetToggleState(0);
		m_txtPWDConf.SetToggleState(0);
		
		// Password uses the lower-case keyboard type and a 16 limit.
		m_keyBoard.ShowKeyboard(this.transform, m_txtPWD, MyInfo.ARG_VALUE.AV_PW, 16, MAX_SHOW_LENGTH, (int)Keyboard.TYPE.ALL_LOWERCASE, 2, string.Empty, 5.1f, new Keyboard.delReturn(Return));

        Component[] checkSprite = m_txtPWD.transform.GetComponentsInChildren(typeof(PackedSprite), false);
        if (checkSprite.Length > 0)
        {
            m_inputValidCheck = (PackedSprite)checkSprite[0];
        }
    }

	public void OnInputPWDConf()
    {
        if (m_txtPWDConf.StateNum == 0)
        {
            m_txtPWDConf.ToggleState();
            return;
        }

        this.transform.localPosition = new Vector3(X_POS, 0.86f, Z_POS);
        m_txtID.SetToggleState(0);
        m_txtNick.SetToggleState(0);
		m_txtPWD.SetToggleState(0);
		
		m_keyBoard.ShowKeyboard(this.transform, m_txtPWDConf, MyInfo.ARG_VALUE.AV_PW_CONF, 16, MAX_SHOW_LENGTH, (int)Keyboard.TYPE.ALL_LOWERCASE, 2, string.Empty, 5.1f, new Keyboard.delReturn(Return));

        Component[] checkSprite = m_txtPWDConf.transform.GetComponentsInChildren(typeof(PackedSprite), false);
        if (checkSprite.Length > 0)
        {
            m_inputValidCheck = (PackedSprite)checkSprite[0];
        }
    }
	
	/// <summary>
	/// Checks MyInfo, not the field texts: email 5 to 100 characters, nickname 4 to 16, password 6
	/// to 16, confirmation at least 6, then password equal to confirmation. Example: "abc123" with
	/// confirmation "abc124" passes every length but fails equality.
	/// </summary>
	public bool Isvalid()
	{
		if (m_myInfo.m_val[(int)MyInfo.ARG_VALUE.AV_EMAIL].Length < 5 || m_myInfo.m_val[(int)MyInfo.ARG_VALUE.AV_EMAIL].Length > 100)
        {
            return false;
        }

        if (m_myInfo.m_val[(int)MyInfo.ARG_VALUE.AV_ID].Length < 4 || m_myInfo.m_val[(int)MyInfo.ARG_VALUE.AV_ID].Length > 16)
        {
            return false;
        }

        if (m_myInfo.m_val[(int)MyInfo.ARG_VALUE.AV_PW].Length < 6  || m_myInfo.m_val[(int)MyInfo.ARG_VALUE.AV_PW].Length > 16)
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

	public void OnJoin()
	{
		// Hiding the keyboard before validation closes it even when the input is rejected.
		m_keyBoard.Show(false);
        if (!Isvalid())
        {
            return;
        }

        // LobbyMgr is looked up on the "Main Camera" object; the wait indicator stays until
        // OnResult calls CloseWait.
        LobbyMgr mgr = GameObject.Find("Main Camera").GetComponent("LobbyMgr") as LobbyMgr;
        mgr.ShowWait();

        m_client = Tools.GetClientMgr();
        m_client.ChangeJoin(OnResult, m_strOldNick);
        // Hidden at once; OnResult hides again after the reply.
        Hide();
	}
	
	public void OnCancel()
	{
        m_txtPWD.SetToggleState(0);
        m_txtID.SetToggleState(0);
        m_txtNick.SetToggleState(0);
		m_keyBoard.Show(false);
		Hide();
        // Reloading saved MyInfo discards everything typed into the form.
        RestoreMyInfo();
	}

    /// <summary>
    /// Callback given to ChangeJoin.
    /// </summary>
    public void OnResult(bool bSuccess, string strPacket)
    {
        LobbyMgr mgr = GameObject.Find("Main Camera").GetComponent("LobbyMgr") as LobbyMgr;
        mgr.CloseWait();

        if (bSuccess)
        {
            strPacket = strPacket.Trim();
            Debug.Log(strPacket);

            // The reply must have at least three fields; the third is the result code.
            string[] arrstr = strPacket.Split(GameDefine.WEB_SPLITTER_0);

            int nRet = Tools.GetIntVal(arrstr[2]);
            switch (nRet)
            {
                // On success the old-password and confirmation slots are cleared before the file
                // is cleared and MyInfo saved.
                case 0:
                    m_myInfo.m_joinType = (int)GameDefine.MEMBER_TYPE.REGULAR_MEMBER;
                    m_myInfo.m_val[(int)MyInfo.ARG_VALUE.AV_PW_OLD] = string.Empty;
					m_myInfo.m_val[(int)MyInfo.ARG_VALUE.AV_PW_CONF] = string.Empty;
                    m_myInfo.ClearFile();
					m_myInfo.Save();
                    mgr.ShowNotice("정회원으로 가입되셨습니다..");
                    break;
                // Any nonzero code reloads saved values to drop the edits; these two codes get
                // their own notices.
                case 2132:
                    RestoreMyInfo();
                    mgr.ShowNotice("이미 사용중인 Email 입니다.");
                    break;
                case 5503:
                    RestoreMyInfo();
                    mgr.ShowNotice("이미 사용중인 닉네임 입니다.");
                    break;
                default:
                    RestoreMyInfo();
                    mgr.ShowNotice("시스템 에러\n");
                    break;
            }
        }
        else
        {
            mgr.ShowNotice("시스템 오류입니다.");
            RestoreMyInfo();
        }
        // Parent refresh and hide run on every path, success or failure.
        m_parent.Set();
        Hide();
    }

    private void RestoreMyInfo()
    {
        m_myInfo.Load();
    }

    /// <summary>
    /// Keyboard callback: lowers the popup back to y 0.
    /// </summary>
    public void Return()
    {
		this.transform.localPosition = new Vector3(X_POS, 0f, Z_POS);
    }
}

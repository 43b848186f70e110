/*
 * Runs the intro as a state machine that Update polls every frame: the current INTRO_STATE either
 * starts an action (patching, a server request, a popup) or polls the shared downloader for a
 * reply. A starting state moves at once to a check state or to IS_NONE, so its action happens only
 * once. A check state returns early until its request finishes, then splits the reply by
 * GameDefine.WEB_SPLITTER_0 and reads the result code from words[2]. Public methods such as
 * EndPatch, DoJoin, DoTransfer, DoFindPwd and SetState resume the flow from outside. A failure
 * shows an error and parks in IS_NONE, and Retry replays the step kept in m_lastState.
 */
using UnityEngine;

public class IntroMgr : MonoBehaviour 
{
    public enum INTRO_STATE
    {
        IS_NONE     = -1,
        IS_UPDATE   =  0,
        IS_CHECK_UPDATE =  1,
        IS_SELECT_STEP  = 2,
        IS_SELECT_JOIN_TYPE = 3,
        IS_JOIN = 4,
        IS_CHECK_JOIN = 5,
        IS_QUICK_JOIN   = 6,
        IS_CHECK_QUICK_JOIN = 7,
        IS_TRANSFER         = 8,
        IS_CHECK_TRANSFER   = 9,
        IS_LOGIN = 10,
        IS_CHECK_LOGIN = 11,
        IS_UPDATE_ITEM  = 12,
        IS_CHECK_UPDATE_ITEM = 13,
        IS_GET_MY_ITEM       = 14,
        IS_CHECK_GET_MY_ITEM = 15,
        IS_FIND_PWD = 16,
        IS_CHECK_FIND_PWD = 17,
        IS_CHECK_UDID = 18,
        IS_CHECK_CHANGE_UDID = 19,
        IS_LOBBY = 20,
    }

    /// <summary>
    /// Current step. Update switches on it every frame, and IS_NONE makes Update do nothing until
    /// some caller sets a new state.
    /// </summary>
    INTRO_STATE      m_state = INTRO_STATE.IS_NONE;
    /// <summary>
    /// The state that was current before the last SetState call. Retry reads it to choose the step
    /// to replay.
    /// </summary>
    INTRO_STATE      m_lastState = INTRO_STATE.IS_NONE;
    MyInfo           m_myInfo;
	ClientMgr        m_client;
    iPhoneKeyboard   m_keyBoard;

	Patcher	         m_objPatcher = null;

	public GameObject    m_goBGUpdate;
    public GameObject    m_goBGMember;
    public GameObject    m_goAlert;

    public PopupSelectStep      m_popupSelectStep;
    public PopupSelectTransfer  m_popupSelectTransfer;
    public PopupJoin     	m_popupJoin;
    public PopupLogin    	m_popupLogin;
    public PopupTransfer   	m_popupTransfer;
    public PopupDeviceMemberList m_popupDMList;
    public PopupFindPwd     m_popupFindPwd;
    public PopupFindPwdResult m_popupFindPwdResult;
    
    bool            m_bNeedTransfer = false;

    /// <summary>
    /// Set by PopupDeviceMemberList.OnTransfer to the chosen member's ID. ProcessTransfer passes it
    /// to the transfer popup.
    /// </summary>
    public string           m_strTransferNick;

    public PopupUpdate   	m_popupUpdate;

	public GameObject	m_goLoading;
    public GameObject   m_gaugeBG;
	public GameObject	m_gauge;
	public SpriteText 	m_txtRate;
	SimpleSprite        m_spriteGauge;

	Vector2		      m_originSize;		// 원본 사이즈.
	Vector2		      m_originDimension;			// 원본 sprite 사용 그림영역
	Vector2		      m_originLowerLeftPixel;			// 원본 sprite 사용하는 픽셀 위치
    /// <summary>
    /// The ClientMgr's downloader, shared by every request sent from here. Each Check method polls
    /// its m_www for error and isDone, so only the most recent request is seen.
    /// </summary>
    DownLoader        m_downLoader = null;

    Config            m_config = null;

    //////////////////////////////////////////////////////////////////////////

    public void ShowError(int errMsg)
    {
		// Every failure path ends here, so the loading overlay is turned off even where the caller
		// already hid it.
		ShowLoading(false);
        PopupError popup = Tools.GetPopupError();
        popup.ShowErrorMsg(errMsg, 1);
    }

    public void SetState(INTRO_STATE state)
    {
        Debug.Log( state );

        // This is what makes Retry work after an error. A failing check state calls
        // SetState(IS_NONE), which leaves that check state in m_lastState.
        m_lastState = m_state;
        m_state = state;
    }

    /// <summary>
    /// Swaps the update background for the member background. It then logs in at once with the
    /// stored account data, or opens the join type choice.
    /// </summary>
    public void EndPatch()
    {
        Tools.Activate(m_goBGUpdate.transform, false);
        Tools.Activate(m_goBGMember.transform, true);

        SetState(INTRO_STATE.IS_NONE);
        // CanAutoLogin decides from the stored MyInfo data. DoLogin then picks the normal or the
        // quick login by m_joinType.
        if( m_myInfo.CanAutoLogin() )
        {
            DoLogin();
        }
        else
        {
            SetState(INTRO_STATE.IS_SELECT_JOIN_TYPE);
        }
    }

    void Awake()
    {
        // Keeps the player updating while the window is unfocused, so patching and polling go on.
        Application.runInBackground = true;

        GameDefine.g_musicItemList.Init();
        GameDefine.g_myItemList.Init();

        m_config = Config.instance;
        m_config.m_bFirst = true;

        m_myInfo = MyInfo.instance;
        // The music list is created only when it does not exist yet; otherwise the existing list
        // is reset.
        if(GameDefine.g_musicList == null)
            GameDefine.g_musicList = new MusicDataList();
        else
            GameDefine.g_musicList.Init();
        
        /////////////////////////////////////////////////////////
        Tools.ClearMemory();

        Tools.InitTools();
        
        // Reuses the ClientMgr object if one survived from an earlier scene. Otherwise it creates
        // one from the prefab, names it so this Find locates it next time, and keeps it across
        // scene loads. Without the Find, entering the intro again would add a second copy.
        GameDefine.g_goClientMgr = GameObject.Find( "goClientMgr" );
        if( GameDefine.g_goClientMgr == null )
        {
            GameDefine.g_goClientMgr = (GameObject)Instantiate( Resources.Load("Common/PrefClientMgr", typeof(GameObject) ) );
            GameDefine.g_goClientMgr.name = "goClientMgr";
            DontDestroyOnLoad( GameDefine.g_goClientMgr );
        }

        m_client = (ClientMgr)GameDefine.g_goClientMgr.GetComponent( "ClientMgr" );

        // The same find-or-create pattern, applied to the patcher object.
        GameDefine.g_goPatcher = GameObject.Find( "goPatcher" );
        if( GameDefine.g_goPatcher == null )
        {
            GameDefine.g_goPatcher = (GameObject)Instantiate( Resources.Load("Common/PrefPatcher", typeof(GameObject) ) );
            GameDefine.g_goPatcher.name = "goPatcher";
            DontDestroyOnLoad( GameDefine.g_goPatcher );
        }
        m_objPatcher = (Patcher)GameDefine.g_goPatcher.GetComponent( "Patcher" );
        // This must follow the m_client lookup, because the downloader is taken from the client.
        m_downLoader = m_client.m_downLoader;

        // Init has to run before any DrawGauge call, because DrawGauge scales from the sizes it
        // records.
        Init ();
        Tools.Activate(m_goBGUpdate.transform, true);
        Tools.Activate(m_goBGMember.transform, false);

        Tools.Activate(m_gaugeBG.transform, false);
    }

    /// <summary>
    /// Records the gauge sprite's full width, height, pixel area and lower-left pixel. DrawGauge
    /// rebuilds the sprite from these every frame, so they must be taken before the first resize.
    /// </summary>
    void Init()
    {
        m_spriteGauge = (SimpleSprite)m_gauge.GetComponent( "SimpleSprite" );
        m_spriteGauge = (SimpleSprite)m_gauge.GetComponent( "SimpleSprite" );
        m_originSize = new Vector2(m_spriteGauge.width, m_spriteGauge.height);
        m_originDimension = m_spriteGauge.pixelDimensions;
        m_originLowerLeftPixel = m_spriteGauge.lowerLeftPixel;
    }

	void Start()
	{
	}

    /// <summary>
    /// Setting IS_UPDATE makes the next Update call StartPatch.
    /// </summary>
    public void StartIntro()
    {
        Tools.Activate(m_goBGUpdate.transform, true);
        Tools.Activate(m_goAlert.transform, false);

        SetState(INTRO_STATE.IS_UPDATE);
    }

	// Update is called once per frame
	void Update () 
	{
        // ESC
        if( Application.platform == RuntimePlatform.Android && Input.GetKeyDown( KeyCode.Escape ) )
        {
            // On Android a back-key press only skips this frame's processing; the state is handled
            // again on the next frame.
            return;
        }

        if( m_state == INTRO_STATE.IS_NONE ) return;

        // States not listed here (IS_CHECK_CHANGE_UDID, IS_UPDATE_ITEM, IS_GET_MY_ITEM,
        // IS_CHECK_GET_MY_ITEM, IS_LOBBY) stay as they are and do nothing.
        switch( m_state )
        {
        // This state only redraws the gauge. Nothing in Update leaves it; EndPatch does that by
        // changing the state.
        case INTRO_STATE.IS_CHECK_UPDATE:
            DrawGauge();
            break;              

        case INTRO_STATE.IS_UPDATE:
			StartPatch ();
			break;

        case INTRO_STATE.IS_SELECT_STEP:
            ShowTransferSelect();
            break;                              

        case INTRO_STATE.IS_SELECT_JOIN_TYPE:
            ShowSelectJoinTypePopup();
            break;                              

        case INTRO_STATE.IS_QUICK_JOIN:
            QuickJoin();
            break;

        case INTRO_STATE.IS_CHECK_QUICK_JOIN:
            CheckQuickJoin();
            break;                              

        case INTRO_STATE.IS_CHECK_LOGIN:
            CheckLoginProcess();
            break;

        case INTRO_STATE.IS_JOIN:
            JoinProcess();
            break;

        case INTRO_STATE.IS_CHECK_JOIN:
            CheckJoinProcess();
            break;

        case INTRO_STATE.IS_LOGIN:
            ProcessLogin();
            break;   

        case INTRO_STATE.IS_TRANSFER:
            ProcessTransfer();
            break;

        case INTRO_STATE.IS_CHECK_UDID:
            ProcessCheckUDID();
            break;

        case INTRO_STATE.IS_CHECK_UPDATE_ITEM:
            CheckItemInfo();
            break;

        case INTRO_STATE.IS_CHECK_TRANSFER:
            CheckTransfer();
            break;

        case INTRO_STATE.IS_FIND_PWD:
            FindPwdProcess();
            break;

        case INTRO_STATE.IS_CHECK_FIND_PWD:
            CheckFindPwd();
            break;
        }
	}

    /// <summary>
    /// Polls the transfer request. Code 0 in words[2] switches the stored account to join type 0,
    /// saves it and logs in normally. Any other code, or a request error, shows message 7 and
    /// stops.
    /// </summary>
    void CheckTransfer()
    {
        // The error is checked before isDone, so a failed request is reported rather than parsed
        // as a reply.
        if( m_downLoader.m_www.error != null )
        {
            Debug.Log("Error");
            ShowLoading(false);
            ShowError(7);
            SetState(INTRO_STATE.IS_NONE);
            return;
        }

        if( !m_downLoader.m_www.isDone ) return;
        ShowLoading(false);
        string strPacket = m_downLoader.m_www.text;
        string[] words = strPacket.Split( GameDefine.WEB_SPLITTER_0, System.StringSplitOptions.None );

        int ret = Tools.GetIntVal(words[2]);
        switch(ret)
        {
        case 0:
            m_myInfo.m_joinType = 0;
            m_myInfo.Save();
            DoLogin();
            break;

        default:
            ShowError(7);
            SetState(INTRO_STATE.IS_NONE);
            break;
        }
    }

    /// <summary>
    /// Sends the transfer request, which CheckTransfer then polls. Retry also calls this to send
    /// the request again after a failure.
    /// </summary>
    public void DoTransfer()
    {
        m_client.DoTransfer();
        SetState(INTRO_STATE.IS_CHECK_TRANSFER);
    }

    void ProcessCheckUDID()
    {
        // Setting IS_NONE first keeps Update from reopening the device member list every frame.
        // The popup later moves the flow on through SetState.
        SetState(INTRO_STATE.IS_NONE);
        m_popupDMList.ShowPopup(this);
    }

    public void ProcessTransfer()
    {
        // Shows the transfer popup once, for the ID stored in m_strTransferNick.
        SetState(INTRO_STATE.IS_NONE);
        m_popupTransfer.Show(m_strTransferNick);
    }

    void ProcessLogin()
    {
        SetState(INTRO_STATE.IS_NONE);
        m_popupLogin.Show();
    }

    /// <summary>
    /// Sends the quick join request once, then moves straight to its check state so the request is
    /// not sent again on the next frame.
    /// </summary>
    void QuickJoin()
    {
        ShowLoading();

        m_client.DoQuickJoin();

        SetState(INTRO_STATE.IS_CHECK_QUICK_JOIN);
    }

    void CheckQuickJoin()
    {
        if( m_downLoader.m_www.error != null )
        {
            ShowLoading(false);
            ShowError(3);
            SetState(INTRO_STATE.IS_NONE);
            return;
        }

        if( !m_downLoader.m_www.isDone ) 
            return;

        ShowLoading(false);
        string strPacket = m_downLoader.m_www.text;
        if (Tools.CheckValidPacket(strPacket) == false)
        {
            ShowError(3);
            SetState(INTRO_STATE.IS_NONE);
            return;
        }

        string[] words =  strPacket.Split( GameDefine.WEB_SPLITTER_0, System.StringSplitOptions.None );
        // Any reply with fewer than five fields counts as a failure and shows message 3.
        if (words.Length < 5)
        {
            ShowError(3);
            SetState(INTRO_STATE.IS_NONE);
            return;
        }

        // words[3] is stored in m_val[1]. Join type 1 makes DoLogin send the quick login request.
        m_myInfo.m_val[1] = words[3];
        m_myInfo.m_joinType = 1;

        DoLogin();
    }

    /// <summary>
    /// The names cross over: IS_SELECT_STEP opens m_popupSelectStep, while IS_SELECT_JOIN_TYPE
    /// opens m_popupSelectTransfer.
    /// </summary>
    void ShowTransferSelect()
    {
        m_popupSelectStep.Show();
        SetState(INTRO_STATE.IS_NONE);
    }

    void ShowSelectJoinTypePopup()
    {
        m_popupSelectTransfer.Show();
        SetState(INTRO_STATE.IS_NONE);
    }

    /// <summary>
    /// Example: with an original width of 200 and a rate of 0.25, the sprite becomes 50 wide and
    /// uses only the left quarter of its pixel area. The bar is cropped rather than squashed, and
    /// the label reads 25.0%.
    /// </summary>
    void DrawGauge()
    {
        float	rate =m_objPatcher.m_updateRate;

        // 줄이는 사이즈.
        float x = m_originSize.x * rate;


        // 줄일때 잘리는 리소스 위치. 원본으로 부터 리사이즈된 양을 곱해줘서 계산.
        Vector2	pixelDimensions = new Vector2(m_originDimension.x * rate, m_originDimension.y);


        // 최종 리사이즈
        m_spriteGauge.Setup(	x, 
                                m_originSize.y, 
                                m_originLowerLeftPixel, 
                                pixelDimensions);

        rate *= 100.0f;
        // The "0.0" format keeps one decimal, so a rate of 0.3333 shows as 33.3%.
        m_txtRate.Text = rate.ToString("0.0") + "%";
    }

    /// <summary>
    /// Stops the state machine before clearing memory and loading the ImageLoader scene, so Update
    /// runs no further checks here.
    /// </summary>
    void NextScene()
    {
        SetState(INTRO_STATE.IS_NONE);
        Tools.ClearMemory();
        Application.LoadLevel( "ImageLoader" );
    }

    /////////////////////////////////////////////////////////////////////
    void StartPatch()
    {
        // From this point DrawGauge reads the patcher's m_updateRate every frame.
        m_objPatcher.StartPatch();
		SetState(INTRO_STATE.IS_CHECK_UPDATE);
	}

    void FindPwdProcess()
    {
        SetState(INTRO_STATE.IS_NONE);
        m_popupFindPwd.Show();
    }

    /// <summary>
    /// Polls the my-item list request. A valid reply fills GameDefine.g_myItemList and moves to the
    /// next scene. An error or an invalid reply clears the stored password, shows message 3 and
    /// stops.
    /// </summary>
    void CheckMyItemInfo()
    {
        if( m_downLoader.m_www.error != null )
        {
            ShowError(3);
            // Setting IS_LOGIN and then IS_NONE leaves m_lastState at IS_LOGIN with the machine
            // stopped. The login popup is not opened by this.
            SetState(INTRO_STATE.IS_LOGIN);
            SetState(INTRO_STATE.IS_NONE);
			m_myInfo.InitPwd();
            return;
        }

        if( !m_downLoader.m_www.isDone ) return;

        ShowLoading(false);
        string strPacket = m_downLoader.m_www.text;
		if (Tools.CheckValidPacket(strPacket) == false)
		{
			//************************************************************
			// 여기에 들어오면 인증 문제일 수 있다. 
			// 자동 로그인 쿠키만 지우고 수동 로그인으로 보낸다.
			m_myInfo.InitPwd();
			ShowError(3);
			SetState(INTRO_STATE.IS_LOGIN);
			SetState(INTRO_STATE.IS_NONE);
			return;
			//************************************************************
		}

        GameDefine.g_myItemList.SetMyItemList(strPacket);

        NextScene();
    }

    /// <summary>
    /// Polls the music item list request that follows a login. A valid reply fills g_musicItemList,
    /// sends the my-item list request and changes scene at once; that second reply is not polled
    /// here.
    /// </summary>
    void CheckItemInfo()
    {
        if( m_downLoader.m_www.error != null )
        {
            ShowError(3);
            // The same IS_LOGIN then IS_NONE pair as in CheckMyItemInfo, which leaves m_lastState
            // at IS_LOGIN.
            SetState(INTRO_STATE.IS_LOGIN);
            SetState(INTRO_STATE.IS_NONE);
			m_myInfo.InitPwd();
            return;
        }

        if( !m_downLoader.m_www.isDone ) return;

        ShowLoading(false);
        string strPacket = m_downLoader.m_www.text;
		if (Tools.CheckValidPacket(strPacket) == false)
		{
			//************************************************************
			// 여기에 들어오면 인증 문제일 수 있다. 
			// 자동 로그인 쿠키만 지우고 수동 로그인으로 보낸다.
			m_myInfo.InitPwd();
			ShowError(3);
			SetState(INTRO_STATE.IS_LOGIN);
			SetState(INTRO_STATE.IS_NONE);
			return;
			//************************************************************
		}

		GameDefine.g_musicItemList.SetList( strPacket );

        m_client.DoUpdateMyItemList(true);
        NextScene();
    }

	/// <summary>
	/// A valid reply adds words[3] and words[4] into m_cash and stores words[5] in m_gem. It then
	/// requests the music item list, which is polled in IS_CHECK_UPDATE_ITEM.
	/// </summary>
	void CheckMyInfo()
	{
		if( m_downLoader.m_www.error != null )
		{
			ShowError( 3 );
            SetState(INTRO_STATE.IS_LOGIN);
            SetState(INTRO_STATE.IS_NONE);
			m_myInfo.InitPwd();
			return;
		}

		if( !m_downLoader.m_www.isDone ) return;

        ShowLoading(false);
		string strPacket = m_downLoader.m_www.text;
		if (Tools.CheckValidPacket(strPacket) == false)
		{
			//************************************************************
			// 여기에 들어오면 인증 문제일 수 있다. 
			// 자동 로그인 쿠키만 지우고 수동 로그인으로 보낸다.
			m_myInfo.InitPwd();
			ShowError(3);
			SetState(INTRO_STATE.IS_LOGIN);
			SetState(INTRO_STATE.IS_NONE);
			return;
			//************************************************************
		}

		string[] words =  strPacket.Split( GameDefine.WEB_SPLITTER_0, System.StringSplitOptions.None );

		int result = Tools.GetIntVal( words[2] );			// 로그인 성공 여부.
		int iCash1	= Tools.GetIntVal( words[3] );				// 보유캐쉬.
		int iCash2	= Tools.GetIntVal( words[4] );			// 보유캐쉬.
		int iGem = Tools.GetIntVal( words[5] );			    // 보유 파주알갯수.

        m_myInfo.m_cash = iCash1 + iCash2;
        m_myInfo.m_gem = iGem;

        m_client.DoUpdateMusicItemList();
		SetState(INTRO_STATE.IS_CHECK_UPDATE_ITEM);
	}

    /// <summary>
    /// Sends the login request for the way the account joined (0 for normal, 1 for quick).
    /// CheckLoginProcess then polls it while the loading overlay is shown.
    /// </summary>
    public void DoLogin()
    {
        switch( m_myInfo.m_joinType )
        {
        case 0:
            m_client.DoLogIn();
            break;

        case 1:
            m_client.DoLogInQuick();
            break;
        }

        SetState(INTRO_STATE.IS_CHECK_LOGIN);
        ShowLoading();
    }

    /// <summary>
    /// Result codes: 0 is success, -1 is a rejection with a server code in words[8], and -2 shows
    /// message 3.
    /// </summary>
    void CheckLoginProcess()
    {
        if( m_downLoader.m_www.error != null )
        {
            ShowError( 3 );
            SetState(INTRO_STATE.IS_NONE);
			m_myInfo.InitPwd();
            return;
        }

        if( !m_downLoader.m_www.isDone )
            return;

        ShowLoading(false);
        string strPacket = m_downLoader.m_www.text;
        if (Tools.CheckValidPacket(strPacket) == false)
        {
            //************************************************************
            // 여기에 들어오면 인증 문제일 수 있다. 
            m_myInfo.InitPwd();
            ShowError(3);
            SetState(INTRO_STATE.IS_NONE);
            return;
            //************************************************************
        }

        string[] words = strPacket.Split(GameDefine.WEB_SPLITTER_0, System.StringSplitOptions.None);

        int ret = Tools.GetIntVal(words[2]);
        switch (ret)
        {
            case 0:
                {
                    // On success the client is marked connected and words[3] replaces m_val[1].
                    // The stored file is cleared before being saved again.
                    m_client.m_bConnect = true;
                    m_myInfo.m_val[1] = words[3];
                    m_myInfo.ClearFile();
                    m_myInfo.Save();

                    int iCash1 = Tools.GetIntVal(words[4]);             // 보유캐쉬.
                    int iCash2 = Tools.GetIntVal(words[5]);             // 보유캐쉬.
                    int iGem = Tools.GetIntVal(words[6]);             // 보유 파주알갯수.

                    // The two cash fields are added together; for example 1000 and 250 give an
                    // m_cash of 1250.
                    m_myInfo.m_cash = iCash1 + iCash2;
                    m_myInfo.m_gem = iGem;

                    m_client.DoUpdateMusicItemList();
                    SetState(INTRO_STATE.IS_CHECK_UPDATE_ITEM);
                    break;
                }
            case -1:
                {
                    // Server code 5895 clears the stored password with no error popup. Any other
                    // code clears it and shows message 2.
                    int serverCode = Tools.GetIntVal(words[8]);
                    if (serverCode == 5895)
                    {
                        m_myInfo.InitPwd();
                        SetState(INTRO_STATE.IS_NONE);
                    }
                    else
                    {
                        m_myInfo.InitPwd();
                        ShowError(2);
                        SetState(INTRO_STATE.IS_NONE);
                    }
                    break;
                }

            case -2:
                ShowError(3);
                SetState(INTRO_STATE.IS_NONE);
                break;
        }
    }

    void JoinProcess()
    {
        SetState(INTRO_STATE.IS_NONE);
        m_popupJoin.Show();
    }
    
    public void DoJoin()
    {
        m_client.DoJoin();
        SetState(INTRO_STATE.IS_CHECK_JOIN);
        ShowLoading();
    }

    void CheckJoinProcess()
    {
        if( m_downLoader.m_www.error != null )
        {
            ShowError( 3 );
            SetState(INTRO_STATE.IS_NONE);
            return;
        }

        if( !m_downLoader.m_www.isDone )
            return;

        ShowLoading(false);
        string strPacket = m_downLoader.m_www.text;

        if (Tools.CheckValidPacket(strPacket) == false)
        {
            ShowError(3);
            SetState(INTRO_STATE.IS_NONE);
            return;
        }

        string[] words = strPacket.Split(GameDefine.WEB_SPLITTER_0, System.StringSplitOptions.None);

        int ret = Tools.GetIntVal(words[2]);

        int errCode = 0;
        switch (ret)
        {
            case 0:
                {
                    m_myInfo.Save();
                    // A successful join saves MyInfo and goes to IS_LOGIN, which opens the login
                    // popup on the next frame.
                    SetState(INTRO_STATE.IS_LOGIN);
                    break;
                }
            case -1:

                // Server codes 5500, 5502, 5504 and 5506 share message 0, and 5503 shows message
                // 1. Any other code shows nothing before the flow stops.
                errCode = Tools.GetIntVal(words[3]);
                switch (errCode)
                {
                    case 5500:
                    case 5502:
                    case 5504:
                    case 5506:
                        ShowError( 0 );
                        break;

                    case 5503:
                        ShowError(1);
                        break;
                }

                SetState(INTRO_STATE.IS_NONE);
                break;

            case -2:
                ShowError(3);
                SetState(INTRO_STATE.IS_NONE);
                break;
        }
    }

    /// <summary>
    /// Sends the password request, which CheckFindPwd then polls while the loading overlay is
    /// shown.
    /// </summary>
    public void DoFindPwd()
    {
        m_client.DoFindPwd();
        SetState(INTRO_STATE.IS_CHECK_FIND_PWD);
        ShowLoading();
    }

    void CheckFindPwd()
    {
        if (m_downLoader.m_www.error != null)
        {
            ShowError( 3 );
            SetState(INTRO_STATE.IS_NONE);
            return;
        }

        if (!m_downLoader.m_www.isDone)
            return;

        ShowLoading(false);
        // This reply is trimmed before the validity check, which the other replies are not.
        string strPacket = m_downLoader.m_www.text.Trim();

        if (Tools.CheckValidPacket(strPacket) == false)
        {
            ShowError(3);
            SetState(INTRO_STATE.IS_NONE);
            return;
        }

        // Polling stops before parsing, so every outcome below leaves the machine at IS_NONE with
        // m_lastState set to IS_CHECK_FIND_PWD for Retry.
        SetState(INTRO_STATE.IS_NONE);

        string[] words = strPacket.Split( GameDefine.WEB_SPLITTER_0, System.StringSplitOptions.None );
        int ret = Tools.GetIntVal( words[2] );
        switch (ret)
        {
            case 0:
                m_popupFindPwdResult.Show();
                break;

            case -1:
                int serverCode = Tools.GetIntVal(words[3]);
                // Server code 3100 shows message 5 and any other code shows message 3. Result
                // codes other than 0 and -1 show nothing.
                if (serverCode == 3100)
                {
                    ShowError(5);
                }
                else
                {
                    ShowError(3);
                }
                break;
        }
    }

	/// <summary>
	/// Called with no argument to show the overlay, and with false to hide it.
	/// </summary>
	public void ShowLoading(bool bShow = true)
	{
		Tools.Activate(m_goLoading.transform, bShow);
	}

    void Join()
    {
        SetState(INTRO_STATE.IS_NONE);
    }

    public void ShowAlertVersion(string strURL)
    {
    }

    /// <summary>
    /// Retry replays the step recorded in m_lastState; request states go back to the step that
    /// shows the popup, transfer sends its request again, and unlisted states do nothing.
    /// </summary>
    public void Retry()
    {
        // Example: a failed login check goes from IS_CHECK_LOGIN to IS_NONE, which leaves
        // m_lastState at IS_CHECK_LOGIN. Retry then sets IS_LOGIN, and the next Update reopens the
        // login popup.
        switch( m_lastState )
        {
        case INTRO_STATE.IS_UPDATE:
            SetState(INTRO_STATE.IS_UPDATE);
            break;

        case INTRO_STATE.IS_LOGIN:
            break;

        case INTRO_STATE.IS_CHECK_LOGIN:
            SetState(INTRO_STATE.IS_LOGIN);
            break;

        case INTRO_STATE.IS_JOIN:
            break;

        case INTRO_STATE.IS_CHECK_JOIN:
            SetState(INTRO_STATE.IS_JOIN);
            break;

        case INTRO_STATE.IS_CHECK_QUICK_JOIN:
            SetState(INTRO_STATE.IS_SELECT_JOIN_TYPE);
            break;

        case INTRO_STATE.IS_CHECK_FIND_PWD:
            SetState(INTRO_STATE.IS_FIND_PWD);
            break;

        case INTRO_STATE.IS_LOBBY:
            break;

        case INTRO_STATE.IS_CHECK_TRANSFER:
            DoTransfer();
            break;
        }
    }

    public void OnUpdate()
    {
    }
}

/*
 * Runs the intro scene as a state machine that is polled every frame. Update dispatches on
 * m_state. Action states send one request through ClientMgr and switch to their WAIT state, and
 * WAIT states poll the shared DownLoader.m_www until it finishes. Responses are split on
 * GameDefine.WEB_SPLITTER_0, and field 2 selects the next state or an error popup. The flow goes
 * from StartIntro through patching, device check, login or account popups, and the music-item and
 * my-item lists, ending with the ImageLoader scene; SetState remembers the previous state so Retry
 * can redo a failed step.
 */
using UnityEngine;

public class HSPIntroMgr : MonoBehaviour
{
    private DownLoader m_downLoader = null;

    public const int INTRO_STATE_NONE = -1;

    public const int INTRO_STATE_HSP_LOGIN = 0;
    public const int INTRO_STATE_WAIT_HSP_LOGIN = 1;

    public const int INTRO_STATE_HSP_GET_MEMNO = 10;
    public const int INTRO_STATE_WAIT_HSP_GET_MOMNO = 11;

    public const int INTRO_STATE_CHECK_DEVICE = 20;
    public const int INTRO_STATE_WAIT_CHECK_DEVICE = 21;

    public const int INTRO_STATE_MEMBER_LOGIN = 30;
    public const int INTRO_STATE_WAIT_MEMBER_LOGIN = 31;

    public const int INTRO_STATE_SELECT_ACCOUNT = 40;
    public const int INTRO_STATE_WAIT_SELECT_ACCOUNT = 41;

    public const int INTRO_STATE_INPUT_TRANSFER_ACCOUNT = 42;
    public const int INTRO_STATE_WAIT_INPUT_TRANSFER_ACCOUNT = 43;

    public const int INTRO_STATE_CREATE_NICK = 50;
    public const int INTRO_STATE_WAIT_CREATE_NICK = 51;

    public const int INTRO_STATE_FIND_PWD = 60;
    public const int INTRO_STATE_WAIT_FIND_PWD = 61;

    public const int IS_CHECK_UPDATE = 100;

    public const int INTRO_STATE_WAIT_UPDATE_MUSIC_ITEM = 200;
    public const int INTRO_STATE_WAIT_UPDATE_MY_ITEM = 210;

    /// <summary>
    /// NONE makes Update do nothing; popups and outside callers move the flow on through SetState.
    /// </summary>
    private int m_state = INTRO_STATE_NONE;
    private int m_lastState = INTRO_STATE_NONE;

    private ClientMgr m_client;
    private Config m_config;
    private MyInfo m_myInfo;

    public Patcher m_objPatcher;

    public GameObject m_gaugeBG;
    public GameObject m_gauge;
    public SpriteText m_txtRate;
    private SimpleSprite m_spriteGauge;

    public PopupSelectAccount m_popupSelectAccount;
    public PopupCreateCharacter m_popupCreate;
    public PopupOldAccount m_popupOldAccount;
    public GameObject m_goLoading;
    private GameObject m_goPopupQuit;
    
    public GameObject m_goBGMember;       
    public PopupHSPResult m_popupHSPResult;
    public GameObject m_goAlert;
    public PackedSprite m_popupAlert;

    public GameObject m_goBGUpdate;
    public PackedSprite m_txtWait;

    private PopupQuit m_popupQuit;
    public UIButton m_btnStart;

    public bool m_bInit = false;

    public PopupFindPwdResult m_popupFindPwdResult;

    public PopupUpdate m_popupUpdate;

    public void SetState(int state)
    {
        // Leaving NONE does not overwrite m_lastState. For example, WAIT_MEMBER_LOGIN to NONE
        // stores WAIT_MEMBER_LOGIN, and NONE to WAIT_UPDATE_MUSIC_ITEM leaves it unchanged.
        if (m_state != INTRO_STATE_NONE)
        {
            m_lastState = m_state;
        }

        m_state = state;
    }
    
    public void OnApplicationPause(bool bPause)
    {
        if (bPause)
        {

        }
        else
        {
            // Coming back from the background reloads the HSPIntro scene, which restarts the intro
            // flow from its timer.
            Application.LoadLevel("HSPIntro");
        }
    }

    void Awake()
    {
    }

    void Start()
    {
    }

    /// <summary>
    /// Called from HSP.Init. Until it sets m_bInit, Update handles only the Android back key.
    /// </summary>
    public void Init()
    {
        m_config = Config.instance;
        m_config.m_bFirst = true;

        m_myInfo = MyInfo.instance;

        // An existing music list is re-initialized in place rather than replaced.
        if (GameDefine.g_musicList == null)
        {
            GameDefine.g_musicList = new MusicDataList();
        }
        else
        {
            GameDefine.g_musicList.Init();
        }

        Tools.ClearMemory();

        Tools.InitTools();

        //ClientMgr
        GameDefine.g_goClientMgr = GameObject.Find("goClientMgr");
        // Find-or-create by name: the instance is named goClientMgr and kept across loads, so a
        // later Init finds it instead of making another; the patcher below follows the same rule.
        if (GameDefine.g_goClientMgr == null)
        {
            GameDefine.g_goClientMgr = (GameObject)Instantiate(Resources.Load("Common/PrefClientMgr", typeof(GameObject)));
            GameDefine.g_goClientMgr.name = "goClientMgr";
            DontDestroyOnLoad(GameDefine.g_goClientMgr);
        }
        m_client = (ClientMgr)GameDefine.g_goClientMgr.GetComponent("ClientMgr");

        //패쳐
        GameDefine.g_goPatcher = GameObject.Find("goPatcher");
        if (GameDefine.g_goPatcher == null)
        {
            GameDefine.g_goPatcher = (GameObject)Instantiate(Resources.Load("Common/PrefPatcher", typeof(GameObject)));
            GameDefine.g_goPatcher.name = "goPatcher";
            DontDestroyOnLoad(GameDefine.g_goPatcher);
        }
        m_objPatcher = (Patcher)GameDefine.g_goPatcher.GetComponent("Patcher");

        // m_client is taken again from Tools.GetClientMgr; its m_downLoader is the one every
        // WaitFor method polls.
        m_client = Tools.GetClientMgr();
        m_downLoader = m_client.m_downLoader;

        m_spriteGauge = (SimpleSprite)m_gauge.GetComponent("SimpleSprite");

        m_popupAlert.PlayAnim();
        m_txtWait.Hide(true);

        m_btnStart.scriptWithMethodToInvoke = this;

        m_bInit = true;
    }

    void DrawGauge()
    {
        // m_updateRate is used as a fraction: 0.456 truncates the gauge sprite to that share and
        // shows 45.6%.
        float value = m_objPatcher.m_updateRate;

        m_spriteGauge.TruncateRight(value);

        value *= 100f;
        m_txtRate.Text = value.ToString("0.0") + "%";
    }

    void OnQuitGame()
    {
        // The quit popup prefab is instantiated on first use and reused afterwards.
        if (m_popupQuit == null)
        {
            if (m_goPopupQuit == null)
            {
                m_goPopupQuit = (GameObject)GameObject.Instantiate(Resources.Load("Common/PrefPopupQuit", typeof(GameObject)));
            }

            m_popupQuit = (PopupQuit)m_goPopupQuit.GetComponent("PopupQuit");
        }

        m_popupQuit.ShowPopup();
    }

    void Update()
    {         
        // Checked before m_bInit so the back key works during initialization; the frame's state
        // handling is skipped.
        if (Input.GetKeyDown(KeyCode.Escape) && Application.platform == RuntimePlatform.Android)
        {
            OnQuitGame();
            return;
        }

        if (!m_bInit)
            return;

        switch (m_state)
        {
            // Nothing here leaves this state; EndPatch moves the flow on to the device check.
            case IS_CHECK_UPDATE:  
                DrawGauge();
                break; 

            case INTRO_STATE_CHECK_DEVICE:              
                CheckDevice();
                break;

            case INTRO_STATE_WAIT_CHECK_DEVICE:                
                WaitForCheckDevice();
                break;

            case INTRO_STATE_SELECT_ACCOUNT:
                ShowSelectAccount();
                break;

            case INTRO_STATE_INPUT_TRANSFER_ACCOUNT:                
                ShowOldAccount();
                break;

            // These wait states are left through callbacks or popup buttons, not by polling.
            case INTRO_STATE_WAIT_HSP_LOGIN:
                break;

            case INTRO_STATE_WAIT_HSP_GET_MOMNO:
                break;

            case INTRO_STATE_MEMBER_LOGIN:                
                DoLogin();           
                break;
            
            case INTRO_STATE_WAIT_MEMBER_LOGIN:
                WaitForMemberLogin();
                break;

            case INTRO_STATE_WAIT_SELECT_ACCOUNT:
                break;

            case INTRO_STATE_WAIT_INPUT_TRANSFER_ACCOUNT:
                WaitForTransferAccount();
                break;           


            case INTRO_STATE_CREATE_NICK:
                ShowCreateNick();
                break;
            case INTRO_STATE_WAIT_CREATE_NICK:
                WaitForCreateNick();
                break;

            case INTRO_STATE_WAIT_UPDATE_MUSIC_ITEM:
                WaitMusicItemInfo();
                break;

            case INTRO_STATE_WAIT_UPDATE_MY_ITEM:
                WaitMyItemInfo();
                break;            

            case INTRO_STATE_WAIT_FIND_PWD:                
                WaitFindPwd();  
                break;
        }
    }

    public void StartIntro()
    {
        HSP hsp = Tools.GetHSP();
        // A maintenance launch state recorded by HSP.CheckClient opens the maintenance page and
        // quits instead of patching.
        if (hsp.m_bMaintenance)
        {
            hsp.ShowMaintAndQuit();
            return;
        }
        
        Tools.Activate(m_goAlert.transform, false); 

        StartPatch();
    }

    void StartPatch()
    {
        Tools.Activate(m_goBGUpdate.transform, true);

        //패치
        SetState(IS_CHECK_UPDATE);

        m_txtWait.Hide(false);
        m_txtWait.PlayAnim();

        // Update draws the patch gauge every frame in IS_CHECK_UPDATE; StartHSP begins the plugin
        // login, whose OnLogin callback leads to Patcher.StartPatch.
        HSP hsp = Tools.GetHSP();
        hsp.StartHSP();
    }

    public void EndPatch()
    {
        Tools.Activate(m_goBGMember.transform, true);
        Tools.Activate(m_goBGUpdate.transform, false);

        SetState(INTRO_STATE_CHECK_DEVICE);

        HSP hsp = Tools.GetHSP();        
    }

    void CheckDevice()
    {
        // The state changes before the request is sent, so the request goes out once and the
        // following frames poll in WAIT_CHECK_DEVICE.
        SetState(INTRO_STATE_WAIT_CHECK_DEVICE);
        m_client.DoCheckDevice();
    }

    void ShowSelectAccount()
    {
        // Popup states show their dialog once and then wait in NONE; the dialog's buttons pick the
        // next state.
        SetState(INTRO_STATE_NONE);
        m_popupSelectAccount.ShowDlg();       
    }

    void ShowCreateNick()
    {
        SetState(INTRO_STATE_NONE);
        m_popupCreate.ShowDlg();
    }
    
    void ShowOldAccount()
    {
        SetState(INTRO_STATE_NONE);
        m_popupOldAccount.ShowDlg();        
    }

    void DoLogin()
    {
        m_client.DoLogIn();
        SetState(INTRO_STATE_WAIT_MEMBER_LOGIN);

        ShowLoading();
    }

    /// <summary>
    /// Returns false while there is no request or it is still running, and true once it has failed
    /// or finished; on failure it also hides the loading indicator. Callers then read m_www.text
    /// and clear m_www, so a response is handled only once and polling stays idle until a new
    /// request is sent.
    /// </summary>
    bool WaitForPacket()
    {
        if (m_downLoader.m_www == null)
            return false;

        if (m_downLoader.m_www.error != null)
        {
            ShowLoading(false);
            return true; 
        }

        if (m_downLoader.m_www.isDone)
        {
            return true;
        }

        return false;
    }

    void WaitForCheckDevice()
    {
        if (!WaitForPacket())
            return;

        string packet;

        packet = m_downLoader.m_www.text;
        m_downLoader.m_www = null;        

        // An invalid packet shows error 3 and leaves WAIT_CHECK_DEVICE set; because m_www is
        // cleared, polling stays idle until Retry switches back to CHECK_DEVICE and the request is
        // sent again.
        if (!Tools.CheckValidPacket(packet))
        {
            ShowError(3);
            return;
        }

        SetState(INTRO_STATE_NONE);

        string[] strVals = packet.Split(GameDefine.WEB_SPLITTER_0);
        int accountState = Tools.GetIntVal(strVals[2]);

        string[] oldAccounts = strVals[3].Split(GameDefine.WEB_SPLITTER_2);

        string old = m_myInfo.m_val[2];        
        m_myInfo.Load();                
                        
        // Field 2 is the account state: -1 goes straight to member login, and any other value
        // shows the account-selection popup.
        switch (accountState)
        {
            case -1:
                SetState(INTRO_STATE_MEMBER_LOGIN);
                break;

            default:
                SetState(INTRO_STATE_SELECT_ACCOUNT);
                break;
        }
    }

    void WaitForMemberLogin()
    {
        if (!WaitForPacket())
            return;

        string packet;

        packet = m_downLoader.m_www.text;
        m_downLoader.m_www = null;

        if (!Tools.CheckValidPacket(packet))
        {
            ShowError(3);
            return;
        }

        SetState(INTRO_STATE_NONE); 

        string[] strVals = packet.Split(GameDefine.WEB_SPLITTER_0);
        int requestCode = Tools.GetIntVal(strVals[2]);

        if (requestCode == (int)ClientMgr.LOGIN.LOGIN_SUCCESS)
        {
            // Success layout: field 3 goes to MyInfo.m_val[1], fields 4 and 5 are added into
            // m_cash (100 and 20 give 120), and field 6 goes to m_gem.
            m_myInfo.m_val[1] = strVals[3];
            int cashVal = Tools.GetIntVal(strVals[4]);
            int coinVal = Tools.GetIntVal(strVals[5]);
            m_myInfo.m_cash = cashVal + coinVal;
            m_myInfo.m_gem = Tools.GetIntVal(strVals[6]);

            // Chains into the music-item request, whose response WaitMusicItemInfo reads.
            m_client.DoUpdateMusicItemList();
            SetState(INTRO_STATE_WAIT_UPDATE_MUSIC_ITEM);

            m_myInfo.ClearFile();
        }
        else
        {
            ShowError(3);
        }
    }

    void WaitForTransferAccount()
    {
        if (!WaitForPacket())
            return;

        string packet;

        packet = m_downLoader.m_www.text;        
        m_downLoader.m_www = null;
        
        Debug.Log(packet);
                       
        if (!Tools.CheckValidPacket(packet))
        {
            ShowError(3);
            return;
        }

        SetState(INTRO_STATE_NONE); 
        
        string[] strVals = packet.Split(GameDefine.WEB_SPLITTER_0);

        // Field 2 is compared with the literal text true; any other text shows error 2.
        if (strVals[2] == "true")            
        {            
            m_popupHSPResult.ShowDlg((int)HspResultInfo.TRANSFER);
        }
        else
        {
            ShowError(2);
        }
    }

    void WaitForCreateNick()
    {
        if (!WaitForPacket())
            return;

        string packet;

        packet = m_downLoader.m_www.text;
        m_downLoader.m_www = null;

        Debug.Log(packet);
            
        if (!Tools.CheckValidPacket(packet))
        {
            ShowError(3);
            return;
        }

        string[] strVals = packet.Split(GameDefine.WEB_SPLITTER_0);
        int result = Tools.GetIntVal(strVals[2]);
        int code = Tools.GetIntVal(strVals[3]);

        SetState(INTRO_STATE_NONE);

        Debug.Log(packet);

        // HS_OK shows the ID_CREATE result popup. Otherwise field 3 picks the message: the three
        // listed codes give error 1 and every other code gives error 3.
        switch (result)
        {
            case (int)ClientMgr.CONNECT_ID.HS_OK:
                m_popupHSPResult.ShowDlg((int)HspResultInfo.ID_CREATE);
                break;

            default:
                SetState(INTRO_STATE_NONE);

                if (code == 5503 || code == 2556 || code == 5500)                
                {
                    ShowError(1);
                }
                else
                {
                    ShowError(3);
                }
                
                break;
        }
    }

    void WaitMusicItemInfo()
    {
        if (!WaitForPacket())
            return;

        string packet;

        packet = m_downLoader.m_www.text;
        m_downLoader.m_www = null;

        if (!Tools.CheckValidPacket(packet))
        {
            ShowError(3);
            return;
        }

        // Stores the raw packet, then requests the player's own item list, which WaitMyItemInfo
        // handles.
        GameDefine.g_musicItemList.SetList(packet);

        m_client.DoUpdateMyItemList(false);
        SetState(INTRO_STATE_WAIT_UPDATE_MY_ITEM);        
    }

    void WaitMyItemInfo()
    {
        if (!WaitForPacket())
            return;

        string packet;

        packet = m_downLoader.m_www.text;
        m_downLoader.m_www = null;

        if (!Tools.CheckValidPacket(packet))
        {
            ShowError(3);
            return;
        }

        SetState(INTRO_STATE_NONE);

        GameDefine.g_myItemList.SetMyItemList(packet);

        // Last step of the flow: both item lists are loaded before the ImageLoader scene.
        NextScene();
    }

    void WaitFindPwd()
    {
        if (!WaitForPacket())
            return;

        string packet;

        packet = m_downLoader.m_www.text;
        m_downLoader.m_www = null;

        if (!Tools.CheckValidPacket(packet))
        {
            ShowError(3);
            return;
        }

        SetState(INTRO_STATE_NONE);

        string[] strVals = packet.Split(GameDefine.WEB_SPLITTER_0);

        int result = Tools.GetIntVal(strVals[2]);
        
        // Result 0 shows the find-password result popup. Result -1 reads a code from field 3 to
        // choose the error. Any other result only leaves the state at NONE.
        switch (result)
        {
            case 0:
                m_popupFindPwdResult.Show();
                SetState(INTRO_STATE_NONE);
                break;
                                                  
            case -1:
                
                int code = Tools.GetIntVal(strVals[3]);

                if (code == 2832 || code == 5132)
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

    public void ShowError(int errMsg)
    {
        // Hides the loading indicator before the error popup appears.
        ShowLoading(false); 

        PopupError popupError = Tools.GetPopupError();
        popupError.ShowErrorMsg(errMsg, 1);
    }

    void ShowLoading(bool bShow = true)
    {
        Tools.Activate(m_goLoading.transform, bShow);        
    }

    void NextScene()
    {
        // Clearing the state stops Update's dispatching before the memory cleanup and scene load.
        SetState(INTRO_STATE_NONE);
        Tools.ClearMemory();
        Application.LoadLevel("ImageLoader");
    }

    public void Retry()
    {
        // Uses the last state when the current one is NONE, since most handlers move to NONE after
        // reading a response. For example, a failed login leaves NONE with WAIT_MEMBER_LOGIN
        // stored, so Retry sets MEMBER_LOGIN and the next Update calls DoLogin again. The
        // item-list steps resend directly and keep their WAIT state.
        switch (m_state == INTRO_STATE_NONE ? m_lastState : m_state)
        {
            case IS_CHECK_UPDATE:
                m_objPatcher.StartPatch();
                break;

            case INTRO_STATE_WAIT_CHECK_DEVICE:
                SetState(INTRO_STATE_CHECK_DEVICE);
                break;

            case INTRO_STATE_WAIT_UPDATE_MUSIC_ITEM:
                m_client.DoUpdateMusicItemList();
                break;

            case INTRO_STATE_WAIT_UPDATE_MY_ITEM:
                m_client.DoUpdateMyItemList(false);
                break;

            case INTRO_STATE_WAIT_INPUT_TRANSFER_ACCOUNT:
                SetState(INTRO_STATE_INPUT_TRANSFER_ACCOUNT);
                break;

            case INTRO_STATE_WAIT_MEMBER_LOGIN:
                SetState(INTRO_STATE_MEMBER_LOGIN);            
                break;

            case INTRO_STATE_WAIT_CREATE_NICK:
                SetState(INTRO_STATE_CREATE_NICK);
                break;

            case INTRO_STATE_WAIT_FIND_PWD:
                SetState(INTRO_STATE_INPUT_TRANSFER_ACCOUNT);
                break;               
        }
    }

    public void ShowUpdate(string strURL, HspPlugin.LaunchingState state)
    {
        // LAUNCHING_CLIENT_VERSION_FAIL makes the update mandatory; the other state passed in,
        // where a newer version exists, only recommends it.
        m_popupUpdate.ShowPopup(strURL, (state == HspPlugin.LaunchingState.LAUNCHING_CLIENT_VERSION_FAIL) ? PopupUpdate.UPDATE_STATE_ENFORCE : PopupUpdate.UPDATE_STATE_RECOMMAND);
        Tools.Activate(m_goAlert.transform, false);
    }
}

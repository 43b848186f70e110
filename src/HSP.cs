/*
 * Keeps one object alive across scenes that owns the HspPluginController and passes its calls and
 * results to the intro flow. Init adds the controller, gives it the response and UI-notification
 * handlers, then initializes HSPIntroMgr on the Main Camera. Plugin callbacks come back through
 * those handlers. A successful initialize runs CheckClient, and a login runs GetMemberNo, which
 * starts the patcher. m_bActive follows Suspend, Resume and login, and m_bMaintenance is set when
 * the launch state reports a failure or inspection.
 */
using UnityEngine;
using System.Collections;
using static HspPlugin;

public class HSP : MonoBehaviour
{
    private HspPluginController m_hsp;
    private O2JamResponseHander m_responseHandler;
    private O2JamUINotificationHandler m_uiHandler;

    private float m_lastTime;

    public bool m_bActive = false;

    public bool m_bMaintenance = false;

    void Awake()
    {
        // Kept across scene loads so the plugin controller and its handlers survive the scene
        // reloads the intro flow performs.
        DontDestroyOnLoad(gameObject);

        Init();
    }

    void Init()
    {
        m_hsp = gameObject.AddComponent<HspPluginController>();

        m_responseHandler = new O2JamResponseHander();
        m_uiHandler = new O2JamUINotificationHandler();

        m_hsp.Initialize(m_responseHandler, m_uiHandler);

        // Expects a Main Camera object carrying HSPIntroMgr in the loaded scene; that Init has to
        // run before HSPIntroMgr.Update does any state work.
        HSPIntroMgr mgr = GameObject.Find("Main Camera").GetComponent<HSPIntroMgr>();
        mgr.Init();

        Tools.g_goHSP = gameObject;
    }

    public void StartHSP()
    {
        Login();
    }

    //login
    public void Login()
    {
        m_hsp.Login();
    }

    //logout
    public void Logout()
    {
    }

    //suspend
    public void Suspend()
    {
        m_hsp.Suspend();
        m_bActive = false;
    }

    //resume
    public void Resume()
    {
        m_hsp.Resume();
        m_bActive = true;
    }

    //mac address
    public string GetMac()
    {
        return m_hsp.GetDeviceUniqueId();
    }

    //한게임센터
    public void OnHanGameCenter()
    {
        m_hsp.LaunchDefaultPage();
    }

    //자주하는 질문
    public void OnFAQ()
    {
        m_hsp.LaunchFAQPage();
    }

    //클라이언트 체크
    public void CheckClient()
    {
        LaunchingState state = m_hsp.GetUserState().GetLaunchingState();
        string strVal = string.Empty;

        // Only the two version states and the three failure or inspection states act here; any
        // other state goes straight to the server address read below.
        switch (state) 
        {
            case LaunchingState.LAUNCHING_CLIENT_VERSION_FAIL:
            case LaunchingState.LAUNCHING_CLIENT_LATEST_VERSION_EXIST:
                {
                    strVal = m_hsp.GetLaunchingServerInfo("downloadUrl");
                    HSPIntroMgr mgr = GameObject.Find("Main Camera").GetComponent<HSPIntroMgr>();
                    mgr.ShowUpdate(strVal, state);
                }
                break;

            case LaunchingState.LAUNCHING_GAME_INFO_FAIL:
            case LaunchingState.LAUNCHING_GAME_INSPECTION:
            case LaunchingState.LAUNCHING_PLATFORM_INSPECTION:
                {
                    strVal = m_hsp.GetLaunchingServerInfo("maintenanceInfoUrl");
                    Application.OpenURL(strVal);
                    Tools.exeQuit();
                    // StartIntro in HSPIntroMgr checks this flag and opens the maintenance page
                    // instead of patching.
                    m_bMaintenance = true;
                }
                break;
        }

        strVal = m_hsp.GetLaunchingServerInfo("GAMESVR");
        GameDefine.SERVER_URL = "http://" + strVal;
                                
        Debug.Log("============" + GameDefine.SERVER_URL);
    }

    //웹 view show
    public void LaunchWebView(string strTitle, string strURL)
    {
        m_hsp.LaunchWebView(strTitle, strURL);
    }

    public void CheckMemberNo()
    {
        MyInfo myInfo = MyInfo.instance;
        // Compares as strings; if the member number differs from the one cached in MyInfo, the
        // cached data is cleared and the Intro scene is loaded again.
        if (m_hsp.GetMemberNo().ToString() != myInfo.m_HSPMemberNo)
        {
            myInfo.InitData();
            Application.LoadLevel("Intro");
        }
    }

    public void GetMemberNo()
    {
        MyInfo myInfo = MyInfo.instance;
        myInfo.m_HSPMemberNo = m_hsp.GetMemberNo().ToString();

        HSPIntroMgr mgr = GameObject.Find("Main Camera").GetComponent<HSPIntroMgr>();
        if( mgr == null )
            return;

        // The member number is cached in MyInfo before patching begins.
        mgr.m_objPatcher.StartPatch();
    }

    IEnumerator DelayUpdate()
    {
        yield return new WaitForSeconds(1f);
        string strVal = m_hsp.GetLaunchingServerInfo("maintenanceInfoUrl");
        strVal = "http://" + strVal;
        strVal = strVal.ToLower();
        strVal = strVal.Replace("http://http://", "http://");
        HSP hsp = Tools.GetHSP();
        hsp.LaunchWebView("점검", strVal);
        yield return new WaitForSeconds(1f);
        Tools.exeQuit();
    }

    public void ShowMaintAndQuit()
    {
        string strVal = m_hsp.GetLaunchingServerInfo("maintenanceInfoUrl");
        Application.OpenURL(strVal);
        Tools.exeQuit();
    }
}

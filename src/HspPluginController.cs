/*
 * Bridges Unity game code to a Java plugin class on Android through AndroidJavaClass. Public
 * instance methods log a call name and forward to static Nomad* wrappers, which invoke static Java
 * methods by name on the class that Initialize loads. Initialize must run before any other call:
 * it stores the response and UI notification handlers on the shared HspPlugin instance, creates
 * the static _activityClass and starts the native side with the inspector-set fields and this
 * GameObject's name. Results and UI events come back as string calls into the public NomadRH_,
 * NomadEXRH_, NomadCGPRH_, NomadPaymentRH_ and NomadUINH_ methods, which read typed fields from
 * the string in order and pass them to the registered handlers. Awake ties this component to
 * HspPlugin.instance and keeps it alive across scene loads.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Awake sets HspPlugin's controller to this without condition, so when a second instance wakes it
/// takes over that registration from the first.
/// </summary>
public class HspPluginController : MonoBehaviour
{
    /// <summary>
    /// Resolved from HspPlugin.instance in Awake. The callbacks and Initialize dereference it
    /// without a null check, so they depend on Awake having run on this component first.
    /// </summary>
    private HspPlugin _hspPlugin;

    /// <summary>
    /// Cast to int and passed as the storeId argument of the native startup in Initialize.
    /// </summary>
    public  HspPlugin.StoreId _storeId;

    //unity첨부파일에 입력
    public int _gameNo                   = 0;
    /// <summary>
    /// _gameNo and these strings are read only when Initialize starts the native side, so editing
    /// them afterwards sends nothing new. _gameNo is also reused by NomadRH_ReceivePacket, which
    /// hands it to the handler.
    /// </summary>
    public string _gameId                = "YOUR_GAME_ID";
    public string _gameVersion           = "1.0.0.KG";
    public string _marketInfo            = "KG";
    /// <summary>
    /// Used only as the startup argument. GetLaunchingServerInfoMap and GetErrorPageUrl take their
    /// own URL parameter and do not read this field.
    /// </summary>
    public string _launchingServerUrl    = "http://lnc.m.hangame.com:10080/hsp/lnc/";
    public string _locale                = "KR";


    /// <summary>
    /// Runs before the component's other Unity messages, so the plugin link exists before
    /// Initialize or any callback can use _hspPlugin.
    /// </summary>
    public void Awake()
    {
        // Keeps the object whose name is later passed to NomadStartup from being destroyed by a
        // scene change.
        DontDestroyOnLoad(gameObject);
        
        // The test only skips the lookup when the field was already set on this same component; on
        // a fresh component it is always null here.
        if (null == _hspPlugin)
        {
            _hspPlugin = HspPlugin.instance;
        }

        // Each Awake overwrites the registration, so the most recently woken controller is the one
        // HspPlugin holds. OnDestroy reverses this only for that one.
        _hspPlugin.controller = this;
    }

    void OnDestroy()
    {
        // Clears the registration only when the _controller member still points at this instance.
        // Destroying an older or duplicate controller therefore leaves the current one registered.
        if (null != _hspPlugin && _hspPlugin._controller == this)
        {
            _hspPlugin.controller = null;
        }
    }


    /// <summary>
    /// Pairs with the startup done in Initialize. The shutdown goes through the static
    /// _activityClass, which exists only once Initialize has run.
    /// </summary>
    void OnApplicationQuit()
    {
        NomadShutdown();
    }

    // Update is called once per frame
    void Update ()
    {
    }

    /// <summary>
    /// Shared by every instance and every static wrapper. It stays null until Initialize creates
    /// it, so every Nomad* method relies on Initialize having been called first.
    /// </summary>
    private static AndroidJavaClass _activityClass;

    /// <summary>
    /// The eight values are passed positionally. Their order and types must match the Java static
    /// method's parameter list, because AndroidJavaClass builds the method signature from the
    /// argument types it is given.
    /// </summary>
    public static void NomadStartup(int gameNo, string gameId, string gameVersion, string launchingServerUrl, string marketInfo, string locale, int storeId, string cbGameObject)
    {
        _activityClass.CallStatic("hspStartup", gameNo, gameId, gameVersion, launchingServerUrl, marketInfo, locale, storeId, cbGameObject);
    }

    public static void NomadShutdown()
    {
        _activityClass.CallStatic("hspShutdown");
    }

    public static bool NomadLogin()
    {
        // Wrappers in this style return the Java method's value directly. For request calls that
        // is only what the Java call returns at once; result codes meant for the response handler
        // come back later through the string callbacks further down.
        return _activityClass.CallStatic<bool>("hspLogin");
    }

    public static bool NomadTryAutoLogin()
    {
        return _activityClass.CallStatic<bool>("hspTryAutoLogin");
    }

    public static bool NomadSuspend()
    {
        return _activityClass.CallStatic<bool>("hspSuspend");
    }

    public static bool NomadResume()
    {
        return _activityClass.CallStatic<bool>("hspResume");
    }

    public static string NomadGetTicket()
    {
        return _activityClass.CallStatic<string>("hspGetTicket");
    }

    public static string NomadGetVersion()
    {
        return _activityClass.CallStatic<string>("hspGetVersion");
    }

    public static long NomadGetMemberNo()
    {
        // CallStatic<long> keeps the member number in 64 bits, matching the long user ids taken by
        // the other wrappers.
        return _activityClass.CallStatic<long>("hspGetMemberNo");
    }

    public static int NomadGetMemberAge()
    {
        return _activityClass.CallStatic<int>("hspGetMemberAge");
    }

    public static bool NomadLaunchDefaultPage()
    {
        return _activityClass.CallStatic<bool>("hspLaunchDefaultPage");
    }

    public static bool NomadLaunchMyInfoPage()
    {
        return _activityClass.CallStatic<bool>("hspLaunchMyInfoPage");
    }

    public static bool NomadLaunchUserInfoPage(long user)
    {
        // The user id goes to Java as a long, so the Java method must take a long parameter for
        // the signature lookup to succeed.
        return _activityClass.CallStatic<bool>("hspLaunchUserInfoPage", user);
    }

    public static bool NomadLaunchFriendsPage()
    {
        return _activityClass.CallStatic<bool>("hspLaunchFriendsPage");
    }

    public static bool NomadLaunchMessagesPage()
    {
        return _activityClass.CallStatic<bool>("hspLaunchMessagesPage");
    }

    public static bool NomadLaunchGamePlusPage()
    {
        return _activityClass.CallStatic<bool>("hspLaunchGamePlusPage");
    }

    public static bool NomadLaunchAchievementsPage()
    {
        return _activityClass.CallStatic<bool>("hspLaunchAchievementsPage");
    }

    public static bool NomadLaunchRankingsPage()
    {
        return _activityClass.CallStatic<bool>("hspLaunchRankingsPage");
    }

    public static bool NomadLaunchFAQPage()
    {
        return _activityClass.CallStatic<bool>("hspLaunchFAQPage");
    }

    public static bool NomadLaunchNoticePage()
    {
        return _activityClass.CallStatic<bool>("hspLaunchNoticePage");
    }

    public static bool NomadLaunchAddFriendsPage()
    {
        return _activityClass.CallStatic<bool>("hspLaunchAddFriendsPage");
    }

    public static bool NomadLaunchCustomerCenterPage()
    {
        return _activityClass.CallStatic<bool>("hspLaunchCustomerCenterPage");
    }

    /// <summary>
    /// factor is an int and score a double, and they are marshalled as Java int and double in that
    /// order.
    /// </summary>
    public static bool NomadPostRankingScore(int factor, double score)
    {
        return _activityClass.CallStatic<bool>("hspPostRankingScore", factor, score);
    }

    public static bool NomadUnlockAchievement(string achievement)
    {
        return _activityClass.CallStatic<bool>("hspUnlockAchievement", achievement);
    }

    public static bool NomadReportGameMetaInfo(string type, string[] keys, string[] values)
    {
        // Keys and values travel as two parallel string arrays. ReportGameMetaInfo builds them
        // from a dictionary so that index i in both arrays belongs to the same entry.
        return _activityClass.CallStatic<bool>("hspReportGameMetaInfo", type, keys, values);
    }

    public static bool NomadReportInflowStep(int step)
    {
        return _activityClass.CallStatic<bool>("hspReportInflowStep", step);
    }

    public static bool NomadReportConnectedInfo()
    {
        return _activityClass.CallStatic<bool>("hspReportConnectedInfo");
    }

    public static bool NomadSendPacket(long user, int type, byte[] packet)
    {
        // The packet crosses as a Java byte array. SendPacket produces these bytes from a string
        // as UTF-8.
        return _activityClass.CallStatic<bool>("hspSendPacket", user, type, packet);
    }

    public static bool NomadAddUserListToRelations(int type, long[] users)
    {
        // The type arrives as a plain int; AddUserListToRelations casts it from
        // HspPlugin.RelationsType.
        return _activityClass.CallStatic<bool>("hspAddUserListToRelations", type, users);
    }

    public static int NomadGetUserState()
    {
        // Returns a raw int that GetUserState casts to HspPlugin.HSPState. A cast from int to an
        // enum does not check the range, so an unknown value becomes an unnamed enum value rather
        // than an error.
        return _activityClass.CallStatic<int>("hspGetUserState");
    }

    public static int NomadGetLaunchingState()
    {
        // Cast to HspPlugin.LaunchingState by GetUserState, with the same lack of range checking
        // as the user state.
        return _activityClass.CallStatic<int>("hspGetLaunchingState");
    }

    public static bool NomadIsCracked()
    {
        return _activityClass.CallStatic<bool>("hspIsCracked");
    }

    public static bool NomadLaunchWebView(string title, string url)
    {
        return _activityClass.CallStatic<bool>("hspLaunchWebView", title, url);
    }

    public static bool NomadRegisterDeviceToken(string token)
    {
        return _activityClass.CallStatic<bool>("hspRegisterDeviceToken", token);
    }

    public static string NomadGetDeviceUniqueId()
    {
        return _activityClass.CallStatic<string>("hspGetDeviceUniqueId");
    }

    /// <summary>
    /// The bool only reflects the call itself. The map contents are parsed later in
    /// NomadEXRH_GetLaunchingServerInfoMapRes.
    /// </summary>
    public static bool NomadGetLaunchingServerInfoMap(string launchingServerUrl)
    {
        return _activityClass.CallStatic<bool>("hspGetLaunchingServerInfoMap", launchingServerUrl);
    }

    /// <summary>
    /// Returns a string at once for one key, unlike the map request, which answers through a
    /// callback.
    /// </summary>
    public static string NomadGetLaunchingServerInfo(string key)
    {
        return _activityClass.CallStatic<string>("hspGetLaunchingServerInfo", key);
    }

    public static bool NomadGetErrorPageUrl(int errorCode, string launchingServerUrl)
    {
        return _activityClass.CallStatic<bool>("hspGetErrorPageUrl", errorCode, launchingServerUrl);
    }

    public static bool NomadGetAchieveInfoList()
    {
        return _activityClass.CallStatic<bool>("hspGetAchieveInfoList");
    }

    public static bool NomadCheckAchieveList(long user, string[] ids)
    {
        return _activityClass.CallStatic<bool>("hspCheckAchieveList", user, ids);
    }

    public static bool NomadGetAchieveTotalPoint(long user)
    {
        return _activityClass.CallStatic<bool>("hspGetAchieveTotalPoint", user);
    }

    public static bool NomadGetRankingInfoList()
    {
        return _activityClass.CallStatic<bool>("hspGetRankingInfoList");
    }

    public static bool NomadGetRankingScoreList(long user, int rankingPeriod, int[] factors)
    {
        return _activityClass.CallStatic<bool>("hspGetRankingScoreList", user, rankingPeriod, factors);
    }

    public static bool NomadGetRankingTable(int rankingPeriod, int factor, int offset, int count)
    {
        // Four arguments, all ints, select the four-parameter form of the Java method
        // hspGetRankingTable.
        return _activityClass.CallStatic<bool>("hspGetRankingTable", rankingPeriod, factor, offset, count);
    }

    public static bool NomadGetRankingTable2(int rankingType, int rankingPeriod, int factor, int offset, int count)
    {
        // Calls the same Java name as NomadGetRankingTable but with five int arguments.
        // AndroidJavaClass picks the Java overload from the argument count and types, so this
        // reaches a different method.
        return _activityClass.CallStatic<bool>("hspGetRankingTable", rankingType, rankingPeriod, factor, offset, count);
    }

    public static bool NomadGetRelations(int type, int offset, int count)
    {
        return _activityClass.CallStatic<bool>("hspGetRelations", type, offset, count);
    }

    public static bool NomadGetUserProfile(long user)
    {
        return _activityClass.CallStatic<bool>("hspGetUserProfile", user);
    }

    public static string NomadGetUserPhoto(long user, int slotNum, bool thumbnail)
    {
        // thumbnail is marshalled as a Java boolean; the photo comes back as a string.
        return _activityClass.CallStatic<string>("hspGetUserPhoto", user, slotNum, thumbnail);
    }

    public static string NomadGetUserPhotoMetaInfo(long user)
    {
        return _activityClass.CallStatic<string>("hspGetUserPhotoMetaInfo", user);
    }

    public static bool NomadGetGameUserData(long user)
    {
        return _activityClass.CallStatic<bool>("hspGetGameUserData", user);
    }

    public static bool NomadSetGameUserData(string userData)
    {
        return _activityClass.CallStatic<bool>("hspSetGameUserData", userData);
    }

    public static bool NomadGetNewMessageCount()
    {
        return _activityClass.CallStatic<bool>("hspGetNewMessageCount");
    }

    public static bool NomadGetNewNoticeCount()
    {
        return _activityClass.CallStatic<bool>("hspGetNewNoticeCount");
    }

    public static bool NomadGetUserMutualRelation(long user)
    {
        return _activityClass.CallStatic<bool>("hspGetUserMutualRelation", user);
    }

    public static bool NomadGetFriendListPlayedGame(int offset, int count)
    {
        return _activityClass.CallStatic<bool>("hspGetFriendListPlayedGame", offset, count);
    }

    public static bool NomadRequestPromotion()
    {
        return _activityClass.CallStatic<bool>("hspCgp_RequestPromotion");
    }

    public static bool NomadLaunchPromotionPage()
    {
        return _activityClass.CallStatic<bool>("hspCgp_LaunchPromotionPage");
    }

    public static string NomadGetPromotionInfo()
    {
        return _activityClass.CallStatic<string>("hspCgp_GetPromotionInfo");
    }

    public static bool NomadRequestSingleGameRewardCompleted()
    {
        return _activityClass.CallStatic<bool>("hspCgp_RequestSingleGameRewardCompleted");
    }

    public static bool NomadReportImpression()
    {
        return _activityClass.CallStatic<bool>("hspCgp_ReportImpression");
    }

    public static bool NomadPurchase(string productId)
    {
        return _activityClass.CallStatic<bool>("hspPayment_Purchase", productId);
    }

    public static bool NomadRequestUndeliveredProducts()
    {
        // The Java method name is singular while the C# wrapper name is plural. The string must
        // match the Java side exactly, and renaming the wrapper does not change which method is
        // called.
        return _activityClass.CallStatic<bool>("hspPayment_RequestUndeliveredProduct");
    }

    public static bool NomadCheckUndeliveredProducts()
    {
        return _activityClass.CallStatic<bool>("hspPayment_CheckUndeliveredProduct");
    }

    /// <summary>
    /// The handlers are stored before the Java class is created and startup begins. A response that
    /// arrives once startup runs, such as the initialize result, then finds resHandler set instead
    /// of being dropped by the null check in each callback.
    /// </summary>
    public void Initialize(HspPlugin.IResponseHander resHandler, HspPlugin.IUINotificationHandler notiHandler)
    {
        _hspPlugin.notiHandler = notiHandler;
        _hspPlugin.resHandler = resHandler;

        // Creating the class here is what makes every static wrapper usable. A second Initialize
        // replaces the shared reference, and every instance sees the new one.
        _activityClass = new AndroidJavaClass("com.nhncorp.hspplugin.HspPluginActivity");

        // The store id enum is cast to int, and this GameObject's current name is passed as
        // cbGameObject. Renaming the object afterwards is not reported to the native side.
        NomadStartup(_gameNo, _gameId, _gameVersion, _launchingServerUrl, _marketInfo, _locale, (int)_storeId, gameObject.name);
    }

    /// <summary>
    /// Public wrappers follow this pattern: log the call name with Debug.Log, then return the
    /// static wrapper's result unchanged, with no extra checks.
    /// </summary>
    public bool Login()
    {
        Debug.Log("Login");
        return NomadLogin();
    }

    public bool TryAutoLogin()
    {
        Debug.Log("TryAutoLogin");
        return NomadTryAutoLogin();
    }

    public bool Suspend()
    {
        Debug.Log("Suspend");
        return NomadSuspend();
    }

    public bool Resume()
    {
        Debug.Log("Resume");
        return NomadResume();
    }

    public string GetTicket()
    {
        Debug.Log("GetTicket");
        return NomadGetTicket();
    }

    public string GetVersion()
    {
        Debug.Log("GetVersion");
        return NomadGetVersion();
    }

    public long GetMemberNo()
    {
        Debug.Log("GetMemberNo");
        return NomadGetMemberNo();
    }

    public int GetMemberAge()
    {
        Debug.Log("GetMemberAge");
        return NomadGetMemberAge();
    }

    public bool LaunchDefaultPage()
    {
        Debug.Log("LaunchDefaultPage");
        return NomadLaunchDefaultPage();
    }

    public bool LaunchMyInfoPage()
    {
        Debug.Log("LaunchMyInfoPage");
        return NomadLaunchMyInfoPage();
    }

    public bool LaunchUserInfoPage(long user)
    {
        Debug.Log("LaunchUserInfoPage");
        return NomadLaunchUserInfoPage(user);
    }

    public bool LaunchFriendsPage()
    {
        Debug.Log("LaunchFriendsPage");
        return NomadLaunchFriendsPage();
    }

    public bool LaunchMessagesPage()
    {
        Debug.Log("LaunchMessagesPage");
        return NomadLaunchMessagesPage();
    }

    public bool LaunchGamePlusPage()
    {
        Debug.Log("LaunchGamePlusPage");
        return NomadLaunchGamePlusPage();
    }

    public bool LaunchAchievementsPage()
    {
        Debug.Log("LaunchAchievementsPage");
        return NomadLaunchAchievementsPage();
    }

    public bool LaunchRankingsPage()
    {
        Debug.Log("LaunchRankingsPage");
        return NomadLaunchRankingsPage();
    }

    public bool LaunchFAQPage()
    {
        Debug.Log("LaunchFAQPage");
        return NomadLaunchFAQPage();
    }

    public bool LaunchNoticePage()
    {
        Debug.Log("LaunchNoticePage");
        return NomadLaunchNoticePage();
    }

    public bool LaunchAddFriendsPage()
    {
        Debug.Log("LaunchAddFriendsPage");
        return NomadLaunchAddFriendsPage();
    }

    public bool LaunchCustomerCenterPage()
    {
        Debug.Log("LaunchCustomerCenterPage");
        return NomadLaunchCustomerCenterPage();
    }

    public bool PostRankingScore(int factor, double score)
    {
        Debug.Log("PostRankingScore");
        return NomadPostRankingScore(factor, score);
    }

    public bool UnlockAchievement(string achievementId)
    {
        Debug.Log("UnlockAchievement");
        return NomadUnlockAchievement(achievementId);
    }

    /// <summary>
    /// Flattens the dictionary into the two parallel arrays that the Java method expects.
    /// </summary>
    public bool ReportGameMetaInfo(string type, Dictionary<string, string> gameData)
    {
        Debug.Log("ReportGameMetaInfo");
        // Both arrays are sized from Count. A null dictionary throws here before any native call,
        // and an empty one sends two empty arrays.
        string[] keyList = new string[gameData.Count];
        string[] valueList = new string[gameData.Count];
        int cnt = 0;
        // Dictionary enumeration order is not guaranteed, but each pair is written at the same
        // index cnt in one pass, so pairs stay aligned. For example, {"lv":"3","hp":"10"} gives
        // keys [lv,hp] and values [3,10], in whichever order the dictionary yields the entries.
        foreach (KeyValuePair<string, string> item in gameData)
        {
            keyList[cnt] = item.Key;
            valueList[cnt] = item.Value;
            cnt++;
        }

        return NomadReportGameMetaInfo(type, keyList, valueList);
    }

    /// <summary>
    /// Offered as a stability step but forwarded to the native inflow-step report,
    /// hspReportInflowStep, with the step value unchanged.
    /// </summary>
    public bool ReportStabilityStep(int step)
    {
        Debug.Log("ReportStabilityStep");
        return NomadReportInflowStep(step);
    }

    public bool ReportConnectedInfo()
    {
        Debug.Log("ReportConnectedInfo");
        return NomadReportConnectedInfo();
    }

    public bool SendPacket(long user, int type, string packet)
    {
        Debug.Log("SendPacket");
        // GetBytes encodes the text as UTF-8. For example, "ok" becomes 2 bytes while "é" alone
        // takes 2, so the byte count can exceed the character count. A null packet throws before
        // the native call.
        byte[] packetBytes = System.Text.Encoding.UTF8.GetBytes(packet);
        return NomadSendPacket(user, type, packetBytes);
    }

    public bool AddUserListToRelations(HspPlugin.RelationsType type, long[] users)
    {
        Debug.Log("AddUserListToRelations");
        // The enum is sent as its underlying int value.
        return NomadAddUserListToRelations((int)type, users);
    }

    public HspPlugin.UserState GetUserState()
    {
        Debug.Log("GetUserState");
        // The state is built from two separate native calls, so the user state and the launching
        // state are read one after the other rather than together. Both ints are cast to their
        // enums without validation.
        return new HspPlugin.UserState((HspPlugin.HSPState)NomadGetUserState(), (HspPlugin.LaunchingState)NomadGetLaunchingState());
    }

    public bool IsCracked()
    {
        Debug.Log("IsCracked");
        return NomadIsCracked();
    }

    public bool LaunchWebView(string title, string url)
    {
        Debug.Log("LaunchWebView");
        return NomadLaunchWebView(title, url);
    }

    public bool RegisterDeviceToken(string token)
    {
        Debug.Log("RegisterDeviceToken");
        return NomadRegisterDeviceToken(token);
    }

    public string GetDeviceUniqueId()
    {
        Debug.Log("GetDeviceUniqueId");
        return NomadGetDeviceUniqueId();
    }

    public bool GetLaunchingServerInfoMap(string launchingServerUrl)
    {
        Debug.Log("GetLaunchingServerInfoMap");
        return NomadGetLaunchingServerInfoMap(launchingServerUrl);
    }

    public string GetLaunchingServerInfo(string key)
    {
        return NomadGetLaunchingServerInfo(key);
    }

    public bool GetErrorPageUrl(int errorCode, string launchingServerUrl)
    {
        Debug.Log("GetErrorPageUrl");
        return NomadGetErrorPageUrl(errorCode, launchingServerUrl);
    }

    public bool GetAchieveInfoList()
    {
        Debug.Log("GetAchieveInfoList");
        return NomadGetAchieveInfoList();
    }

    public bool CheckAchieveList(long user, string[] ids)
    {
        Debug.Log("CheckAchieveList");
        return NomadCheckAchieveList(user, ids);
    }

    public bool GetAchieveTotalPoint(long user)
    {
        Debug.Log("GetAchieveTotalPoint");
        return NomadGetAchieveTotalPoint(user);
    }

    public bool GetRankingInfoList()
    {
        Debug.Log("GetRankingInfoList");
        return NomadGetRankingInfoList();
    }

    public bool GetRankingScoreList(long user, HspPlugin.RankingPeriod rankingPeriod, int[] factors)
    {
        Debug.Log("GetRankingScoreList");
        // The ranking period enum is sent as an int, and the factors array is passed as is.
        return NomadGetRankingScoreList(user, (int)rankingPeriod, factors);
    }

    public bool GetRankingTable(HspPlugin.RankingPeriod rankingPeriod, int factor, int offset, int count)
    {
        Debug.Log("GetRankingTable");
        return NomadGetRankingTable((int)rankingPeriod, factor, offset, count);
    }

    /// <summary>
    /// Overload that adds a ranking type. It logs GetRankingTable2 and goes through
    /// NomadGetRankingTable2, so its request reaches the five-argument Java method.
    /// </summary>
    public bool GetRankingTable(HspPlugin.RankingType rankingType, HspPlugin.RankingPeriod rankingPeriod, int factor, int offset, int count)
    {
        Debug.Log("GetRankingTable2");
        return NomadGetRankingTable2((int)rankingType, (int)rankingPeriod, factor, offset, count);
    }

    public bool GetRelations(HspPlugin.RelationsType relationsType, int offset, int count)
    {
        Debug.Log("GetRelations");
        return NomadGetRelations((int)relationsType, offset, count);
    }

    public bool GetUserProfile(long user)
    {
        Debug.Log("GetUserProfile");
        return NomadGetUserProfile(user);
    }

    public string GetUserPhoto(long user, int slotNum, bool thumbnail)
    {
        Debug.Log("GetUserPhoto");
        return NomadGetUserPhoto(user, slotNum, thumbnail);
    }

    public string GetUserPhotoMetaInfo(long user)
    {
        Debug.Log("GetUserPhotoMetaInfo");
        return NomadGetUserPhotoMetaInfo(user);
    }

    public bool GetGameUserData(long user)
    {
        Debug.Log("GetGameUserData");
        return NomadGetGameUserData(user);
    }

    public bool SetGameUserData(string userData)
    {
        Debug.Log("SetGameUserData");
        return NomadSetGameUserData(userData);
    }

    public bool GetNewMessageCount()
    {
        Debug.Log("GetNewMessageCount");
        return NomadGetNewMessageCount();
    }

    public bool GetNewNoticeCount()
    {
        Debug.Log("GetNewNoticeCount");
        return NomadGetNewNoticeCount();
    }

    public bool GetUserMutualRelation(long user)
    {
        Debug.Log("GetUserMutualRelation");
        return NomadGetUserMutualRelation(user);
    }

    public bool GetFriendListPlayedGame(int offset, int count)
    {
        Debug.Log("GetFriendListPlayedGame");
        return NomadGetFriendListPlayedGame(offset, count);
    }

    public bool RequestPromotion()
    {
        Debug.Log("RequestPromotion");
        return NomadRequestPromotion();
    }

    public bool LaunchPromotionPage()
    {
        Debug.Log("LaunchPromotionPage");
        return NomadLaunchPromotionPage();
    }

    public HspPlugin.PromotionInfo GetPromotionInfo()
    {
        Debug.Log("GetPromotionInfo");
        // The raw info string from Java is handed whole to the HspPlugin.PromotionInfo constructor
        // to be parsed.
        return new HspPlugin.PromotionInfo(NomadGetPromotionInfo());
    }

    public bool RequestSingleGameRewardCompleted()
    {
        Debug.Log("RequestSingleGameRewardCompleted");
        return NomadRequestSingleGameRewardCompleted();
    }

    public bool ReportImpression()
    {
        Debug.Log("ReportImpression");
        return NomadReportImpression();
    }

    public bool Purchase(string productId)
    {
        Debug.Log("Purchase");
        return NomadPurchase(productId);
    }

    public bool RequestUndeliveredProducts()
    {
        Debug.Log("RequestUndeliveredProducts");
        return NomadRequestUndeliveredProducts();
    }

    public bool CheckUndeliveredProducts()
    {
        Debug.Log("CheckUndeliveredProducts");
        return NomadCheckUndeliveredProducts();
    }

    /// <summary>
    /// The string callbacks below share one shape. Each returns silently when no response handler
    /// is registered, reads the result code and any payload from the string in order, and returns
    /// without calling the handler if any read fails. A malformed message is dropped rather than
    /// partly delivered.
    /// </summary>
    public void NomadRH_InitializeRes(string resultString)
    {
        if (null == _hspPlugin.resHandler)
        {
            return;
        }

        // The starting true is replaced on a successful read. When the read fails the method
        // returns, so this default never reaches the handler.
        bool result = true;

        // The string is passed by ref, as it is to the int, long and string readers in the other
        // callbacks. Reads on one string are made in the order the fields are expected.
        if (false == HspPlugin.GetBoolValue(ref result, ref resultString))
        {
            return;
        }
        
        Debug.Log("NomadRH_InitializeRes : " + (result ? "true" : "false"));
        // The initialize result is the only response delivered as a bool; the other responses
        // carry an int result code.
        _hspPlugin.resHandler.InitializeRes(result);
    }

    public void NomadRH_ResumeRes(string resString)
    {
        if (null == _hspPlugin.resHandler)
        {
            return;
        }

        // An int result code is read first here and in the following response callbacks, before
        // any payload.
        int result = 0;
        if (false == HspPlugin.GetIntValue(ref result, ref resString))
        {
            return;
        }

        Debug.Log("NomadRH_ResumeRes : " + result);
        _hspPlugin.resHandler.ResumeRes(result);
    }

    public void NomadRH_SuspendRes(string resString)
    {
        if (null == _hspPlugin.resHandler)
        {
            return;
        }

        int result = 0;
        if (false == HspPlugin.GetIntValue(ref result, ref resString))
        {
            return;
        }

        Debug.Log("NomadRH_SuspendRes : " + result);
        _hspPlugin.resHandler.SuspendRes(result);
    }

    public void NomadRH_PostRankingScoreRes(string resString)
    {
        if (null == _hspPlugin.resHandler)
        {
            return;
        }

        int result = 0;
        if (false == HspPlugin.GetIntValue(ref result, ref resString))
        {
            return;
        }

        Debug.Log("NomadRH_PostRankingScoreRes : " + result);
        _hspPlugin.resHandler.PostRankingScoreRes(result);
    }

    public void NomadRH_UnlockAchievementRes(string resString)
    {
        if (null == _hspPlugin.resHandler)
        {
            return;
        }

        int result = 0;
        if (false == HspPlugin.GetIntValue(ref result, ref resString))
        {
            return;
        }

        // The logged text spells the name differently from the method, so a log search must use
        // the logged spelling.
        Debug.Log("NomadRH_UnlockArchievementRes : " + result);
        _hspPlugin.resHandler.UnlockAchievementRes(result);
    }

    public void NomadRH_SendPacketRes(string resString)
    {
        if (null == _hspPlugin.resHandler)
        {
            return;
        }

        int result = 0;
        if (false == HspPlugin.GetIntValue(ref result, ref resString))
        {
            return;
        }

        Debug.Log("NomadRH_SendPacketRes : " + result);
        _hspPlugin.resHandler.SendPacketRes(result);
    }

    public void NomadRH_AddUserListToRelationsRes(string userInfoListString)
    {
        if (null == _hspPlugin.resHandler)
        {
            return;
        }

        int result = 0;
        // The result code is read from the same string variable that is then handed to the
        // UserInfoList constructor.
        if (false == HspPlugin.GetIntValue(ref result, ref userInfoListString))
        {
            return;
        }

        // The UserInfoList constructor parses the rest of the reply, and its userInfoList member
        // is what reaches the handler.
        HspPlugin.UserInfoList userInfoList = new HspPlugin.UserInfoList(userInfoListString);
        Debug.Log("NomadRH_AddUserListToRelationsRes : " + result);
        _hspPlugin.resHandler.AddUserListToRelationsRes(result, userInfoList.userInfoList);
    }

    public void NomadRH_ReceivePacket(string packetString)
    {
        if (null == _hspPlugin.resHandler)
        {
            return;
        }

        // The reads must follow the order user, type, size, text. Dropping or reordering one
        // shifts every later read onto the wrong field.
        long user = 0;
        int type = 0;
        int packetSize = 0;
        string packet = string.Empty;

        if (false == HspPlugin.GetLongValue(ref user, ref packetString))
        {
            return;
        }

        if (false == HspPlugin.GetIntValue(ref type, ref packetString))
        {
            return;
        }

        // packetSize is read so that the text read which follows starts on the right field. Its
        // value is not passed to the handler.
        if (false == HspPlugin.GetIntValue(ref packetSize, ref packetString))
        {
            return;
        }

        if (false == HspPlugin.GetStringValue(ref packet, ref packetString))
        {
            return;
        }
        
        Debug.Log("NomadRH_ReceivePacket : " + packet);
        // The handler receives this component's configured _gameNo together with the parsed user,
        // type and text.
        _hspPlugin.resHandler.ReceivePacket(user, _gameNo, type, packet);
    }

    public void NomadRH_RegisterDeviceTokenRes(string resString)
    {
        if (null == _hspPlugin.resHandler)
        {
            return;
        }

        int result = 0;
        if (false == HspPlugin.GetIntValue(ref result, ref resString))
        {
            return;
        }

        Debug.Log("NomadRH_RegisterDeviceTokenRes : " + result);
        _hspPlugin.resHandler.RegisterDeviceTokenRes(result);
    }

    public void NomadEXRH_GetLaunchingServerInfoMapRes(string launchingServerInfoMapString)
    {
        if (null == _hspPlugin.resHandler)
        {
            return;
        }

        int result = 0;
        if (false == HspPlugin.GetIntValue(ref result, ref launchingServerInfoMapString))
        {
            return;
        }

        Dictionary<string, string> launchingServerInfoMap = new Dictionary<string, string>();
        int size = 0;
        // size counts key-value pairs. For example, a size of 2 makes the loop read key, value,
        // key, value, four strings in all. A size of 0 or less leaves the map empty.
        if (false == HspPlugin.GetIntValue(ref size, ref launchingServerInfoMapString))
        {
            return;
        }

        for (int i = 0; i < size; ++i)
        {
            string key = string.Empty;
            string val = string.Empty;
            // A failed read inside the loop abandons the whole callback, so no partial map is
            // passed on.
            if (false == HspPlugin.GetStringValue(ref key, ref launchingServerInfoMapString))
            {
                return;
            }
            if (false == HspPlugin.GetStringValue(ref val, ref launchingServerInfoMapString))
            {
                return;
            }

            // Dictionary.Add throws on a repeated key, so a message that lists the same key twice
            // never reaches the handler.
            launchingServerInfoMap.Add(key, val);
        }

        Debug.Log("NomadEXRH_GetLaunchingServerInfoMapRes : " + result);
        _hspPlugin.resHandler.GetLaunchingServerInfoMapRes(result, launchingServerInfoMap);
    }

    public void NomadEXRH_GetErrorPageUrlRes(string errorPageUrlString)
    {
        if (null == _hspPlugin.resHandler)
        {
            return;
        }

        int result = 0;
        if (false == HspPlugin.GetIntValue(ref result, ref errorPageUrlString))
        {
            return;
        }

        string errorPageUrl = string.Empty;
        // The URL string comes after the result code in the message.
        if (false == HspPlugin.GetStringValue(ref errorPageUrl, ref errorPageUrlString))
        {
            return;
        }

        Debug.Log("NomadEXRH_GetErrorPageUrlRes : " + result);
        _hspPlugin.resHandler.GetErrorPageUrlRes(result, errorPageUrl);
    }

    public void NomadEXRH_GetAchieveInfoListRes(string achieveInfoListString)
    {
        if (null == _hspPlugin.resHandler)
        {
            return;
        }

        int result = 0;
        if (false == HspPlugin.GetIntValue(ref result, ref achieveInfoListString))
        {
            return;
        }

        // Parsing of the achievement list is left to the AchieveInfoList constructor, which gets
        // the string the result was read from.
        HspPlugin.AchieveInfoList achieveInfoList = new HspPlugin.AchieveInfoList(achieveInfoListString);
        Debug.Log("NomadEXRH_GetAchieveInfoListRes : " + result);
        _hspPlugin.resHandler.GetAchieveInfoListRes(result, achieveInfoList.achieveInfoList);
    }

    public void NomadEXRH_CheckAchieveListRes(string achieveListString)
    {
        if (null == _hspPlugin.resHandler)
        {
            return;
        }

        int result = 0;
        if (false == HspPlugin.GetIntValue(ref result, ref achieveListString))
        {
            return;
        }

        int size = 0;
        // size sets the array length. A negative size makes new bool[size] throw an
        // OverflowException, and 0 gives an empty array.
        if (false == HspPlugin.GetIntValue(ref size, ref achieveListString))
        {
            return;
        }

        bool[] achieveList = new bool[size];

        for (int i = 0; i < size; ++i)
        {
            // Each flag is read by ref straight into its array slot, so slot i holds the i-th flag
            // in message order.
            if (false == HspPlugin.GetBoolValue(ref achieveList[i], ref achieveListString))
            {
                return;
            }
        }

        Debug.Log("NomadEXRH_CheckAchieveListRes : " + result);
        _hspPlugin.resHandler.CheckAchieveListRes(result, achieveList);
    }

    public void NomadEXRH_GetAchieveTotalPointRes(string achieveTotalScoreString)
    {
        if (null == _hspPlugin.resHandler)
        {
            return;
        }

        int result = 0;
        if (false == HspPlugin.GetIntValue(ref result, ref achieveTotalScoreString))
        {
            return;
        }

        int totalPoint = 0;
        // The total point is a second int that follows the result code.
        if (false == HspPlugin.GetIntValue(ref totalPoint, ref achieveTotalScoreString))
        {
            return;
        }

        Debug.Log("NomadEXRH_GetAchieveTotalPointRes : " + result);
        _hspPlugin.resHandler.GetAchieveTotalPointRes(result, totalPoint);
    }

    public void NomadEXRH_GetRankingInfoListRes(string rankingInfoListString)
    {
        if (null == _hspPlugin.resHandler)
        {
            return;
        }

        int result = 0;
        if (false == HspPlugin.GetIntValue(ref result, ref rankingInfoListString))
        {
            return;
        }

        HspPlugin.RankingInfoList rankingInfoList = new HspPlugin.RankingInfoList(rankingInfoListString);
        Debug.Log("NomadEXRH_GetRankingInfoListRes : " + result);
        // RankingInfoList yields three values, repRankingFactor, repRankingName and the list,
        // which are passed on in that order.
        _hspPlugin.resHandler.GetRankingInfoListRes(result, rankingInfoList.repRankingFactor, rankingInfoList.repRankingName, rankingInfoList.rankingInfoList);
    }

    public void NomadEXRH_GetRankingScoreListRes(string rankingScoreListString)
    {
        if (null == _hspPlugin.resHandler)
        {
            return;
        }

        int result = 0;
        if (false == HspPlugin.GetIntValue(ref result, ref rankingScoreListString))
        {
            return;
        }

        // The score list is parsed by the RankingScoreList constructor.
        HspPlugin.RankingScoreList rankingScoreList = new HspPlugin.RankingScoreList(rankingScoreListString);
        Debug.Log("NomadEXRH_GetRankingScoreListRes : " + result);
        _hspPlugin.resHandler.GetRankingScoreListRes(result, rankingScoreList.rankingScoreList);
    }

    public void NomadEXRH_GetRankingTableRes(string rankingTableString)
    {
        if (null == _hspPlugin.resHandler)
        {
            return;
        }

        int result = 0;
        if (false == HspPlugin.GetIntValue(ref result, ref rankingTableString))
        {
            return;
        }

        // The ranking table reply is parsed as a RankingUserList.
        HspPlugin.RankingUserList rankingUserList = new HspPlugin.RankingUserList(rankingTableString);
        Debug.Log("NomadEXRH_GetRankingTableRes : " + result);
        _hspPlugin.resHandler.GetRankingTableRes(result, rankingUserList.rankingUserList);
    }

    public void NomadEXRH_GetRelationsRes(string userInfoListString)
    {
        if (null == _hspPlugin.resHandler)
        {
            return;
        }

        int result = 0;
        if (false == HspPlugin.GetIntValue(ref result, ref userInfoListString))
        {
            return;
        }

        // Parsed with the same UserInfoList type that the add-relations reply uses.
        HspPlugin.UserInfoList userInfoList = new HspPlugin.UserInfoList(userInfoListString);
        Debug.Log("NomadEXRH_GetRelationsRes : " + result);
        _hspPlugin.resHandler.GetRelationsRes(result, userInfoList.userInfoList);
    }

    public void NomadEXRH_GetUserProfileRes(string userProfileString)
    {
        if (null == _hspPlugin.resHandler)
        {
            return;
        }

        int result = 0;
        if (false == HspPlugin.GetIntValue(ref result, ref userProfileString))
        {
            return;
        }

        HspPlugin.UserProfile userProfile = new HspPlugin.UserProfile(userProfileString);
        Debug.Log("NomadEXRH_GetUserProfileRes : " + result);
        _hspPlugin.resHandler.GetUserProfileRes(result, userProfile);
    }

    public void NomadEXRH_GetGameUserDataRes(string gameUserDataString)
    {
        if (null == _hspPlugin.resHandler)
        {
            return;
        }

        int result = 0;
        if (false == HspPlugin.GetIntValue(ref result, ref gameUserDataString))
        {
            return;
        }

        string gameUserData = string.Empty;
        // The user data string is passed to the handler as read, with no further parsing. The log
        // line leaves out the result.
        if (false == HspPlugin.GetStringValue(ref gameUserData, ref gameUserDataString))
        {
            return;
        }

        Debug.Log("NomadEXRH_GetGameUserDataRes");
        _hspPlugin.resHandler.GetGameUserDataRes(result, gameUserData);
    }

    public void NomadEXRH_SetGameUserDataRes(string resString)
    {
        if (null == _hspPlugin.resHandler)
        {
            return;
        }

        int result = 0;
        if (false == HspPlugin.GetIntValue(ref result, ref resString))
        {
            return;
        }

        Debug.Log("NomadEXRH_SetGameUserDataRes : " + result);
        _hspPlugin.resHandler.SetGameUserDataRes(result);
    }

    public void NomadEXRH_GetNewMessageCountRes(string resString)
    {
        if (null == _hspPlugin.resHandler)
        {
            return;
        }

        int result = 0;
        if (false == HspPlugin.GetIntValue(ref result, ref resString))
        {
            return;
        }

        int count = 0;
        // The count follows the result code. The notice-count callback below reads the same
        // two-int layout.
        if (false == HspPlugin.GetIntValue(ref count, ref resString))
        {
            return;
        }

        Debug.Log("NomadEXRH_GetNewMessageCountRes : " + result);
        _hspPlugin.resHandler.GetNewMessageCountRes(result, count);
    }

    public void NomadEXRH_GetNewNoticeCountRes(string resString)
    {
        if (null == _hspPlugin.resHandler)
        {
            return;
        }

        int result = 0;
        if (false == HspPlugin.GetIntValue(ref result, ref resString))
        {
            return;
        }

        int count = 0;
        if (false == HspPlugin.GetIntValue(ref count, ref resString))
        {
            return;
        }

        Debug.Log("NomadEXRH_GetNewNoticeCountRes : " + result);
        _hspPlugin.resHandler.GetNewNoticeCountRes(result, count);
    }

    public void NomadEXRH_GetFriendListPlayedGameRes(string friendListString)
    {
        if (null == _hspPlugin.resHandler)
        {
            return;
        }

        int result = 0;
        if (false == HspPlugin.GetIntValue(ref result, ref friendListString))
        {
            return;
        }

        int size = 0;
        // size is the number of member numbers that follow. A negative value throws when the array
        // is created.
        if (false == HspPlugin.GetIntValue(ref size, ref friendListString))
        {
            return;
        }

        long[] friendList = new long[size];

        for (int i = 0; i < size; ++i)
        {
            friendList[i] = 0;
            // Each entry is read as a long, the type used for user ids throughout.
            if (false == HspPlugin.GetLongValue(ref friendList[i], ref friendListString))
            {
                return;
            }
        }

        Debug.Log("NomadEXRH_GetFriendListPlayedGameRes : " + result);
        _hspPlugin.resHandler.GetFriendListPlayedGameRes(result, friendList);
    }

    public void NomadEXRH_GetUserMutualRelationRes(string userMutualRelationString)
    {
        if (null == _hspPlugin.resHandler)
        {
            return;
        }

        int result = 0;
        if (false == HspPlugin.GetIntValue(ref result, ref userMutualRelationString))
        {
            return;
        }

        int isFriend = 0;
        int isStranger = 0;
        // isFriend and then isStranger are read as raw ints and handed on without conversion to
        // bool.
        if (false == HspPlugin.GetIntValue(ref isFriend, ref userMutualRelationString))
        {
            return;
        }

        if (false == HspPlugin.GetIntValue(ref isStranger, ref userMutualRelationString))
        {
            return;
        }

        Debug.Log("NomadEXRH_GetUserMutualRelationRes : " + result);
        _hspPlugin.resHandler.GetUserMutualRelationRes(result, isFriend, isStranger);
    }

    public void NomadCGPRH_RequestPromotionRes(string cgpConnectInfoString)
    {
        if (null == _hspPlugin.resHandler)
        {
            return;
        }

        int result = 0;
        if (false == HspPlugin.GetIntValue(ref result, ref cgpConnectInfoString))
        {
            return;
        }

        // The promotion connection details are parsed by the CGPConnectInfo constructor from the
        // string after the result.
        HspPlugin.CGPConnectInfo cgpConnectInfo = new HspPlugin.CGPConnectInfo(cgpConnectInfoString);
        Debug.Log("NomadCGPRH_RequestPromotionRes : " + result);
        _hspPlugin.resHandler.RequestPromotionRes(result, cgpConnectInfo);
    }

    public void NomadCGPRH_RequestSingleGameRewardCompletedRes(string resString)
    {
        if (null == _hspPlugin.resHandler)
        {
            return;
        }

        int result = 0;
        if (false == HspPlugin.GetIntValue(ref result, ref resString))
        {
            return;
        }

        Debug.Log("NomadCGPRH_RequestSingleGameRewardCompletedRes : " + result);
        _hspPlugin.resHandler.RequestSingleGameRewardCompletedRes(result);
    }

    public void NomadPaymentRH_PurchaseRes(string resString)
    {
        if (null == _hspPlugin.resHandler)
        {
            return;
        }

        int result = 0;
        // Only a result code is delivered for a purchase. Any product data is not part of this
        // message.
        if (false == HspPlugin.GetIntValue(ref result, ref resString))
        {
            return;
        }

        Debug.Log("NomadPaymentRH_PurchaseRes : " + result);
        _hspPlugin.resHandler.PurchaseRes(result);
    }

    public void NomadPaymentRH_RequestUndeliveredProductsRes(string resString)
    {
        if (null == _hspPlugin.resHandler)
        {
            return;
        }

        int result = 0;
        if (false == HspPlugin.GetIntValue(ref result, ref resString))
        {
            return;
        }

        int undeliveredCount = 0;
        // undeliveredCount sets how many strings follow. For example, a count of 2 reads two
        // strings into slots 0 and 1; a failed read on either drops the whole reply.
        if (false == HspPlugin.GetIntValue(ref undeliveredCount, ref resString))
        {
            return;
        }

        string[] resultUndeliveredProducts = new string[undeliveredCount];
        for (int i = 0; i < undeliveredCount; ++i)
        {
            if (false == HspPlugin.GetStringValue(ref resultUndeliveredProducts[i], ref resString))
            {
                return;
            }
        }

        Debug.Log("NomadPaymentRH_RequestUndeliveredProductsRes : " + result);
        _hspPlugin.resHandler.RequestUndeliveredProductsRes(result, resultUndeliveredProducts);
    }

    public void NomadPaymentRH_CheckUndeliveredProductsRes(string resString)
    {
        if (null == _hspPlugin.resHandler)
        {
            return;
        }

        int result = 0;
        if (false == HspPlugin.GetIntValue(ref result, ref resString))
        {
            return;
        }

        int value = 0;
        // A second int after the result code, passed on unchanged as value.
        if (false == HspPlugin.GetIntValue(ref value, ref resString))
        {
            return;
        }
        Debug.Log("NomadPaymentRH_CheckUndeliveredProductsRes : " + result);
        _hspPlugin.resHandler.CheckUndeliveredProductsRes(result, value);
    }

    /// <summary>
    /// UI notification callbacks check notiHandler, not resHandler, so they are delivered whether
    /// or not a response handler is set.
    /// </summary>
    public void NomadUINH_OnLogin(string ticketString)
    {
        if (null == _hspPlugin.notiHandler)
        {
            return;
        }

        string ticket = string.Empty;
        // The ticket is the notification's only field and is read as a string.
        if (false == HspPlugin.GetStringValue(ref ticket, ref ticketString))
        {
            return;
        }
        Debug.Log("NomadUINH_OnLogin");
        _hspPlugin.notiHandler.OnLogin(ticket);
    }

    /// <summary>
    /// Notifications without a payload take no argument and only forward the event after the
    /// handler check.
    /// </summary>
    public void NomadUINH_OnLoginFailed()
    {
        if (null == _hspPlugin.notiHandler)
        {
            return;
        }
        Debug.Log("NomadUINH_OnLoginFailed");
        _hspPlugin.notiHandler.OnLoginFailed();
    }

    public void NomadUINH_BeforeLogout()
    {
        if (null == _hspPlugin.notiHandler)
        {
            return;
        }
        Debug.Log("NomadUINH_BeforeLogout");
        _hspPlugin.notiHandler.BeforeLogout();
    }

    public void NomadUINH_OnChangedNickname(string nickNameString)
    {
        if (null == _hspPlugin.notiHandler)
        {
            return;
        }

        string nickName = string.Empty;
        // The new nickname is passed to the handler's OnChangedNickName after being read as a
        // single string.
        if (false == HspPlugin.GetStringValue(ref nickName, ref nickNameString))
        {
            return;
        }
        Debug.Log("NomadUINH_OnChangedNickname : " + nickName);
        _hspPlugin.notiHandler.OnChangedNickName(nickName);
    }

    public void NomadUINH_OnChangedPhoto(string photoNoString)
    {
        if (null == _hspPlugin.notiHandler)
        {
            return;
        }

        int photoNo = 0;
        // The photo number is read as an int and forwarded.
        if (false == HspPlugin.GetIntValue(ref photoNo, ref photoNoString))
        {
            return;
        }
        Debug.Log("NomadUINH_OnChangedPhoto : " + photoNo);
        _hspPlugin.notiHandler.OnChangedPhoto(photoNo);
    }

    public void NomadUINH_OnChangedTodaysWord(string todaysWordString)
    {
        if (null == _hspPlugin.notiHandler)
        {
            return;
        }

        string todaysWord = string.Empty;
        // The word is read as a single string and forwarded.
        if (false == HspPlugin.GetStringValue(ref todaysWord, ref todaysWordString))
        {
            return;
        }
        Debug.Log("NomadUINH_OnChangedTodaysWord : " + todaysWord);
        _hspPlugin.notiHandler.OnChangedTodaysWord(todaysWord);
    }

    /// <summary>
    /// Like the other payload-free notifications, this only logs and forwards once notiHandler is
    /// known to be set.
    /// </summary>
    public void NomadUINH_OnClose()
    {
        if (null == _hspPlugin.notiHandler)
        {
            return;
        }
        Debug.Log("NomadUINH_OnClose");
        _hspPlugin.notiHandler.OnClose();
    }

    public void NomadUINH_OnUserInteraction()
    {
        if (null == _hspPlugin.notiHandler)
        {
            return;
        }
        Debug.Log("NomadUINH_OnUserInteraction");
        _hspPlugin.notiHandler.OnUserInteraction();
    }

    public void NomadUINH_BeforeDeviceReset()
    {
        if (null == _hspPlugin.notiHandler)
        {
            return;
        }
        Debug.Log("NomadUINH_BeforeDeviceReset");
        _hspPlugin.notiHandler.BeforeDeviceReset();
    }

    public void NomadUINH_OnMappingHangameId()
    {
        if (null == _hspPlugin.notiHandler)
        {
            return;
        }
        Debug.Log("NomadUINH_OnMappingHangameId");
        _hspPlugin.notiHandler.OnMappingHangameId();
    }

    /// <summary>
    /// Handled the same way: a null handler drops the event, and otherwise OnShow is called after
    /// logging.
    /// </summary>
    public void NomadUINH_OnShow()
    {
        if (null == _hspPlugin.notiHandler)
        {
            return;
        }
        Debug.Log("NomadUINH_OnShow");
        _hspPlugin.notiHandler.OnShow();
    }
}

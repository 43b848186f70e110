// Stands in for the Java classes reached through AndroidJavaClass/AndroidJavaObject: the sign-in service's activity and the store bridge.
using System;
using System.Collections.Generic;
using UnityEngine;

// The Java side's UnitySendMessage: a message to the object of that name, delivered on its next Update.
public class JavaMessages : MonoBehaviour
{
	readonly List<string[]> m_queue = new List<string[]>();

	public static void Send(string objectName, string method, string arg)
	{
		GameObject go = GameObject.Find(objectName);
		if (go == null) return;
		JavaMessages q = go.GetComponent<JavaMessages>();
		if (q == null) q = go.AddComponent<JavaMessages>();
		q.m_queue.Add(new string[] { method, arg });
	}

	void Update()
	{
		string[][] due = m_queue.ToArray();
		m_queue.Clear();
		foreach (string[] m in due) gameObject.SendMessage(m[0], m[1]);
	}
}

// The sign-in service. Replies use the service's layout: each field ends in '$'; a string is "<length>$<text>$".
// Settings: HSP_MEMBER_NO (default 1001), HSP_LAUNCHING_STATE (default 0, ok), GAME_SERVER_HOST (default the game's own server name, reached through http_proxy).
[JavaClass("com.nhncorp.hspplugin.HspPluginActivity")]
public static class HspPluginActivity
{
	static string s_callback;
	static bool s_started, s_loggedIn;

	static string Env(string name, string def) { string v = Environment.GetEnvironmentVariable(name); return string.IsNullOrEmpty(v) ? def : v; }
	static string Host { get { return Env("GAME_SERVER_HOST", "game.rhythm.example"); } }
	static string Str(string s) { return s.Length + "$" + s + "$"; }

	public static void hspStartup(int gameNo, string gameId, string gameVersion, string launchingServerUrl, string marketInfo, string locale, int storeId, string cbGameObject)
	{
		s_callback = cbGameObject;
		s_started = true;
		s_loggedIn = false;
		JavaMessages.Send(s_callback, "NomadRH_InitializeRes", "true$");
	}

	public static void hspShutdown() { s_started = s_loggedIn = false; }

	public static bool hspLogin()
	{
		if (!s_started) return false;
		s_loggedIn = true;
		JavaMessages.Send(s_callback, "NomadUINH_OnLogin", Str(hspGetTicket()));
		return true;
	}

	public static bool hspTryAutoLogin() { return false; }
	public static bool hspSuspend() { return true; }
	public static bool hspResume() { return true; }
	public static string hspGetTicket() { return s_loggedIn ? "ticket-" + hspGetMemberNo() : ""; }
	public static string hspGetVersion() { return "1.2.8"; }
	public static long hspGetMemberNo() { long n; return long.TryParse(Env("HSP_MEMBER_NO", "1001"), out n) ? n : 1001; }
	public static int hspGetMemberAge() { return 20; }
	// HSPState: 0 not initialized, 1 online, 3 offline.
	public static int hspGetUserState() { return !s_started ? 0 : s_loggedIn ? 1 : 3; }
	public static int hspGetLaunchingState() { int n; return int.TryParse(Env("HSP_LAUNCHING_STATE", "0"), out n) ? n : 0; }
	public static bool hspIsCracked() { return false; }
	public static string hspGetDeviceUniqueId() { return iPhoneSettings.uniqueIdentifier; }

	// GAMESVR is host:port (the game prefixes "http://").
	public static string hspGetLaunchingServerInfo(string key)
	{
		switch (key)
		{
			case "GAMESVR": return Host;
			case "downloadUrl": return "http://" + Host + "/download";
			case "maintenanceInfoUrl": return "http://" + Host + "/maintenance";
		}
		return "";
	}

	public static bool hspLaunchDefaultPage() { return true; }
	public static bool hspLaunchMyInfoPage() { return true; }
	public static bool hspLaunchUserInfoPage(long user) { return true; }
	public static bool hspLaunchFriendsPage() { return true; }
	public static bool hspLaunchMessagesPage() { return true; }
	public static bool hspLaunchGamePlusPage() { return true; }
	public static bool hspLaunchAchievementsPage() { return true; }
	public static bool hspLaunchRankingsPage() { return true; }
	public static bool hspLaunchFAQPage() { return true; }
	public static bool hspLaunchNoticePage() { return true; }
	public static bool hspLaunchAddFriendsPage() { return true; }
	public static bool hspLaunchCustomerCenterPage() { return true; }
	public static bool hspLaunchWebView(string title, string url) { return true; }
	public static bool hspPostRankingScore(int factor, double score) { return true; }
	public static bool hspUnlockAchievement(string achievement) { return true; }
	public static bool hspReportGameMetaInfo(string type, string[] keys, string[] values) { return true; }
	public static bool hspReportInflowStep(int step) { return true; }
	public static bool hspReportConnectedInfo() { return true; }
	public static bool hspSendPacket(long user, int type, byte[] packet) { return true; }
	public static bool hspAddUserListToRelations(int type, long[] users) { return true; }
	public static bool hspRegisterDeviceToken(string token) { return true; }
	public static bool hspGetLaunchingServerInfoMap(string launchingServerUrl) { return true; }
	public static bool hspGetErrorPageUrl(int errorCode, string launchingServerUrl) { return true; }
	public static bool hspGetAchieveInfoList() { return true; }
	public static bool hspCheckAchieveList(long user, string[] ids) { return true; }
	public static bool hspGetAchieveTotalPoint(long user) { return true; }
	public static bool hspGetRankingInfoList() { return true; }
	public static bool hspGetRankingScoreList(long user, int rankingPeriod, int[] factors) { return true; }
	public static bool hspGetRankingTable(int rankingPeriod, int factor, int offset, int count) { return true; }
	public static bool hspGetRankingTable(int rankingType, int rankingPeriod, int factor, int offset, int count) { return true; }
	public static bool hspGetRelations(int type, int offset, int count) { return true; }
	public static bool hspGetUserProfile(long user) { return true; }
	public static string hspGetUserPhoto(long user, int slotNum, bool thumbnail) { return ""; }
	public static string hspGetUserPhotoMetaInfo(long user) { return ""; }
	public static bool hspGetGameUserData(long user) { return true; }
	public static bool hspSetGameUserData(string userData) { return true; }
	public static bool hspGetNewMessageCount() { return true; }
	public static bool hspGetNewNoticeCount() { return true; }
	public static bool hspGetUserMutualRelation(long user) { return true; }
	public static bool hspGetFriendListPlayedGame(int offset, int count) { return true; }
	public static bool hspCgp_RequestPromotion() { return true; }
	public static bool hspCgp_LaunchPromotionPage() { return true; }
	public static string hspCgp_GetPromotionInfo() { return ""; }
	public static bool hspCgp_RequestSingleGameRewardCompleted() { return true; }
	public static bool hspCgp_ReportImpression() { return true; }
	public static bool hspPayment_Purchase(string productId) { return true; }
	public static bool hspPayment_RequestUndeliveredProduct() { return true; }
	public static bool hspPayment_CheckUndeliveredProduct() { return true; }
}

// The store's billing bridge: every request answers cancelled (flagProcess -1) unless a test set IABAndroid.TestPurchaseResult (it pays one request).
[JavaClass("com.daltaria.activity.TBridge")]
public class TBridge
{
	public int recvMethodErrH, recvMethodErrL, flagProcess;
	public string recvMethodValue = "";

	public TBridge(string appID, string ip, int port) { }

	public bool Initialize() { return true; }
	public bool jcallPopPurchaseDlg1(string pID) { return Answer(); }
	public bool jcallPopPurchaseDlg2(string pID, string pName) { return Answer(); }
	public bool jcallPopPurchaseDlg3(string pID, string pName, string tID) { return Answer(); }
	public bool jcallPopPurchaseDlg4(string pID, string pName, string tID, string info) { return Answer(); }
	public bool jcallSendItemAuth(string pID) { return Answer(); }
	public bool jcallSendItemWhileAuth() { return Answer(); }
	public bool jcallSendItemUse(string pID) { return Answer(); }
	public bool Release() { return true; }

	bool Answer()
	{
		string paid = IABAndroid.TakePaid();
		flagProcess = paid != null ? 1 : -1;
		recvMethodValue = paid ?? "";
		return true;
	}
}

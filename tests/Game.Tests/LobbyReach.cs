using System;
using System.Collections.Generic;
using System.Net.Http;
using UnityEngine;

// TEMPORARY: reaches the Lobby without the intro (fills what the intro would), until World.ToLobby lands on main;
// then Lobby.Open becomes World.ToLobby and this file goes.
static class Scratch
{
	static string Post(string page, long member, params string[] kv)
	{
		var h = new HttpClientHandler { Proxy = new System.Net.WebProxy(Environment.GetEnvironmentVariable("http_proxy")), UseProxy = true };
		var c = new HttpClient(h);
		var d = new Dictionary<string, string> { { "memberNo", member.ToString() }, { "udid", "" } };
		for (int i = 0; i + 1 < kv.Length; i += 2) d[kv[i]] = kv[i + 1];
		return c.PostAsync(GameDefine.SERVER_URL + page, new FormUrlEncodedContent(d)).Result.Content.ReadAsStringAsync().Result;
	}
	public static long ToLobby()
	{
		long m = World.Begin("ImageLoader");
		GameDefine.g_musicList = new MusicDataList();
		GameDefine.g_goPatcher = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("Common/PrefPatcher", typeof(GameObject)));
		GameDefine.g_goPatcher.name = "goPatcher"; UnityEngine.Object.DontDestroyOnLoad(GameDefine.g_goPatcher); GameDefine.g_goPatcher.GetComponent("Patcher");
		string nick = "T" + m;
		Post(GameDefine.PAGE_USER_JOIN, m, "nick", nick);
		string[] l = Post(GameDefine.PAGE_USER_LOG_IN, m).Split(GameDefine.WEB_SPLITTER_0, StringSplitOptions.None);
		MyInfo info = MyInfo.instance;
		info.m_HSPMemberNo = m.ToString(); info.m_val[1] = nick; info.m_cash = int.Parse(l[4]) + int.Parse(l[5]); info.m_gem = int.Parse(l[6]);
		string[] s = Post("/o2jam_music_list.jsp", m, "storeID", "A").Split(GameDefine.WEB_SPLITTER_0, StringSplitOptions.None);
		for (int i = 0; i < int.Parse(s[15]); i++) GameDefine.g_musicList.Add(s[16 + i]);
		GameDefine.g_musicItemList.SetList(Post(GameDefine.PAGE_ITEM_LIST, m));
		GameDefine.g_myItemList.SetMyItemList(Post(GameDefine.PAGE_MY_ITEM_LIST, m));
		Config c = Config.instance;
		c.m_bFirst = true; c.m_gameDiffidulty = 0; c.m_curMusicSortTab = 0; c.m_curMusicSortDir = 0; c.m_curMusicListCategory = 0; c.m_curMusicListGenre = -1; c.m_lastListLocation = 0;
		GameDefine.g_textureBanner = new Texture2D[GameDefine.MAX_BANNER_COUNT];
		GameDefine.g_textureBanner[0] = new Texture2D(2, 2); GameDefine.g_textureBanner[1] = new Texture2D(2, 2);
		GameDefine.g_goClientMgr = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("Common/PrefClientMgr", typeof(GameObject)));
		GameDefine.g_goClientMgr.name = "goClientMgr";
		UnityEngine.Object.DontDestroyOnLoad(GameDefine.g_goClientMgr);
		Player.RunUntil(() => World.Manager<LobbyMgr>() != null, 20);
		Player.Wait(1);
		return m;
	}
}
static class Lobby
{
	public static long Open() { return Scratch.ToLobby(); }
}

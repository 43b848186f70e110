using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Sends the game's requests to the game server: one method a request, each posting a form to
/// GameDefine.SERVER_URL + its page. The request is left in m_downLoader.m_www for the caller to
/// poll; the methods taking a DownLoader.delResult call it back with the reply instead.
/// </summary>
public class ClientMgr : MonoBehaviour
{
	public enum LOGIN
	{
		LOGIN_SUCCESS = 0,
	}

	public enum CONNECT_ID
	{
		HS_OK = 0,
	}

	public DownLoader	m_downLoader;
	public bool			m_bConnect = false;

	MyInfo				m_myInfo;

	/// <summary>
	/// Requests whose replies go to a callback. Update polls them, so they survive the object being
	/// switched off and on by Tools.PauseNetwork.
	/// </summary>
	class Waiting
	{
		public WWW m_www;
		public DownLoader.delResult m_del;
	}
	List<Waiting>		m_waiting = new List<Waiting>();

	void Awake()
	{
		m_myInfo = MyInfo.instance;

		GameObject goDownLoader = (GameObject)Instantiate(Resources.Load("Common/PrefDownLoader", typeof(GameObject)));
		goDownLoader.name = "ClientMgrDownloader";
		m_downLoader = (DownLoader)goDownLoader.GetComponent("DownLoader");
		goDownLoader.transform.parent = transform;
	}

	void Update()
	{
		for (int i = 0; i < m_waiting.Count; i++)
		{
			WWW www = m_waiting[i].m_www;
			if (www.error == null && !www.isDone)
				continue;

			DownLoader.delResult del = m_waiting[i].m_del;
			m_waiting.RemoveAt(i--);

			bool bSuccess = (www.error == null) && Tools.CheckValidPacket(www.text);
			del(bSuccess, (www.error == null) ? www.text : string.Empty);
		}
	}

	/// <summary>
	/// Posts memberNo and udid, then the given name and value pairs, to the page.
	/// </summary>
	WWW Send(string page, params object[] fields)
	{
		WWWForm form = new WWWForm();
		form.AddField("memberNo", "" + m_myInfo.m_HSPMemberNo);
		form.AddField("udid", "" + m_myInfo.m_val[(int)MyInfo.ARG_VALUE.AV_UDID]);

		for (int i = 0; i + 1 < fields.Length; i += 2)
		{
			form.AddField((string)fields[i], System.Convert.ToString(fields[i + 1]));
		}

		m_downLoader.Download(GameDefine.SERVER_URL + page, form, -1);
		return m_downLoader.m_www;
	}

	void Send(DownLoader.delResult del, string page, params object[] fields)
	{
		Waiting w = new Waiting();
		w.m_www = Send(page, fields);
		w.m_del = del;
		m_waiting.Add(w);
	}

	string Val(MyInfo.ARG_VALUE seq)
	{
		return m_myInfo.m_val[(int)seq];
	}

	public void DoCheckDevice()
	{
		Send(GameDefine.PAGE_CHECK_DEVICE);
	}

	public void DoLogIn()
	{
		Send(GameDefine.PAGE_USER_LOG_IN, "email", Val(MyInfo.ARG_VALUE.AV_EMAIL), "pwd", Val(MyInfo.ARG_VALUE.AV_PW));
	}

	public void DoLogInQuick()
	{
		Send(GameDefine.PAGE_USER_QUICK_LOG_IN, "id", Val(MyInfo.ARG_VALUE.AV_ID));
	}

	public void DoJoin()
	{
		Send(GameDefine.PAGE_USER_JOIN, "email", Val(MyInfo.ARG_VALUE.AV_EMAIL), "nick", Val(MyInfo.ARG_VALUE.AV_ID), "pwd", Val(MyInfo.ARG_VALUE.AV_PW));
	}

	public void DoQuickJoin()
	{
		Send(GameDefine.PAGE_USER_QUICK_JOIN);
	}

	public void DoTransfer()
	{
		Send(GameDefine.PAGE_USER_TRANSFER, "id", Val(MyInfo.ARG_VALUE.AV_ID), "email", Val(MyInfo.ARG_VALUE.AV_EMAIL), "pwd", Val(MyInfo.ARG_VALUE.AV_PW));
	}

	public void DoFindPwd()
	{
		Send(GameDefine.PAGE_USER_FIND_PWD, "email", Val(MyInfo.ARG_VALUE.AV_EMAIL));
	}

	public void DoLogOut()
	{
		m_bConnect = false;
		Send(GameDefine.PAGE_USER_LOG_OUT);
	}

	public void DoUpdateMusicItemList()
	{
		Send(GameDefine.PAGE_ITEM_LIST);
	}

	/// <summary>
	/// With bApply the reply is not polled by the caller: it is put into GameDefine.g_myItemList here.
	/// </summary>
	public void DoUpdateMyItemList(bool bApply)
	{
		if (bApply)
			Send(OnMyItemList, GameDefine.PAGE_MY_ITEM_LIST);
		else
			Send(GameDefine.PAGE_MY_ITEM_LIST);
	}

	void OnMyItemList(bool bSuccess, string strPacket)
	{
		if (bSuccess)
			GameDefine.g_myItemList.SetMyItemList(strPacket);
	}

	public void DoCheckPlayable(int musicID, int key, int level)
	{
		Send(GameDefine.PAGE_CHECK_PLAY, "musicID", musicID, "key", key, "level", level);
	}

	public void DoBuyItem(MusicItem item)
	{
		Send(GameDefine.PAGE_BUY_ITEM, "itemID", item.m_strItemID, "musicID", item.m_musicID);
	}

	public void DoChangeCashToGem(int cash, int gem)
	{
		Send(GameDefine.PAGE_SHOP_CASH_TO_GEM, "cash", cash, "gem", gem);
	}

	public void DoPrepareRecharge(int itemID)
	{
		Send(GameDefine.PAGE_PREPARE_BUY_CASH, "itemID", itemID, "pgID", GameDefine.PG_ID);
	}

	public void DoRecharge(string strTID, bool bSuccess)
	{
		Send(GameDefine.PAGE_BUY_CASH, "tid", strTID, "result", bSuccess ? 1 : 0);
	}

	public void DoRegistGameResult(int musicID, int level, int key, int mode, int score, string gameID, int noteCount, int maxCombo, int rank, int perfect, string strLog)
	{
		Send(GameDefine.PAGE_USER_REGIST_GAME_RESULT, "musicID", musicID, "level", level, "key", key, "mode", mode, "score", score, "gameID", gameID,
			"noteCount", noteCount, "maxCombo", maxCombo, "rank", rank, "perfect", perfect, "log", strLog);
	}

	public void DoGetUserRanking(int musicID, int level, int key, int mode, int count)
	{
		Send(GameDefine.PAGE_MUSIC_RANKING, "musicID", musicID, "level", level, "key", key, "mode", mode, "count", count);
	}

	public void ChangePwd(DownLoader.delResult del, string strOldPwd, string strNewPwd)
	{
		Send(del, GameDefine.PAGE_USER_CHANGE_PWD, "oldPwd", strOldPwd, "pwd", strNewPwd);
	}

	/// <summary>
	/// Turns the account of strOldNick into a member with the e-mail, nickname and password in MyInfo.
	/// </summary>
	public void ChangeJoin(DownLoader.delResult del, string strOldNick)
	{
		Send(del, GameDefine.PAGE_USER_CHANGE_JOIN, "oldNick", strOldNick, "email", Val(MyInfo.ARG_VALUE.AV_EMAIL), "nick", Val(MyInfo.ARG_VALUE.AV_ID), "pwd", Val(MyInfo.ARG_VALUE.AV_PW));
	}

	public void GetDeviceMemberList(DownLoader.delResult del)
	{
		Send(del, GameDefine.PAGE_USER_GET_DEVICE_MEMBER_LIST);
	}
}

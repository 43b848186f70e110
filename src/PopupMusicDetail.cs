/*
 * Shows a music's detail page in place of the music list and loads its ranking. ShowDetail sends a
 * ranking request for the top three entries, shows the wait popup and sets the state that makes
 * Update poll the downloader each frame through CheckRankingInfo. ClosePopup swaps the two views
 * back and refreshes the music list.
 */
using UnityEngine;

public class PopupMusicDetail : MonoBehaviour {
	const int PMDS_NONE 			= -1;
	const int PMDS_GETTING_RANKING	= 1;
	public GameObject m_uiMusicList;
	public GameObject m_musicList;
	public UIScrollList	m_listBase;
	public MusicDetail m_musicDetail;

	LobbyMgr		m_lobbyMgr;
	ClientMgr		m_client;
	DownLoader		m_downLoader;
	int				m_musicID;
	int				m_level;
	int				m_key;
	int				m_mode;
	int				m_count;
	GameObject		m_prefCell;
	int				m_state = PMDS_NONE;
	int				m_showRankingCount = 3;
	// Use this for initialization
	void Start () {
	}

	void Init() {
		m_lobbyMgr 	= (LobbyMgr)GameObject.Find("Main Camera").GetComponent("LobbyMgr");
		m_client 	= Tools.GetClientMgr();
		m_downLoader = m_client.m_downLoader;
		// The detail cell is created once, and later calls reuse the same MusicDetail.
		if (m_prefCell == null) {
			m_prefCell = (GameObject)Resources.Load("SceneLobby/Prefabs/PopupMusicDetail/PrefMusicDetail");
			UIListItem cellItem = m_listBase.CreateItem(m_prefCell, 0);
			m_musicDetail = ((MusicDetail) cellItem.GetComponent("MusicDetail"));
		}
	}

	// Update is called once per frame
	void Update () {
 		switch(m_state) {
		case PMDS_GETTING_RANKING: 		CheckRankingInfo(); 	break;
		}
	}

	void SetState(int state) {
		m_state = state;
	}

	void CheckRankingInfo() {
		// On a download error the wait popup closes and polling stops without showing a rank.
		if (m_downLoader.m_www.error != null) {
			m_lobbyMgr.CloseWait();

			SetState(PMDS_NONE);
			return;
		}

		if (false ==  m_downLoader.m_www.isDone) {
			return;
		}

		// Polling stops before the reply is checked, so an invalid packet is dropped rather than
		// retried.
		SetState(PMDS_NONE);
		m_lobbyMgr.CloseWait();

		string strHtml = m_downLoader.m_www.text;
		if (!Tools.CheckValidPacket(strHtml)) {
			m_lobbyMgr.CloseWait();
			return;
		}

		m_musicDetail.ShowRank(strHtml);
	}

	public void ShowDetail(int musicID,int level,int key,int mode,int favorite) {
		Init();

		Tools.Activate(m_uiMusicList.transform,false);
		Tools.Activate(transform,true);

		m_musicID		= musicID;
		m_level			= level;
		m_key			= key;
		m_mode			= mode;
		m_client.DoGetUserRanking(m_musicID,m_level,m_key,m_mode,m_showRankingCount);
		m_lobbyMgr.ShowWait();

		SetState(PMDS_GETTING_RANKING);

		m_listBase.ScrollListTo(0);
		// The detail is filled at once, while the ranking arrives later through ShowRank.
		m_musicDetail.ShowDetail(m_musicID,m_level,m_key,m_mode,favorite);
	}

	public void ClosePopup() {
		Tools.Activate(transform,false);
		Tools.Activate(m_uiMusicList.transform,true);

		MusicListMgr mr = (MusicListMgr)m_musicList.GetComponent("MusicListMgr");
		mr.UpdateList();
	}
}

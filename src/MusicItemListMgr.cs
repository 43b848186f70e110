/*
 * Downloads the music shop's item list and rebuilds the scroll list from it. ShowList must run
 * first: it resolves the list and downloader and starts the request, and Update then polls until
 * the response ends. A valid reply replaces GameDefine.g_musicItemList before a coroutine rebuilds
 * the cells. A download error rebuilds from the list already held.
 */
using UnityEngine;
using System.Collections;

public class MusicItemListMgr : MonoBehaviour {
	public GameObject m_goList;
	UIScrollList m_list;
	ClientMgr m_client;
	DownLoader m_downLoader;
	public GameObject m_goNoMusic;

	bool m_bDownloadList;
	
	void Awake() {
		m_bDownloadList = false;
	}
	
	void Update() {
		if(m_bDownloadList) {
			CheckUpdateList();
		}
	}
	
	void CheckUpdateList() {
		// On a download error polling ends and the list already held is shown.
		if(m_downLoader.m_www.error != null) {
			m_bDownloadList = false;
			UpdateMusicList();
			return;
		}
		if(!m_downLoader.m_www.isDone) return;
		m_bDownloadList = false;
		
		string strBuffer = m_downLoader.m_www.text;
		UpdateMusicList(strBuffer);
	}
	
	public void ShowList() {
		
		m_goList = GameObject.Find("MusicItemtList");
		m_list = m_goList.GetComponent("UIScrollList") as UIScrollList;
		
		m_client = GameDefine.g_goClientMgr.GetComponent(typeof(ClientMgr)) as ClientMgr;
		m_downLoader = m_client.m_downLoader;
		
		m_client.DoUpdateMusicItemList();
		m_bDownloadList = true;
	}
	
	public void UpdateMusicList(string strBuffer) {
		// An invalid packet leaves both the stored list and the shown cells unchanged, and polling
		// has already stopped.
		if(!Tools.CheckValidPacket(strBuffer)) return;
		
		GameDefine.g_musicItemList.Init();
		GameDefine.g_musicItemList.SetList(strBuffer);
		UpdateMusicList();
	}
	
	public void UpdateMusicList() {
		StartCoroutine(UpdateList());
	}
	
	IEnumerator UpdateList() { // 리스트 보여주기
		int itemCount = GameDefine.g_musicItemList.m_list.Count;
		string strPref = "SceneShop/Prefabs/PrefMusicItemListCell";
		// 이미 리스트에 객체가 들어 있으면 클리어 한다.
		if(m_list.Count > 0) m_list.ClearList(true);
		
		for(int seq = 0; seq < itemCount; seq++) {
			// Items are read from last to first. Any music ID already in g_myItemList is skipped,
			// so the indices passed to CreateItem can have gaps.
			MusicItem obj = GameDefine.g_musicItemList.GetAt(itemCount - seq - 1);
			if(GameDefine.g_myItemList.FindByID(obj.m_musicID) != null) continue;
			
			UIListItem listItem = m_list.CreateItem(Resources.Load(strPref) as GameObject, seq);

			// 리스트 구성요소 가져오기
			MusicItemListCell cellObj = listItem.GetComponent(typeof(MusicItemListCell)) as MusicItemListCell;
			
			// After each cell the coroutine waits GameDefine.WAIT_TIME_CELL_0_01 seconds, which
			// spreads cell creation over frames.
			cellObj.Set(obj);
			//한프레임씩 건너띄게끔
			yield return new WaitForSeconds(GameDefine.WAIT_TIME_CELL_0_01);
		}
		
		// The empty-state object is shown when every item was skipped or the list had no items.
		if(m_list.Count > 0) {
			Tools.Activate(m_goNoMusic.transform, false);
		}
		else {
			Tools.Activate(m_goNoMusic.transform, true);
		}
		
		yield return null;
	}
}

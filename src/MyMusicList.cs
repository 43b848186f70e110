/*
 * Rebuilds a scroll list of the player's owned music, one cell per item in
 * GameDefine.g_myItemList, spreading cell creation over frames with a coroutine.
 */
using UnityEngine;
using System.Collections;



public class MyMusicList : MonoBehaviour {
	public GameObject		m_goNoMusic;
	public GameObject		m_goList;
	UIScrollList			m_list;
	public SpriteText		m_txtMusicCount;//	할 수 있는 뮤직 수
	// Use this for initialization
	void Awake () {
		m_list		= (UIScrollList) m_goList.GetComponent("UIScrollList");
	}

	public void UpdateMusicList() {
		m_goNoMusic.GetComponent<SimpleSprite>().Hide(false);
		// Stops a build still in progress, so a rebuild never interleaves with an earlier one.
		StopAllCoroutines();
		StartCoroutine(UpdateList());
	}

	IEnumerator UpdateList() {
		int						itemCount		= GameDefine.g_myItemList.m_list.Count;
		// Shows the total item count, including items skipped below because their music ID has no
		// entry in g_musicList.
		m_txtMusicCount.Text	= itemCount.ToString();
		string					strPref			= "SceneLobby/Prefabs/MyInfo/PrefMyMusicListCell";
		if(m_list.Count > 0) {
			m_list.ClearList(true);
		}

		if(itemCount > 0) {
			m_goNoMusic.GetComponent<SimpleSprite>().Hide(true);
		} else {										//검색된 뮤직이 없을 때
			m_goNoMusic.GetComponent<SimpleSprite>().Hide(false);
		}


		for(int i = 0; i < itemCount ; ++i) {
			MusicItem	item	= GameDefine.g_myItemList.GetAt(i);
			MusicData obj 		= GameDefine.g_musicList.FindByID(item.m_musicID);
			if(obj == null)
				continue;
			UIListItem	listItem= m_list.CreateItem((GameObject)Resources.Load(strPref),i);
			MyMusicListCell		cellObj		= (MyMusicListCell)listItem.GetComponent("MyMusicListCell");
			cellObj.Set(obj);
			// Pauses between cells, so a list of 20 found items takes 20 waits to fill.
			yield return new WaitForSeconds(GameDefine.WAIT_TIME_CELL_0_01);
		}
		
		yield return null;
	}	
}

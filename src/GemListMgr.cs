/*
 * Fills the gem shop's scroll list with MAX_GEM_ITEM_COUNT cells. Each cell is built from the
 * shared gem prefab, texture Gem_<seq> and entry seq of GameDefine.g_gemItem. Existing items are
 * cleared first, and m_bInit makes a repeated Start return early.
 */
using UnityEngine;

public class GemListMgr : MonoBehaviour {
	public GameObject m_goList;
	
	UIScrollList m_list;
	bool m_bInit = false;
	
	GemListCell[] m_cellInfo = new GemListCell[GameDefine.MAX_GEM_ITEM_COUNT];

	void Start () {
		if(m_bInit) return;
		m_list = m_goList.GetComponent<UIScrollList>() as UIScrollList;
		
		// 이미 리스트에 객체가 들어 있으면 클리어 한다.
		if(m_list.Count > 0) m_list.ClearList(true);
		// 리스트 구성요소 가져오기
		string strTexture;
		for(int seq = 0; seq < GameDefine.MAX_GEM_ITEM_COUNT; seq++) {
			strTexture = "SceneShop/Textures/Gem_" + seq;
			
			UIListItem item = m_list.CreateItem(Resources.Load("SceneShop/Prefabs/PrefGemItem") as GameObject, seq);
			m_cellInfo[seq] = item.GetComponent("GemListCell") as GemListCell;
			m_cellInfo[seq].Set(GameDefine.g_gemItem[seq], Resources.Load(strTexture) as Texture2D);
		}
		
		m_bInit = true;
	}
}

/*
 * Sets up in-app billing and fills a scroll list with one cash cell per charge item. Awake
 * initialises IABAndroid and looks up the scene's event listener component. Start, which Unity
 * runs after Awake, builds the cells and hands that listener to each one, so the lookup in Awake
 * must succeed first.
 */
using UnityEngine;

public class CreditListMgr : MonoBehaviour {
	
	public GameObject m_goList;
	
	UIScrollList m_list;
	GameObject m_goListener;
	IABAndroidEventListener m_listener;
	bool m_bInit = false;
	
	CreditListCell[] m_cellInfo = new CreditListCell[GameDefine.MAX_CHARGE_ITEM_COUNT];

	void Awake() {
		if(m_bInit) return;
		
		string base64EncodedPublicKey = "YOUR_BASE64_ENCODED_PUBLIC_KEY";
		// Initialise the helper with our public key
		IABAndroid.init(base64EncodedPublicKey);
		
		m_goListener = GameObject.Find("IABAndroidEventListener");
		m_listener = m_goListener.GetComponent<IABAndroidEventListener>();
	}

	void Start () {
		m_list = m_goList.GetComponent<UIScrollList>() as UIScrollList;
		
		// 이미 리스트에 객체가 들어 있으면 클리어 한다.
		if(m_list.Count > 0) m_list.ClearList(true);
		
		// 리스트 구성요소 가져오기
		string strTexture;
		// Each index pairs the shared prefab with texture Cash_<seq> and entry seq of
		// GameDefine.g_cashItem, e.g. seq 2 loads Cash_2.
		for(int seq = 0; seq < GameDefine.MAX_CHARGE_ITEM_COUNT; seq++) {
			strTexture = "SceneShop/Textures/Cash_" + seq;
			UIListItem item = m_list.CreateItem(Resources.Load("SceneShop/Prefabs/PrefCashItem") as GameObject, seq);
			m_cellInfo[seq] = item.GetComponent("CreditListCell") as CreditListCell;
			m_cellInfo[seq].Set(GameDefine.g_cashItem[seq], Resources.Load(strTexture) as Texture2D, m_listener);
		}
		
		m_bInit = true;
	}
}

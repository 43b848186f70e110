/*
 * Shows one music item for sale. Awake spawns two rows of MAX_CIPHER digit sprites. Set fills the
 * background, price digits and unit sprite, plus the sale marker and original price when the price
 * is below the original. While m_state is IBS_NONE, a click opens the lobby's buy popup for the
 * item.
 */
using UnityEngine;

public class MusicItemListCell : MonoBehaviour {

	const int MAX_CIPHER = 7;
	
	const int IBS_NONE	= -1;
	const int IBS_BUY_ITEM = 0;
	
	MusicItem m_item;
	public UIMusicList m_bg;
	public UIButton m_btnBuy;
	public PackedSprite m_spriteUnit;
	public SimpleSprite m_spriteSale;
	
	ClientMgr m_client;
	LobbyMgr m_lobbyMgr;
	
	int m_state;
	
	void Awake() {
		m_btnBuy.scriptWithMethodToInvoke = this;
		m_btnBuy.methodToInvoke = "OnClick";
		
		GameObject go;
		GameObject pref;
		pref = Resources.Load("Common/PrefNumDetailSmall", typeof(GameObject)) as GameObject;
		for(int seq = 0; seq < MAX_CIPHER; seq++) {
			go = Instantiate(pref) as GameObject;
			go.transform.parent = transform;
			// Slot x positions step 0.09 to the left per index, so slot 0 is rightmost and slot 6
			// leftmost. The original-price row uses a 0.063 step and 0.75 scale.
			go.transform.localPosition = new Vector3(1.471f - 0.09f * seq, 0.167f, -0.1f);
			go.name = "m_numPrice_" + seq;
			m_numPrice[seq] = go.GetComponent("PackedSprite") as PackedSprite;
			
			go = Instantiate(pref) as GameObject;
			go.transform.parent = transform;
			go.transform.localPosition = new Vector3(0.47f - 0.063f * seq, 0.229f, -0.1f);
			go.transform.localScale = new Vector3(0.75f, 0.75f, 1.0f);
			go.name = "m_numOriginPrice_" + seq;
			m_numOriginPrice[seq] = go.GetComponent("PackedSprite") as PackedSprite;
		}
	}
	
	void Start () {
		m_client = GameDefine.g_goClientMgr.GetComponent(typeof(ClientMgr)) as ClientMgr;
		m_lobbyMgr = GameObject.Find("Main Camera").GetComponent(typeof(LobbyMgr)) as LobbyMgr;
		SetState(IBS_NONE);
	}
	
	void SetState(int state) {
		m_state = state;
	}
	
	/// <summary>
	/// Both arrays are allocated with the instance, before Awake runs, so Awake can store the
	/// spawned sprites into them.
	/// </summary>
	PackedSprite[] m_numPrice = new PackedSprite[MAX_CIPHER];
	PackedSprite[] m_numOriginPrice = new PackedSprite[MAX_CIPHER];
	public void Set(MusicItem obj) {
		m_item = obj;
		
		MusicData data = GameDefine.g_musicList.FindByID(obj.m_musicID);
		m_bg.Set(data);
		
		int nMaxCipher = 0;
		int nDigit = 0;
		
		for(int seq = 0; seq < MAX_CIPHER; seq++) {
			m_numPrice[seq].Hide(true);
		}
		
		nMaxCipher = Tools.GetMaxCipher(m_item.m_price);
		
		int nSeq = 0;
		// The price digits fill the top nMaxCipher+1 slots. For example, if nMaxCipher is 2, slots
		// 4, 5 and 6 take digits 0, 1 and 2, and slots 0 to 3 stay hidden from the loop above.
		for(int seq = 0; seq <= nMaxCipher; seq++) {
			nSeq = MAX_CIPHER - nMaxCipher + seq - 1;
			nDigit = Tools.GetCipherNum(m_item.m_price, seq);
			m_numPrice[nSeq].PlayAnim(m_item.m_chargeType, nDigit);
			m_numPrice[nSeq].Hide(false);
		}
		
		int nUnitSeq = obj.m_chargeType % 10;
		m_spriteUnit.PlayAnim(nUnitSeq);
		
		if(m_item.m_price < m_item.m_originPrice) {
			// Sale 표시
			m_spriteSale.Hide(false);
			
			nMaxCipher = Tools.GetMaxCipher(obj.m_originPrice);
			// Unlike the price row, slot seq takes digit seq directly and is shown only while seq
			// is at most nMaxCipher, so the visible digits sit in the low, rightmost slots.
			for(int seq = 0; seq < MAX_CIPHER; seq++) {
				nDigit = Tools.GetCipherNum(obj.m_originPrice, seq);
				
				m_numOriginPrice[seq].PlayAnim(nUnitSeq, nDigit);
				if(nMaxCipher >= seq) {
					m_numOriginPrice[seq].Hide(false);
				}
				else {
					m_numOriginPrice[seq].Hide(true);
				}
				
			}
		}
		else {
			m_spriteSale.Hide(true);
			for(int seq = 0; seq < MAX_CIPHER; seq++) {
				m_numOriginPrice[seq].Hide(true);
			}
		}
	}

	public void OnClick() {
		if(!m_lobbyMgr.canClick(m_lobbyMgr.gameObject)) return;
		if(m_state != IBS_NONE) return;
		
		m_lobbyMgr.m_popupBuyItem.ShowPopup(m_item);
	}
}

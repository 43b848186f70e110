/*
 * Shows the detail panel for one music entry: its title image, genre, the player's best score for
 * the chosen key and level, up to three ranking rows and, for a paid entry the player does not yet
 * own, a price block with a buy button. Awake builds the digit sprites once. ShowDetail stores the
 * music ID, level, key and favorite and calls Refresh, which picks a detail mode from the charge
 * type and ownership, lays out the panel, draws the price through SetItem and draws the best
 * score. Refresh empties the rank text, so ShowRank's rows last only if it runs after the latest
 * Refresh. OnBuy opens the lobby's buy popup for the stored music ID.
 */
using UnityEngine;

public class MusicDetail : MonoBehaviour 
{
	private const int	MAX_TEXT_LAYER = 2;
	private const int	MAX_SHOW_RANK = 3;
	private const int	MAX_SCORE_CIPHER = 6;
	private const int	MAX_PRICE_CIPHER = 6;
	
	private const float	UI_W = 3.32f;
	private const float	UI_H_0 = 3.5f;
	private const float	UI_H_1 = 4.1f;
	
	// set music info
	private int	m_musicID;
	private int	m_level;
	private int	m_key;
	private int m_favorite;
	
	public	UIListItem	m_item;
	
	public PackedSprite m_bg;
	public GameObject m_uiDetail;

	public GameObject m_uiCharge;
	public GameObject m_btnBuy;
	public PackedSprite m_chargeType;
	public SimpleSprite m_uiSale;

	public UIMusicList m_musicTitleImg;
	public SpriteText m_txtGenre;
	
	private int m_detailMode;

	/// <summary>
	/// Filled in Awake. Slot 0 is the rightmost sprite, and ShowMyBestScore writes
	/// Tools.GetCipherNum(score, i) into slot i.
	/// </summary>
	private PackedSprite[] m_myBestScore = new PackedSprite[MAX_SCORE_CIPHER];
	
	public SpriteText[] m_txtRankID = new SpriteText[MAX_SHOW_RANK];
	public SpriteText[] m_txtRankPoint = new SpriteText[MAX_SHOW_RANK];
	
	// charge
	PackedSprite[] m_numPrice = new PackedSprite[MAX_PRICE_CIPHER];
	PackedSprite[] m_numOriginPrice = new PackedSprite[MAX_PRICE_CIPHER];

	void Awake()
	{
		//for my best score
		GameObject objPrefNum = (GameObject)Resources.Load("SceneResult/Prefab/PrefResultNum", typeof(GameObject));
		for(int i = 0; i < MAX_SCORE_CIPHER; i++)
		{
			GameObject objNum = (GameObject)Instantiate(objPrefNum);
			objNum.transform.parent = m_uiDetail.transform;
			// Slot 0 sits at x 0.64 and each higher slot steps 0.31 to the left, so slot 5 ends at
			// x -0.91.
			objNum.transform.localPosition = new Vector3(0.64f - (0.31f * i), 0.17f, -0.1f);
			m_myBestScore[i] = (PackedSprite)objNum.GetComponent("PackedSprite");
			m_myBestScore[i].SetSize(0.31f, 0.45f);
		}
		
		// for price
		GameObject objPrefDetailGem = (GameObject)Resources.Load("Common/PrefNumDetailBig", typeof(GameObject));
		GameObject objPrefDetailCash = (GameObject)Resources.Load("Common/PrefNumDetailSmall", typeof(GameObject));
		for(int i = 0; i < MAX_PRICE_CIPHER; i++)
		{
			GameObject objNum = (GameObject)Instantiate(objPrefDetailGem);
			objNum.transform.parent = m_uiCharge.transform;
			// Price slots step 0.15 to the left from x 0.42, so slot 5 is the leftmost at -0.33.
			// Original-price slots step 0.09 to the left from -0.75 on a higher row.
			objNum.transform.localPosition = new Vector3(0.42f - (0.15f * i), 0.26f, -0.1f);
			m_numPrice[i] = (PackedSprite)objNum.GetComponent("PackedSprite");
			
			objNum = (GameObject)Instantiate(objPrefDetailCash);
			objNum.transform.parent = m_uiCharge.transform;
			objNum.transform.localPosition = new Vector3(-0.75f - (0.09f * i), 0.48f, -0.1f);
			m_numOriginPrice[i] = (PackedSprite)objNum.GetComponent("PackedSprite");
		}
	}
	
	private void ShowMyBestScore()
	{
		GameRecord record = GameRecord.instance;
		// The shared GameRecord is pointed at this music before the best score for the stored key
		// and level is read from it.
		record.Init(m_musicID);
		
		int score = record.GetBestScore(m_key, m_level);

		bool bShowDigit = false;
		
		// Scans from the highest slot down. bShowDigit turns on at the first nonzero digit and
		// stays on, and slot 0 always shows. For example, if slots 5 to 0 get 0,0,4,0,5,0, then
		// slots 5 and 4 hide and slots 3 to 0 show 4,0,5,0.
		for(int i = 5; i >= 0; i--)
		{
			int digit = Tools.GetCipherNum(score, i);
			
			if(digit != 0 || i == 0)
			{
				bShowDigit = true;
			}
			
			m_myBestScore[i].Hide(!bShowDigit);
			
			if(!bShowDigit)
			{
				continue;
			}
			
			m_myBestScore[i].PlayAnim(2, digit);
		}
	}
	
	public void Refresh()
	{
		MusicData data = GameDefine.g_musicList.FindByID(m_musicID);

		m_musicTitleImg.Set(data);
		m_txtGenre.Text = data.m_musicGenre;

		// init show text
		for(int i = 0; i < MAX_SHOW_RANK; i++)
		{
			m_txtRankID[i].Text = string.Empty;
			m_txtRankPoint[i].Text = string.Empty;
		}
		
		// init detail mode
		switch(data.m_chargeType)
		{
		case 0:
			{
				m_detailMode = 0;
				break;
			}
		case 1:
			{
				MusicItemList list = GameDefine.g_myItemList;
				
				if(list.FindByID(data.m_musicID) == null)
				{
					m_detailMode = 1;
				}
				else
				{
					m_detailMode = 0;
				}
				
				break;
			}
		}
			
		m_bg.PlayAnim(m_detailMode);
		
		// need for popup button
		UIButton uiButton = (UIButton)m_btnBuy.GetComponent("UIButton");
		if(uiButton != null)
		{
			uiButton.methodToInvoke = "OnBuy";
			uiButton.scriptWithMethodToInvoke = this;
		}
		
		float dimH = 0.0f;
		
		switch(m_detailMode)
		{
		case 0: // normal
			{
		dimH = UI_H_0;
		
		m_uiDetail.transform.localPosition = new Vector3(0, 0.0f, 0.0f);
					
		Tools.Activate(m_uiCharge.transform, false);
		
				break;
			}
		case 1: // paid item
			{
		dimH = UI_H_1;
		
		// The paid mode moves the detail block 0.6 down while the charge block is active, then
		// draws the price.
		m_uiDetail.transform.localPosition = new Vector3(0, -0.6f, 0.0f);
					
		Tools.Activate(m_uiCharge.transform, true);
		
		SetItem();
		
				break;
			}
		}
		
		ShowMyBestScore();
	}
	
	public void ShowDetail(int musicID, int level, int key, int mode, int favorite)
	{
		m_musicID = musicID;
		m_level = level;
		m_key = key;
		
		m_favorite = favorite;

		Refresh();
	}
	
	void SetItem()
	{
		MusicItem item = GameDefine.g_musicItemList.FindByID(m_musicID);
		
		int maxCipher = 0;
		int digit = 0;
		int payMethod = item.m_chargeType;
		int seq = 0;
		
		// pay method
		m_chargeType.PlayAnim(payMethod);
		
		// draw price
		if(item.m_price < item.m_originPrice)
		{
			m_uiSale.Hide(false);
		
			// origin price
			maxCipher = Tools.GetMaxCipher(item.m_originPrice);
			
			for(int i = 0; i < MAX_PRICE_CIPHER; i++)
			{
				digit = Tools.GetCipherNum(item.m_originPrice, i);
				m_numOriginPrice[i].PlayAnim(payMethod, digit);
				
				// Slot i shows while i ≤ Tools.GetMaxCipher(originPrice). Higher slots still get a
				// digit but stay hidden.
				if(maxCipher >= i)
				{
					m_numOriginPrice[i].Hide(false);
				}
				else
				{
					m_numOriginPrice[i].Hide(true);
				}
			}
		}
		else
		{
			m_uiSale.Hide(true);
			
			for(int i = 0; i < MAX_PRICE_CIPHER; i++)
			{
				m_numOriginPrice[i].Hide(true);
			}
		}
		
		// All price slots are hidden first, so that only the slots the next loop re-shows remain
		// visible.
		for(int i = 0; i < MAX_PRICE_CIPHER; i++)
		{
			m_numPrice[i].Hide(true);
		}
		
		// price
		maxCipher = Tools.GetMaxCipher(item.m_price);
		
		for(int i = 0; i < MAX_PRICE_CIPHER; i++)
		{
			// get display cipher number
			digit = Tools.GetCipherNum(item.m_price, maxCipher - i);
			
			// get font seq
			seq = MAX_PRICE_CIPHER - i - 1;
			
			m_numPrice[seq].PlayAnim(payMethod, digit);
			
			if(maxCipher >= i)
			{
				m_numPrice[seq].Hide(false);
			}
		}
	}
	
	public void ShowRank(string strValue)
	{
		// Field 2 of the reply is the row count, and rows start at field 3. Each row is split
		// again, and its field 1 is shown as the ID while field 2 is formatted as the points.
		string[] pktVal = strValue.Split(GameDefine.WEB_SPLITTER_0, System.StringSplitOptions.None);

		int length = Tools.GetIntVal(pktVal[2]);

		// The count is capped at three. For example, a count of 10 fills text rows 0 to 2 from
		// fields 3, 4 and 5.
		if(length > MAX_SHOW_RANK)
		{
			length = MAX_SHOW_RANK;
		}
		
		for(int i = 0; i < length; i++)
		{
			string[] rankVal = pktVal[3 + i].Split(GameDefine.WEB_SPLITTER_1, System.StringSplitOptions.None);
			
			m_txtRankID[i].Text = rankVal[1];
			m_txtRankPoint[i].Text = Tools.FormatNumber(Tools.GetIntVal(rankVal[2]));
		}
	}
	
	public void OnBuy()
	{
		// Runs as the buy button's callback, which Refresh wires. The lobby is looked up on each
		// call and opens with the stored music ID.
		LobbyMgr lobby = (LobbyMgr)(GameObject.Find("Main Camera").GetComponent("LobbyMgr"));
		
		lobby.m_popupBuyItem.ShowPopup(m_musicID);
	}
}

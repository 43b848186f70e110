using UnityEngine;

public class PopupBuyItem : MonoBehaviour 
{
	private const int MAX_CIPHER = 8;
	
	public GameObject m_imgItem;
	
	private LobbyMgr	m_lobbyMgr;
	private ClientMgr	m_client;
	private DownLoader	m_downLoader;

	private MyInfo		m_myInfo;
	private MusicItem	m_item;
	
	private bool m_bOnBuying = false;
	
	private PackedSprite[] m_numHave = new PackedSprite[MAX_CIPHER];
	private PackedSprite[] m_numNeed = new PackedSprite[MAX_CIPHER];
	
	public PackedSprite	m_unitHave;
	public PackedSprite	m_unitNeed;
	
	void Awake()
	{
		m_myInfo = MyInfo.instance;
		
		m_lobbyMgr = (LobbyMgr)(GameObject.Find("Main Camera").GetComponent("LobbyMgr"));
		
		m_client = Tools.GetClientMgr();
		m_downLoader = m_client.m_downLoader;
		
		GameObject goNum;
		
		GameObject objPrefNum = (GameObject)Resources.Load("Common/PrefNumDetailSmall", typeof(GameObject));
		
		for(int i = 0; i < MAX_CIPHER; i++)
		{
			goNum = (GameObject)Instantiate(objPrefNum);
			goNum.transform.parent = transform;
			// Slot 0 is the rightmost digit at x 1.09, stepping 0.09 to the left. The balance row
			// sits at y 0.038 and the price row at -0.2.
			goNum.transform.localPosition = new Vector3(1.09f - (0.09f * i), 0.038f, -0.1f);
			
			m_numHave[i] = (PackedSprite)goNum.GetComponent("PackedSprite");
			
			goNum = (GameObject)Instantiate(objPrefNum);
			goNum.transform.parent = transform;
			goNum.transform.localPosition = new Vector3(1.09f - (0.09f * i), -0.2f, -0.1f);
			
			m_numNeed[i] = (PackedSprite)goNum.GetComponent("PackedSprite");
		}
		
		// The popup starts inactive until ShowPopup activates it.
		Tools.Activate(transform, false);
	}
	
	void Update()
	{
		if(m_bOnBuying)
		{
			CheckBuyItem();
		}
	}
	
	public void ShowPopup(MusicItem item)
	{
		m_bOnBuying = false;
		m_item = item;
		
		Tools.Activate(transform, true);
		
		Vector3 cameraPos = GameObject.Find("Main Camera").transform.position;
		
		transform.position = new Vector3(cameraPos.x, cameraPos.y, cameraPos.z + 2.0f);
		
		// Load
		MusicData musicData = GameDefine.g_musicList.FindByID(item.m_musicID);
		Tools.LoadListImage(m_imgItem, musicData.m_musicID);

		// draw
		int payMethod = m_item.m_chargeType;
	
		m_unitHave.PlayAnim(payMethod);
		m_unitNeed.PlayAnim(payMethod);
	
		int have = 0;
		
		// Charge type 1 shows the gem balance and type 2 the cash balance. Any other type shows a
		// balance of 0.
		switch(payMethod)
		{
		case 1:
			have = m_myInfo.m_gem;
			break;
		case 2:
			have = m_myInfo.m_cash;
			break;
		}

		DrawMoney(payMethod, have, m_item.m_price);
	}
	
	public void ShowPopup(int musicID)
	{
		m_item = GameDefine.g_musicItemList.FindByID(musicID);
		ShowPopup(m_item);
	}
	
	/// <summary>
	/// Both rows use the same rule: slot i gets Tools.GetCipherNum(value, i) and shows only while i
	/// ≤ Tools.GetMaxCipher(value), over at most 8 slots.
	/// </summary>
	public void DrawMoney(int payMethod, int have, int need)
	{
		int maxCipher = 0;
		int digit = 0;
		
		maxCipher = Tools.GetMaxCipher(have);
		
		for(int i = 0; i < MAX_CIPHER; i++)
		{
			digit = Tools.GetCipherNum(have, i);
			m_numHave[i].PlayAnim(payMethod, digit);
			if(maxCipher >= i)
			{
				m_numHave[i].Hide(false);
			}
			else
			{
				m_numHave[i].Hide(true);
			}
		}
		
		maxCipher = Tools.GetMaxCipher(need);
		
		for(int i = 0; i < MAX_CIPHER; i++)
		{
			digit = Tools.GetCipherNum(need, i);
			m_numNeed[i].PlayAnim(payMethod, digit);
			if(maxCipher >= i)
			{
				m_numNeed[i].Hide(false);
			}
			else
			{
				m_numNeed[i].Hide(true);
			}
		}
	}
	
	public void ClosePopup()
	{
		Tools.Activate(transform, false);
	}
	
	public void ClosePopupItemOK()
	{
		m_lobbyMgr.ShowError(4);
		Tools.Activate(transform, false);    
	}
	
	void ClosePopupItemFail(int errCode)
	{
		// Codes 5018 and 5019 go to ShowNotEnoughMoney with the code itself, and any other code
		// shows lobby error 6.
		if(errCode == 5018 ||
			errCode == 5019)
		{
			m_lobbyMgr.ShowNotEnoughMoney(errCode);
		}
		else
		{
			m_lobbyMgr.ShowError(6); 
		}
		Tools.Activate(transform, false); 	
	}
	
	public void BuyItem()
	{
		// Ignores presses while a request is pending. The flag set here is also what makes Update
		// start polling.
		if(m_bOnBuying == true)
		{
			return;
		}
		
		m_bOnBuying = true;
	
		m_client.DoBuyItem(m_item);

		m_lobbyMgr.ShowWait();
		
		m_bOnBuying = true;
	}

	void CheckBuyItem()
	{		 
		// The error is checked before isDone. On error, the wait indicator and popup close with no
		// message.
		if(m_downLoader.m_www.error != null)
		{			  
			m_lobbyMgr.CloseWait();
			m_bOnBuying = false;
			
			ClosePopup();
			return;	
		}
		
		if (m_downLoader.m_www.isDone == false)
		{
			return;
		}
		
		string	strValue = m_downLoader.m_www.text;
		
		if(!Tools.CheckValidPacket(strValue))
		{
			m_lobbyMgr.CloseWait();
			
			ClosePopup();
			return;	
		}
		
		m_lobbyMgr.CloseWait();
		
		string[] splitVal = strValue.Split(GameDefine.WEB_SPLITTER_0, System.StringSplitOptions.None);
		// Field 2 is the result code. On 0, fields 3, 4 and 5 hold owned cash, used cash and owned
		// gem. Otherwise the error code is in field 7.
		int CODE = Tools.GetIntVal(splitVal[2]);
		
		
		if(CODE == 0)
		{			
			int	ownCash = Tools.GetIntVal(splitVal[3]);
			int useCash = Tools.GetIntVal(splitVal[4]);
			int	ownGem = Tools.GetIntVal(splitVal[5]);

			// The stored cash is owned plus used. For example, replies of 100 and 20 store 120.
			m_myInfo.m_cash = ownCash + useCash;
			m_myInfo.m_gem = ownGem;
			
			m_client.DoUpdateMyItemList(true);
			
			ClosePopupItemOK();
		}
		else
		{
			int errCode = Tools.GetIntVal(splitVal[7]);
			
			ClosePopupItemFail(errCode);
		}	
	
		m_bOnBuying = false;
	}
}

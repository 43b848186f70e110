/*
 * Shows a confirmation popup before playing a paid track. Awake wires the buttons, builds two rows
 * of eight digit sprites and hides the popup. ShowPopup finds the track, takes the pay method and
 * price for the configured difficulty, and stores the negative price in Config as the pending gem
 * or cash change. It then draws the owned amount and the price digit by digit. OnOK stores the
 * track in Config.g_curMusicData and opens the start-game popup.
 */
using UnityEngine;
public class PopupPlay : MonoBehaviour 
{
	/// <summary>
	/// Digit sprites per number; sprite i sits 0.09 units left of sprite i-1.
	/// </summary>
	const int MAX_CIPHER = 8;

	public GameObject			m_imgItem;
	public PackedSprite			m_unitHave;
	public PackedSprite			m_unitNeed;

	LobbyMgr    				m_lobbyMgr;
	ClientMgr					m_client;
	DownLoader					m_downLoader;
	
	public UIButton				m_btnCancel; 
	public UIButton				m_btnOK; 
	
	int							m_musicID;	
	MyInfo						m_myInfo;
	MusicItem					m_item;
	Config						m_config;
	
	PackedSprite[]				m_numHave = new PackedSprite[MAX_CIPHER];
	PackedSprite[]				m_numNeed = new PackedSprite[MAX_CIPHER];
	
	void Awake()
	{
		m_myInfo = MyInfo.instance;
		
		m_lobbyMgr = (LobbyMgr)GameObject.Find( "Main Camera" ).GetComponent("LobbyMgr");
		m_config = Config.instance;

		m_btnCancel.methodToInvoke = "OnCancel"; 
		m_btnCancel.scriptWithMethodToInvoke = this;

		m_btnOK.methodToInvoke = "OnOK"; 
		m_btnOK.scriptWithMethodToInvoke = this;

		GameObject	goNum;
		GameObject	pref	= (GameObject)Resources.Load("Common/PrefNumDetailSmall", typeof(GameObject));

		for (int i=0; i<MAX_CIPHER; i++)
		{
			goNum = (GameObject)Instantiate(pref);
			goNum.transform.parent = transform;
			goNum.transform.localPosition = new Vector3(1.09f - 0.09f * i, 0.038f, -0.1f);
			m_numHave[i] = (PackedSprite)goNum.GetComponent("PackedSprite");
			
			goNum = (GameObject)Instantiate(pref);
			goNum.transform.parent = transform;
			goNum.transform.localPosition = new Vector3(1.09f - 0.09f * i, -0.2f, -0.1f);
			m_numNeed[i] = (PackedSprite)goNum.GetComponent("PackedSprite");
		}

		
		// The popup stays inactive until ShowPopup activates it.
		Close();
	}
	
	public void ShowPopup(int musicID)
	{
		
		m_musicID = musicID;
		m_item = GameDefine.g_musicItemList.FindByID(musicID);
		Tools.Activate(transform, true);
		Vector3	camPos = GameObject.Find( "Main Camera" ).transform.position;
		// Centred on the camera, 10 units further along z.
		transform.position = new Vector3( camPos.x, camPos.y , camPos.z + 10.0f );

	
		MusicData	data = GameDefine.g_musicList.FindByID(musicID);
		Tools.LoadListImage(m_imgItem, data.m_musicID);
		
		int		difficulty, payMethod, price, have;
		difficulty = m_config.m_gameDiffidulty;
		
		payMethod = data.m_payMetod[difficulty];
		price = data.m_price[difficulty];

		m_unitHave.PlayAnim(payMethod);
		m_unitNeed.PlayAnim(payMethod);
		
		have = 0;
		// Pay method 1 spends gems and 2 spends cash. Any other value leaves "have" at 0 and the
		// Config deltas unchanged.
		switch(payMethod)
		{
		case 1:
			have = m_myInfo.m_gem;
			m_config.m_deltaGem = -price;
			m_config.m_deltaCash = 0;
			break;
			
		case 2:
			have = m_myInfo.m_cash;
			m_config.m_deltaGem = 0;
			m_config.m_deltaCash = -price;
			break;			
		}

		int	cipher, digit;
		
		cipher = Tools.GetMaxCipher(have);
		for (int i=0; i<MAX_CIPHER; i++)
		{
			digit = Tools.GetCipherNum(have, i);
			m_numHave[i].PlayAnim(payMethod, digit);
			// Sprites up to index GetMaxCipher are shown and the rest hidden. Example: if
			// GetMaxCipher returns 2, sprites 0 to 2 are visible.
			if (cipher >= i)
				m_numHave[i].Hide(false);
			else
				m_numHave[i].Hide(true);
		}
			
		cipher = Tools.GetMaxCipher(price);
		for (int i=0; i<MAX_CIPHER; i++)
		{
			digit = Tools.GetCipherNum(price, i);
			m_numNeed[i].PlayAnim(payMethod, digit);
			if (cipher >= i)
				m_numNeed[i].Hide(false);
			else
				m_numNeed[i].Hide(true);
		}		
				
	}
	
	public void OnOK()
	{
		MusicData	data = GameDefine.g_musicList.FindByID(m_musicID);
		// The chosen track is handed to Config before the start dialog opens.
		m_config.g_curMusicData = data;

		PopupStartGame popupStartGame = Tools.GetPopupStartGame();
		popupStartGame.ShowDlg();
		Close();
	}

	public void OnCancel()
	{
		Close();
	}

	private void Close()
	{
		Tools.Activate(transform, false);
	}
}

/*
 * Popup that shows a song's start cost next to the player's balance in the matching currency.
 * Awake builds two rows of eight digit sprites, one under each m_uiMoney parent. ShowPopup stores
 * the song, reads the price and payment method for the current difficulty from Config, switches
 * both payment icons, and calls DrawMoney to set and hide the digits. Both buttons only close the
 * popup.
 */
using UnityEngine;

public class PopupStart : MonoBehaviour 
{
    private const int MAX_CIPHER = 8;

    public GameObject m_imgItem = null;

    private MusicData m_objMusic;

    private Config m_config;
    private MyInfo m_myInfo;

    public GameObject[] m_uiMoney = new GameObject[2];

    public PackedSprite[] m_uiPayMehod = new PackedSprite[2];

    /// <summary>
    /// Row 0 holds the balance digits and row 1 the price digits; column i is the 10^i place.
    /// </summary>
    private GameObject[,] m_goNumPrice = new GameObject[2, MAX_CIPHER];
    private PackedSprite[,] m_numPrice = new PackedSprite[2, MAX_CIPHER];

    private PopupStartGame m_popupStartGame = null;

	// Use this for initialization
	void Awake () 
	{
        InitUI();
	}
	
	// Update is called once per frame
	void Update () 
	{
	}

    void Close()
    {
        Tools.Activate(this.gameObject.transform, false);
    }

    void InitUI()
    {
        float fScale = 1.5f;
        float startX = 1.07f;
        float interval = 0.055f * fScale;

        for(int i = 0 ; i < MAX_CIPHER ; ++ i)
        {
            m_goNumPrice[0, i] = (GameObject)Instantiate(Resources.Load("Common/PrefNumCurrencyS"));
            m_goNumPrice[0, i].transform.parent = m_uiMoney[0].transform;
            // Column 0 sits rightmost at x 1.07, and each higher place moves 0.0825 (0.055 × 1.5)
            // to the left, so column 7 lands near 0.49.
            m_goNumPrice[0, i].transform.localPosition = new Vector3(startX - (i * interval), 0.035f, -0.1f);
            m_goNumPrice[0, i].transform.localScale = new Vector3(fScale, fScale, 1.0f);
            m_numPrice[0, i] = (PackedSprite)m_goNumPrice[0, i].GetComponent("PackedSprite");

            m_goNumPrice[1, i] = (GameObject)Instantiate(Resources.Load("Common/PrefNumCurrencyS"));
            m_goNumPrice[1, i].transform.parent = m_uiMoney[1].transform;
            m_goNumPrice[1, i].transform.localPosition = new Vector3(startX - (i * interval), -0.21f, -0.1f);
            m_goNumPrice[1, i].transform.localScale = new Vector3(fScale, fScale, 1.0f);
            m_numPrice[1, i] = (PackedSprite)m_goNumPrice[1, i].GetComponent("PackedSprite");
        }

        
    }

    void ShowPopup(MusicData obj, PopupStartGame popupStartGame)
    {
        m_popupStartGame = popupStartGame;

        Tools.Activate(this.gameObject.transform, true);

        m_objMusic = obj;

        Tools.LoadListImage(m_imgItem, m_objMusic.m_musicID);

        m_config = Config.instance;
        int gameLevel = m_config.m_gameDiffidulty;

        // The difficulty value indexes the per-level price and payment arrays directly.
        int price = m_objMusic.m_price[gameLevel];
        int payMethod = m_objMusic.m_payMetod[gameLevel];

        m_uiPayMehod[0].PlayAnim(payMethod);
        m_uiPayMehod[1].PlayAnim(payMethod);

        DrawMoney(price, payMethod);
        
    }

    void DrawMoney(int price, int payMethod)
    {
        m_myInfo = MyInfo.instance;
        int curMoney = 0;

        // Payment method 1 reads gems and 2 reads cash; any other value shows a balance of 0.
        if (payMethod == 1)	// gem
        {
            curMoney = m_myInfo.m_gem;
        }
        else if (payMethod == 2) // cash
        {
            curMoney = m_myInfo.m_cash;
        }

        int maxCipher = Tools.GetMaxCipher(curMoney);
        int digit = 0;

        for (int i = 0; i < MAX_CIPHER; i++)
        {
            digit = Tools.GetCipherNum(curMoney, i);
            m_numPrice[0, i].PlayAnim(2, digit);

            // Places up to the highest nonzero digit stay visible and higher ones are hidden. For
            // 1250 the top place is 3, so columns 0 to 3 show 0, 5, 2, 1 and columns 4 to 7 are
            // hidden. A value of 0 shows a single zero.
            if (maxCipher >= i)
            {
                m_numPrice[0, i].Hide(false);
            }
            else
            {
                m_numPrice[0, i].Hide(true);
            }
        }

        maxCipher = Tools.GetMaxCipher(price);

        for (int i = 0; i < MAX_CIPHER; i++)
        {
            digit = Tools.GetCipherNum(price, i);
            m_numPrice[1, i].PlayAnim(2, digit);

            if (maxCipher >= i)
            {
                m_numPrice[1, i].Hide(false);
            }
            else
            {
                m_numPrice[1, i].Hide(true);
            }
        }
    }

    public void OnClickCancel()
    {
        Close();
    }

    public void OnClickOK()
    {
        Close();
    }
}

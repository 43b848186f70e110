/*
 * Drives the purchase of one cash item from a shop list cell, as a small state machine polled each
 * frame by Update. Set stores the item, its texture and the billing listener and routes the buy
 * button to OnClick, which opens the confirm popup. StartBuyProcess registers the billing
 * callbacks, asks ClientMgr to prepare a recharge and enters RS_GET_INFO. CheckGetInfo reads the
 * transaction and product ids from the reply and launches the Android in-app purchase. Each
 * billing callback reports the outcome with DoRecharge and enters RS_RECHRAGE, and CheckRecharge
 * then updates the player's cash or shows a failure.
 */
using System;
using UnityEngine;

public class CreditListCell: MonoBehaviour
{
    /// <summary>
    /// RS_NONE is idle: Update polls nothing, and OnClick only accepts a tap in this state.
    /// </summary>
    const int RS_NONE = -1;
    const int RS_GET_INFO = 0;
    const int RS_RECHRAGE = 1;

    public CashItem m_item;
    private ClientMgr m_client;
    /// <summary>
    /// Shared downloader taken from ClientMgr; both check methods read its m_www, so they rely on
    /// it holding the reply to the request this cell just issued.
    /// </summary>
    private DownLoader m_downLoader;
    private MyInfo m_myInfo;

    private LobbyMgr m_lobbyMgr;
    public GameObject m_BG;
    public UIButton m_btnBuy;

    private IABAndroidEventListener m_iABListener;

    private int m_state = RS_NONE;
    void Start()
    {
        m_client    = (ClientMgr)GameDefine.g_goClientMgr.GetComponent("ClientMgr");
        m_downLoader = m_client.m_downLoader;
        m_myInfo    = MyInfo.instance;
        m_lobbyMgr  = (LobbyMgr)GameObject.Find("Main Camera").GetComponent("LobbyMgr");
    }
    void Update()
    {
        switch (m_state)
        {
            case RS_GET_INFO:
                CheckGetInfo();
                break;
            case RS_RECHRAGE:
                CheckRecharge();
                break;
        }
    }

    /// <summary>
    /// Must run before the button is tapped: OnClick, StartBuyProcess and the billing callbacks all
    /// use m_item and m_iABListener set here.
    /// </summary>
    public void Set(CashItem obj,Texture2D tex,IABAndroidEventListener listner)
    {
        m_iABListener = listner;
        m_item = obj;
        
        m_BG.renderer.material.mainTexture = tex;

        m_btnBuy.scriptWithMethodToInvoke = this;
        m_btnBuy.methodToInvoke = "OnClick"; 
    }

    private void SetState(int state)
    {
        m_state = state;
    }

 	/// <summary>
 	/// A network error or an invalid packet ends the flow silently in RS_NONE; while the request is
 	/// still loading it returns and is polled again next frame.
 	/// </summary>
 	private void CheckGetInfo()
	{
		if (null != m_downLoader.m_www.error)
		{
            SetState(RS_NONE);
            return;
		}

		if (false == m_downLoader.m_www.isDone)
		{
			return;
		}

       string text = m_downLoader.m_www.text;
       text = Tools.SafeTrim(text);
       if (false == Tools.CheckValidPacket(text))
       {
           SetState(RS_NONE); return;
       }

	   string[] strArr = text.Split(GameDefine.WEB_SPLITTER_0);
       m_item.m_strTID    = strArr[2];
       m_item.m_strPID    = strArr[3];

       // State is cleared before the purchase is launched, so Update stops reading this reply and
       // its ids are not processed twice.
       SetState(RS_NONE);
       IABAndroid.purchaseProduct(m_item.m_strPID);
    }

    /// <summary>
    /// Error and invalid-packet paths close the wait popup and show a failure notice. A valid reply
    /// is split into fields: field 2 is the result code and field 3 or 6 is read depending on it.
    /// </summary>
    private void CheckRecharge()
    {
		if (null != m_downLoader.m_www.error)
		{
            m_lobbyMgr.CloseWait();
            m_lobbyMgr.ShowNotice("충전에 실패하었습니다.");
            SetState(RS_NONE);
            return;
		}

        if (false == m_downLoader.m_www.isDone)
        {
            return;
        }

        string text = m_downLoader.m_www.text;

        if (false == Tools.CheckValidPacket(text))
        {
            m_lobbyMgr.CloseWait();
            m_lobbyMgr.ShowNotice("충전에 실패하었습니다.");
            SetState(RS_NONE);
            return;
        }

        // Polling stops and the wait popup closes before parsing, so every later branch leaves the
        // cell idle.
        SetState(RS_NONE);
        m_lobbyMgr.CloseWait();

        string[] strArr	= text.Split(GameDefine.WEB_SPLITTER_0);
        int	    result   = Tools.GetIntVal(strArr[2]);
        if ( 0 == result )
        {
            int cash        = Tools.GetIntVal(strArr[3]);                  

		    int cashBonus   = Tools.GetIntVal(strArr[4]);
		   
            // Cash is replaced, not added to: base 100 plus bonus 10 sets m_cash to 110.
            m_myInfo.m_cash = cash + cashBonus;
 
            PopupRechargeResult popup = (PopupRechargeResult)GameObject.Find("PopupRechargeResult").GetComponent("PopupRechargeResult");
            popup.ShowPopup();
        }
        else
        {
            // Field 6 holds the failure reason; the two codes below get their own not-enough-money
            // popup instead of the generic notice.
            int failReason = Tools.GetIntVal(strArr[6]);

            if (failReason == 5018 || failReason == 5019)   // 5018: MYCASH금액 부족 5019: 장기MYCASH금액 부족
            {
                m_lobbyMgr.ShowNotEnoughMoney(failReason);
                return;
            }

            string text2 = "충전에 실패하었습니다.\n";            
            m_lobbyMgr.ShowNotice(text2);
        }
    }

    public void OnClick()
    {
        if( m_state != RS_NONE )
            return; 
	    if (false == m_lobbyMgr.canClick(m_lobbyMgr.gameObject))
		{
			return;
		}

        // A tap only plays a sound and opens the confirm popup with this cell; nothing is sent to
        // the server yet.
        m_lobbyMgr.PlaySound(LobbySoundManager.LobbySound.LS_SUB);

        // 구매 확인 처리
        // 아이템 구매 처리 시작
        SetState(RS_NONE);
        GameDefine.g_popupBuyCashConfirm.ShowPopup(this);
    }

    public void StartBuyProcess()
    {
        // The callbacks are registered before the prepare request, so they are in place before a
        // purchase can be launched.
        m_iABListener.setReceiver_success(OnSuccess);
        m_iABListener.setReceiver_error(OnError);
        m_iABListener.setReceiver_cancel(OnCancel);

        m_client.DoPrepareRecharge(m_item.m_ID);
        SetState(RS_GET_INFO);
    }




    // 구글 빌링 관련 처리 
    public void OnSuccess(string value)
    {
        // Success reports true with the transaction id that CheckGetInfo stored, then polls the
        // recharge reply.
        UnityEngine.Debug.Log("############ Success : " + value);
        m_client.DoRecharge(m_item.m_strTID, true);
        SetState(RS_RECHRAGE);
    }
    public void OnError(string value)
    {
        UnityEngine.Debug.Log("############ Error : " + value);
        // Error and cancel both report false with the same transaction id and wait for the server
        // reply in the same way.
        m_client.DoRecharge(m_item.m_strTID, false);
        SetState(RS_RECHRAGE);
    }
    public void OnCancel(string value)
    {
        UnityEngine.Debug.Log("############ Cancel : " + value);
        m_client.DoRecharge(m_item.m_strTID, false);
        SetState(RS_RECHRAGE);
    }
    
}

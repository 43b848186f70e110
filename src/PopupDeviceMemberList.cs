/*
 * Lists the accounts the server links to this device and lets the player pick one to transfer.
 * ShowPopup requests the list with OnResult as the callback, and MakeList fills the scroll list
 * with one cell per member. OK either warns through PopupAskToMomo or asks PopupSelectedID to
 * confirm. A confirmed choice comes back through OnTransfer, which hands the ID to IntroMgr and
 * sets IS_TRANSFER. Cancel returns IntroMgr to the join type choice.
 */
using UnityEngine;

public class PopupDeviceMemberList : MonoBehaviour 
{
    ClientMgr               m_client;
    IntroMgr                m_introMgr;
    UIScrollList            m_list;
    UIButton                m_btnY;
    UIButton                m_btnN;

    int                     m_selectedIndex = -1;
    DeviceMemberList        m_memberList = new DeviceMemberList();

    public PopupSelectedID  m_popupSelectedID;
    public PopupAskToMomo   m_popupAskToMomo;

	// Use this for initialization
	void Start () 
	{
        SetControl();
	}

    /// <summary>
    /// Controls are wired here as well as in Start, so the fields are set even if this runs before
    /// Start.
    /// </summary>
    public void ShowPopup(IntroMgr mgr)
    {
        Tools.Activate( transform, true );
        SetControl();

        m_introMgr = mgr;
        m_client = Tools.GetClientMgr();
        m_list.ClearList( true );
        // The reply arrives later in OnResult, and the loading overlay stays up until then.
        m_client.GetDeviceMemberList( new DownLoader.delResult( OnResult ) );

        m_introMgr.ShowLoading(true);
    }

	void SetControl()
	{
        m_list = transform.FindChild("NickList").GetComponent<UIScrollList>();
        m_btnY = transform.FindChild("btnY").GetComponent<UIButton>();
        m_btnN = transform.FindChild("btnN").GetComponent<UIButton>();

        m_btnY.scriptWithMethodToInvoke = this;
        m_btnY.methodToInvoke = "OnOK";

        m_btnN.scriptWithMethodToInvoke = this;
        m_btnN.methodToInvoke = "OnCancel";
    }

    public void OnResult( bool bSuccess, string strPacket )
    {
        if( !bSuccess )
        {
            m_introMgr.ShowLoading(false);
            return;
        }

        string[] words = strPacket.Split( GameDefine.WEB_SPLITTER_0, System.StringSplitOptions.None );

        // A words[2] of "true", in any letter case, means words[4] holds the member list.
        if( words[2].ToLower() == "true" )
        {
            m_memberList.Set( words[4] );
            MakeList();
        }
        else
        {
            m_introMgr.ShowLoading(false);

            int nRetVal = Tools.GetIntVal(words[5]);
            // A code of 2004 in words[5] only hides the loading overlay. Any other code opens the
            // warning popup with the TOO_MUCH type.
            if (nRetVal != 2004)
            {
                m_popupAskToMomo.ShowPopup(PopupAskToMomo.SHOW_TYPE_TOO_MUCH);
            }
        }
    }

    void MakeList()
    {
        m_introMgr.ShowLoading(false);

        // The cell prefab is loaded once and instantiated once for each member. Each cell gets its
        // list index i.
        GameObject  go = Resources.Load( "Intro/Prefabs/prefDMCell" ) as GameObject;
        int iCount = m_memberList.GetCount();
        for( int i = 0; i < iCount; i++ )
        {
            UIListItem unit = m_list.CreateItem(go) as UIListItem;
            DeviceMemberCell cell = unit.GetComponent<DeviceMemberCell>();
            cell.Set((DeviceMember)m_memberList.m_list[i], this, i);
        }
    }

    public void OnOK()
    {
        UIListItem item = (UIListItem)m_list.SelectedItem;

        if( item == null ) return;

        DeviceMemberCell cell = item.GetComponent<DeviceMemberCell>();

        // A member flagged as already transferred opens the warning popup instead of the
        // confirmation.
        if( cell.m_obj.m_bTransfer == true )
        {
            m_popupAskToMomo.ShowPopup(PopupAskToMomo.SHOW_TYPE_TRANSFERED);
            return;
        }

        m_popupSelectedID.ShowPopup(cell.m_obj.m_strID, this);
    }

    public void OnTransfer()
    {
        UIListItem item = (UIListItem)m_list.SelectedItem;
        DeviceMemberCell cell = item.GetComponent<DeviceMemberCell>();
        m_introMgr.m_strTransferNick = cell.m_obj.m_strID;

        // IntroMgr's next Update sees IS_TRANSFER and opens the transfer popup for
        // m_strTransferNick.
        m_introMgr.SetState( IntroMgr.INTRO_STATE.IS_TRANSFER );
        CloseDlg();
    }

    public void OnCancel()
    {
        // IS_SELECT_JOIN_TYPE makes IntroMgr reopen the join type choice on its next Update.
        m_introMgr.SetState( IntroMgr.INTRO_STATE.IS_SELECT_JOIN_TYPE );
        CloseDlg();
    }

    public void CloseDlg()
    {
        Tools.Activate( transform, false );
    }

    public void OnSelectList( int seq )
    {
        m_selectedIndex = seq;
    }
}

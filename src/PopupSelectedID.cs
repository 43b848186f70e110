/*
 * A confirmation popup showing the member ID picked in PopupDeviceMemberList. OK calls the
 * parent's OnTransfer and then closes this popup. Cancel closes only this popup and leaves the
 * member list open.
 */
using UnityEngine;

public class PopupSelectedID : MonoBehaviour 
{
    UIButton     m_btnY;
    UIButton     m_btnN;
    SpriteText      m_txtID;
    PopupDeviceMemberList m_parent;

	void SetControl()
	{
        m_txtID = transform.FindChild("txtID").GetComponent<SpriteText>();
        m_btnY = transform.FindChild("btnY").GetComponent<UIButton>();
        m_btnN = transform.FindChild("btnN").GetComponent<UIButton>();

        m_btnY.scriptWithMethodToInvoke = this;
        m_btnY.methodToInvoke = "OnOK";

        m_btnN.scriptWithMethodToInvoke = this;
        m_btnN.methodToInvoke = "OnCancel";
    }

    public void ShowPopup( string strID, PopupDeviceMemberList parent )
    {
        Tools.Activate( transform, true );
        SetControl();
        m_parent = parent;
        m_txtID.Text = strID;
    }

    public void OnOK()
    {
        // The parent closes itself in OnTransfer, so both popups end up hidden.
        m_parent.OnTransfer();
        CloseDlg();
    }

    public void OnCancel()
    {
        CloseDlg();
    }

    public void CloseDlg()
    {
        Tools.Activate( transform, false );
    }
}

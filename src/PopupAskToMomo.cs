/*
 * A yes/no popup about a device member. Yes opens a web page whose query carries m_showType and
 * m_myInfo.m_val[0]; no hides the popup. ShowPopup activates the popup and wires both buttons by
 * method name before either can be pressed.
 */
using UnityEngine;

public class PopupAskToMomo : MonoBehaviour 
{
    /// <summary>
    /// PopupDeviceMemberList uses type 1 for a member already transferred, and type 2 when the
    /// member lookup is refused.
    /// </summary>
    public const int SHOW_TYPE_TRANSFERED = 1;
    public const int SHOW_TYPE_TOO_MUCH = 2;

    UIButton        m_btnY;
    UIButton        m_btnN;

    public int      m_showType;
    MyInfo          m_myInfo;
    void SetControl()
	{
        m_btnY = transform.FindChild("btnY").GetComponent<UIButton>();
        m_btnN = transform.FindChild("btnN").GetComponent<UIButton>();

        m_btnY.scriptWithMethodToInvoke = this;
        m_btnY.methodToInvoke = "OnOK";

        m_btnN.scriptWithMethodToInvoke = this;
        m_btnN.methodToInvoke = "OnCancel";
    }
    
    public void ShowPopup(int showType)
    {
        m_showType = showType;
        m_myInfo = MyInfo.instance;

        Tools.Activate( transform, true );
        SetControl();
    }

    public void OnOK()
    {
        string strURL = "http://support.example/analog/device.php?mode=" + m_showType + "&deviceid=" + m_myInfo.m_val[0];
        // OnOK leaves the popup open; only OnCancel closes it.
        Tools.ShowWebPage(strURL);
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

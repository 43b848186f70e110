/*
 * Handles HspPlugin UI notifications through IUINotificationHandler. A login caches the member
 * number through HSP.GetMemberNo, which starts patching, and marks HSP active. A failed login
 * reloads HSPIntro, and an upcoming logout loads Intro. The other notifications are ignored.
 */
using static HspPlugin;

public class O2JamUINotificationHandler : IUINotificationHandler
{
    public O2JamUINotificationHandler() 
    {
    }

    public void OnLogin(string ticket)
    {
        UnityEngine.Debug.Log("======================Ticket received");

        HSP hsp = Tools.GetHSP();
        hsp.GetMemberNo();
        hsp.m_bActive = true;
    }

    public void OnLoginFailed()
    {
        UnityEngine.Application.LoadLevel("HSPIntro");
    }


    public void BeforeLogout()
    {
        UnityEngine.Application.LoadLevel("Intro");
    }

    public void OnChangedNickName(string nickName)
    {
    }

    public void OnChangedPhoto(int photoNo)
    {
    }

    public void OnChangedTodaysWord(string todaysword)
    {
    }

    public void OnClose()
    {
    }

    public void OnUserInteraction()
    {
    }

    public void BeforeDeviceReset()
    {
    }

    public void OnMappingHangameId()
    {
    }

    public void OnShow()
    {
    }
}

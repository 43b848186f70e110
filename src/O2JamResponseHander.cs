/*
 * Receives HspPlugin result callbacks through IResponseHander. Only InitializeRes acts; every
 * other callback has an empty body, so those results are dropped. A successful plugin initialize
 * continues to the launch-state check in HSP.CheckClient, and a failed one reloads the HSPIntro
 * scene.
 */
using System.Collections.Generic;
using static HspPlugin;

public class O2JamResponseHander : IResponseHander
{
    public O2JamResponseHander() 
    {               
    }

    /// <summary>
    /// Called back after HspPluginController.Initialize in HSP.Init; the result decides between
    /// continuing and restarting.
    /// </summary>
    public void InitializeRes(bool result)
    {
        if (result)
        {
            HSP hsp = Tools.GetHSP();
            hsp.CheckClient();
        }
        else
        {
            // Reloads the splash scene, whose timer then loads Intro again.
            UnityEngine.Application.LoadLevel("HSPIntro");
        }
    }

    /// <summary>
    /// Suspend and resume results are ignored, so HSP.Suspend and HSP.Resume change m_bActive
    /// without waiting for them.
    /// </summary>
    public void ResumeRes(int status)
    {
    }

    public void SuspendRes(int status)
    {
    }

    public void PostRankingScoreRes(int status)
    {
    }
    
    public void UnlockAchievementRes(int status)
    {
    }

    public void SendPacketRes(int status)
    {
    }

    public void AddUserListToRelationsRes(int status, UserInfo[] userInfoList)
    {
    }

    public void ReceivePacket(long memberNo, int gameNo, int type, string message)
    {
    }

    public void RegisterDeviceTokenRes(int status)
    {
    }

    public void GetLaunchingServerInfoMapRes(int status, Dictionary<string, string> launchingServerInfoMap)
    {
    }

    public void GetErrorPageUrlRes(int status, string errorPageUrl)
    {
    }

    public void GetAchieveInfoListRes(int status, AchieveInfo[] achieveInfoList)
    {
    }

    public void CheckAchieveListRes(int status, bool[] achieveList)
    {
    }

    public void GetAchieveTotalPointRes(int status, int achieveTotalScore)
    {
    }

    public void GetRankingInfoListRes(int status, int repRankingFactor, string repRankingName, RankingInfo[] rankingInfoList)
    {
    }

    public void GetRankingScoreListRes(int status, RankingScore[] rankingScoreList)
    {
    }

    public void GetRankingTableRes(int status, RankingUser[] rankUserList)
    {
    }

    public void GetRelationsRes(int status, UserInfo[] userInfoList)
    {
    }

    public void GetUserProfileRes(int status, UserProfile userProfile)
    {
    }

    public void GetGameUserDataRes(int status, string gameUserData)
    {
    }

    public void SetGameUserDataRes(int status)
    {
    }

    public void GetNewMessageCountRes(int status, int meessageCount)
    {
    }

    public void GetNewNoticeCountRes(int status, int noticeCount)
    {
    }

    public void GetFriendListPlayedGameRes(int status, long[] memberNoList)
    {
    }

    public void GetUserMutualRelationRes(int status, int forwardRelationType, int backwardRelationType)
    {
    }

    public void RequestPromotionRes(int status, CGPConnectInfo cgpConnectInfo)
    {
    }

    public void RequestSingleGameRewardCompletedRes(int status)
    {
    }

    public void PurchaseRes(int status)
    {
    }

    public void RequestUndeliveredProductsRes(int status, string[] itemIdList)
    {
    }

    public void CheckUndeliveredProductsRes(int status, int remain)
    {

    }
}

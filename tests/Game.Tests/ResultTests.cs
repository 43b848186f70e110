using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The Result scene with the record a played song leaves: shown, registered, ranked.</summary>
public class ResultTests
{
	static ResultScript Result(int score, bool join)
	{
		World.ToLobby();
		if (!join) MyInfo.instance.m_HSPMemberNo = "9" + MyInfo.instance.m_HSPMemberNo;	// a member the server doesn't know
		Config.instance.m_gameKey = 2;
		Config.instance.m_gameDiffidulty = 2;
		Config.instance.g_curMusicData = GameDefine.g_musicList.FindByID(1002);
		Record(score);
		Application.LoadLevel("Result");
		Player.Frame();
		return World.Manager<ResultScript>();
	}

	static void Record(int score)
	{
		GameRecord r = GameRecord.instance;
		r.Init(1002);
		r.m_score = score; r.m_maxCombo = 12; r.m_Jam_0Count = 11; r.m_Jam_1Count = 1; r.m_MissCount = 2; r.m_rank = 11; r.m_maxNoteCount = 14;
	}

	// The number a row of digit sprites shows, highest digit first, hidden ones left out.
	static int Shown(GameObject[] digits)
	{
		string s = string.Concat(digits.Reverse().Select(d => d.GetComponent<PackedSprite>()).Where(p => !p.IsHidden()).Select(p => p.AnimFrame));
		return int.Parse(s);
	}

	[Fact]
	public void TheResultIsShownRegisteredAndRanked()
	{
		ResultScript result = Result(987654, true);
		int gems = MyInfo.instance.m_gem - GameRecord.instance.m_gemMoney;
		Player.Wait(3);
		Assert.Equal(987654, Shown(result.m_numScore));
		Assert.Equal(987654, Shown(result.m_numBestScore));
		Assert.Equal(12, Shown(result.m_numMaxCombo));
		Assert.Equal(11, Shown(result.m_numJam_0));
		Assert.Equal(2, Shown(result.m_numMiss));
		Assert.Equal(11, result.m_rank.GetComponent<PackedSprite>().AnimFrame);
		// the server's reply: gems won (score / 100) and the top player of the chart, this one
		string nick = MyInfo.instance.m_val[(int)MyInfo.ARG_VALUE.AV_ID];
		Assert.Equal(9876, Shown(result.m_numGemMoney));
		Assert.Equal(gems + 9876, MyInfo.instance.m_gem);
		Assert.Equal(nick, result.m_txtRanker.Text);
		Assert.Equal(987654, GameRecord.instance.GetBestScore());

		ClientMgr client = Tools.GetClientMgr();
		client.DoGetUserRanking(1002, 2, 2, 0, 3);
		Player.RunUntil(() => client.m_downLoader.m_www.isDone, 1);
		Assert.Equal("1##" + nick + "##987654", client.m_downLoader.m_www.text.Split(GameDefine.WEB_SPLITTER_0)[3]);
		Assert.Empty(Player.Errors);

		Player.Command("send Main Camera Retry");
		Assert.True(Player.RunUntil(() => World.Manager<LoadingMgr>() != null, 1));
	}

	[Fact]
	public void AFailedRegistrationIsSentAgainByOK()
	{
		ResultScript result = Result(4321, false);		// the server knows no account: it refuses
		Player.Wait(1);
		Assert.Equal(1f, GameObject.Find("PopupError").transform.localScale.x);
		Assert.Null(GameObject.Find("Main Camera/m_popupWaiting"));
		Assert.Equal(0, GameRecord.instance.m_gemMoney);

		MyInfo.instance.m_val[(int)MyInfo.ARG_VALUE.AV_ID] += "r";		// its account made, under a nickname of its own
		Tools.GetClientMgr().DoJoin();
		Player.Wait(0.1f);
		Player.Command("click PopupError/m_goBtnOK");
		Player.Wait(1);
		Assert.Equal(43, GameRecord.instance.m_gemMoney);
		Assert.Equal(0f, GameObject.Find("PopupError").transform.localScale.x);
	}
}

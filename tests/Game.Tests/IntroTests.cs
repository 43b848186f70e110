using System;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>The Intro scene: sign-in, patch, device check, account, log in, on to the Lobby.</summary>
public class IntroTests
{
	static bool Shown(string path)
	{
		GameObject g = GameObject.Find(path);
		return g != null && g.transform.localScale.x != 0;
	}

	static void IntroReady()
	{
		Assert.True(Player.RunUntil(() => World.Manager<HSPIntroMgr>() != null && World.Manager<HSPIntroMgr>().m_bInit, 10));
	}

	/// <summary>PopupError shows message n; its OK is tapped.</summary>
	static void ErrorThenOK(int n)
	{
		Assert.True(Player.RunUntil(() => Shown("PopupError"), 5));
		PopupError error = Tools.GetPopupError();
		Assert.Equal(error.m_txtTitles[n], error.m_uiTitle.Text);
		Player.Command("click PopupError/m_goBtnOK");
		Assert.False(Shown("PopupError"));
	}

	static void FindPwd(string email)
	{
		Assert.True(Player.RunUntil(() => GameObject.Find("PopupOldAccount") != null, 1));
		Player.Command("click PopupOldAccount/m_btnFindPWD");
		Player.Frame();
		World.Type("PopupFindPwd/m_txtID", email);
		Player.Command("click PopupFindPwd/m_btnOK");
	}

	static string Nick { get { return MyInfo.instance.m_val[(int)MyInfo.ARG_VALUE.AV_NICK]; } }

	[Fact]
	public void AKnownMemberLogsStraightInWithTheServersBalances()
	{
		World.ToLobby();
		string member = Environment.GetEnvironmentVariable("HSP_MEMBER_NO");
		World.Begin("Splash");
		Environment.SetEnvironmentVariable("HSP_MEMBER_NO", member);
		IntroReady();
		MyInfo.instance.InitData();
		Player.Command("send Main Camera StartIntro");
		Assert.True(Player.RunUntil(() => World.Manager<LobbyMgr>() != null || GameObject.Find("PopupSelectAccount") != null, 20));
		Assert.NotNull(World.Manager<LobbyMgr>());
		Assert.Equal("nick" + member, Nick);
		Assert.Equal(3000, MyInfo.instance.m_cash);
		Assert.Equal(1000, MyInfo.instance.m_gem);
		Assert.Empty(Player.Errors);
	}

	[Fact]
	public void ANewDeviceCreatesANicknameAndLogsInButATakenNicknameIsRefused()
	{
		World.ToLobby();
		string nick = Nick;
		Assert.Equal("nick" + Environment.GetEnvironmentVariable("HSP_MEMBER_NO"), nick);

		World.Begin("Splash");
		World.ToSelectAccount();
		World.CreateNick(nick.ToUpper().ToLower());
		ErrorThenOK(1);
		Assert.True(Player.RunUntil(() => GameObject.Find("PopupCreateCharacter") != null, 1));
		Assert.Empty(Player.Errors);
	}

	[Fact]
	public void AnOldAccountMigratesButAWrongPasswordIsRefusedAndFindPasswordAnswersByEmail()
	{
		World.Begin("Intro");
		World.ToSelectAccount();
		Player.Command("click PopupSelectAccount/m_btnOld");
		Player.Frame();
		Player.Command("send TermsDlg CloseDlg");
		Player.Frame();
		World.Type("PopupOldAccount/m_tabInputID", "olduser2");
		World.Type("PopupOldAccount/m_tabInputPWD", "secret221");
		Player.Command("click PopupOldAccount/m_btnMigrate");
		ErrorThenOK(2);

		FindPwd("nobody@mail.example");
		ErrorThenOK(5);
		FindPwd("olduser2@mail.example");
		Assert.True(Player.RunUntil(() => GameObject.Find("PopupFindPwdResult") != null, 5));
		Assert.Equal("olduser2@mail.example", GameObject.Find("PopupFindPwdResult/m_txtID").GetComponent<SpriteText>().Text);
		Player.Command("click PopupFindPwdResult/m_btnOK");

		Assert.True(Player.RunUntil(() => GameObject.Find("PopupOldAccount") != null, 1));
		World.Type("PopupOldAccount/m_tabInputPWD", "\b");
		Player.Command("click PopupOldAccount/m_btnMigrate");
		Assert.True(Player.RunUntil(() => GameObject.Find("PopupHSPResult") != null, 5));
		Player.Command("click PopupHSPResult/m_btnOK");
		Assert.True(Player.RunUntil(() => World.Manager<LobbyMgr>() != null, 20));
		Assert.Equal("Veteran", Nick);
		Assert.Empty(Player.Errors);
	}
}

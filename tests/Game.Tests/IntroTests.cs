using System;
using UnityEngine;
using Xunit;

/// <summary>The Intro scene: sign-in, patch, device check, account, log in, on to the Lobby.</summary>
public class IntroTests
{
	[Fact]
	public void ANewDeviceCreatesANicknameAndLogsIn()
	{
		World.ToLobby();
		string member = Environment.GetEnvironmentVariable("HSP_MEMBER_NO");
		Assert.Equal("nick" + member, MyInfo.instance.m_val[(int)MyInfo.ARG_VALUE.AV_NICK]);
		Assert.Equal(3000, MyInfo.instance.m_cash);
		Assert.Equal(1000, MyInfo.instance.m_gem);
	}

	[Fact]
	public void AKnownMemberLogsStraightInWithTheServersBalances()
	{
		World.ToLobby();
		string member = Environment.GetEnvironmentVariable("HSP_MEMBER_NO");
		World.Begin("Splash");
		Environment.SetEnvironmentVariable("HSP_MEMBER_NO", member);
		Assert.True(Player.RunUntil(() => World.Manager<HSPIntroMgr>() != null && World.Manager<HSPIntroMgr>().m_bInit, 10));
		MyInfo.instance.InitData();
		Player.Command("send Main Camera StartIntro");
		Assert.True(Player.RunUntil(() => World.Manager<LobbyMgr>() != null || GameObject.Find("PopupSelectAccount") != null, 20));
		Assert.NotNull(World.Manager<LobbyMgr>());
		Assert.Equal("nick" + member, MyInfo.instance.m_val[(int)MyInfo.ARG_VALUE.AV_NICK]);
		Assert.Equal(3000, MyInfo.instance.m_cash);
		Assert.Empty(Player.Errors);
	}
}

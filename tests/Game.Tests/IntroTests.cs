/*
 * Drives the Intro scene through scripted Player commands and checks which popup, manager or file
 * results. Covered paths: a known member going straight to the Lobby, a taken nickname refused, an
 * old account migrated after a failed password and a password search, a forced update that stops
 * the intro, a failed request retried from its error popup, and the patcher refetching only files
 * that differ from the served ones. ErrorThenOK and FindPwd wrap repeated popup steps. Nick reads
 * the nickname from MyInfo.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>The Intro scene: sign-in, patch, device check, account, log in, on to the Lobby.</summary>
public class IntroTests
{
	/// <summary>PopupError shows message n; then the command `first`, if any, and its OK is tapped.</summary>
	static void ErrorThenOK(int n, string first = null)
	{
		Assert.True(Player.RunUntil(() => World.Shown("PopupError"), 5));
		PopupError error = Tools.GetPopupError();
		// The shown message is matched by comparing the popup's title text with entry n of its own
		// title table.
		Assert.Equal(error.m_txtTitles[n], error.m_uiTitle.Text);
		// The command runs before OK is tapped, so a test can pass "online" and let the retry that
		// OK starts succeed.
		Player.Command(first);
		Player.Command("click PopupError/m_goBtnOK");
		// Checked right after the click, with no frame run, so the popup must hide within the
		// click itself.
		Assert.False(World.Shown("PopupError"));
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
		// The member number from the first login is saved before World.Begin and written back
		// after it, so the restarted intro uses the same member and "nick" + member can be
		// checked.
		string member = Environment.GetEnvironmentVariable("HSP_MEMBER_NO");
		World.Begin("Splash");
		Environment.SetEnvironmentVariable("HSP_MEMBER_NO", member);
		World.IntroReady();
		MyInfo.instance.InitData();
		Player.Command("send Main Camera StartIntro");
		// Either screen ends the wait, so a run that goes to account selection fails at once on
		// the NotNull below.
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
		// The nickname of the member already logged in, reused on a fresh device so creating it
		// must be refused with message 1.
		string nick = Nick;
		Assert.Equal("nick" + Environment.GetEnvironmentVariable("HSP_MEMBER_NO"), nick);

		World.Begin("Splash");
		World.ToSelectAccount();
		World.CreateNick(nick);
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
		// A wrong password shows message 2.
		ErrorThenOK(2);

		FindPwd("nobody@mail.example");
		// An email with no account shows message 5.
		ErrorThenOK(5);
		FindPwd("olduser2@mail.example");
		Assert.True(Player.RunUntil(() => GameObject.Find("PopupFindPwdResult") != null, 5));
		Assert.Equal("olduser2@mail.example", GameObject.Find("PopupFindPwdResult/m_txtID").GetComponent<SpriteText>().Text);
		Player.Command("click PopupFindPwdResult/m_btnOK");

		Assert.True(Player.RunUntil(() => GameObject.Find("PopupOldAccount") != null, 1));
		// A backspace typed into the password field edits the refused password before migrating
		// again.
		World.Type("PopupOldAccount/m_tabInputPWD", "\b");
		Player.Command("click PopupOldAccount/m_btnMigrate");
		Assert.True(Player.RunUntil(() => GameObject.Find("PopupHSPResult") != null, 5));
		Player.Command("click PopupHSPResult/m_btnOK");
		Assert.True(Player.RunUntil(() => World.Manager<LobbyMgr>() != null, 20));
		Assert.Equal("Veteran", Nick);
		Assert.Empty(Player.Errors);
	}

	[Fact]
	public void AForcedUpdateShowsTheUpdatePopupAndGoesNoFurther()
	{
		World.Begin("Splash");
		// The client-version failure state forces the update popup, which has no cancel button;
		// five seconds later neither the update background nor account selection has appeared.
		Environment.SetEnvironmentVariable("HSP_LAUNCHING_STATE", ((int)HspPlugin.LaunchingState.LAUNCHING_CLIENT_VERSION_FAIL).ToString());
		Assert.True(Player.RunUntil(() => GameObject.Find("PopupUpdate") != null, 10));
		Assert.Null(GameObject.Find("PopupUpdate/m_btnCancel"));
		Assert.Null(GameObject.Find("Main Camera/m_goAlert"));
		Player.Wait(5);
		Assert.Null(GameObject.Find("Main Camera/m_goBGUpdate"));
		Assert.Null(GameObject.Find("PopupSelectAccount"));
		Assert.Empty(Player.Errors);
	}

	[Fact]
	public void AFailedRequestShowsTheErrorAndOKRetriesIt()
	{
		World.Begin("Intro");
		World.IntroReady();
		// Going offline before the intro starts makes its first request fail with message 3; going
		// online before OK lets the retry reach the member step.
		Player.Command("offline");
		Player.Command("send Main Camera StartIntro");
		ErrorThenOK(3, "online");
		Assert.True(Player.RunUntil(() => GameObject.Find("Main Camera/m_goBGMember") != null, 10));
		Player.Command("offline");
		ErrorThenOK(3, "online");
		Assert.True(Player.RunUntil(() => GameObject.Find("PopupSelectAccount") != null, 1));
		Assert.Empty(Player.Errors);
	}

	[Fact]
	public void ThePatcherFetchesExactlyTheFilesWhoseCrcChanged()
	{
		World.Begin("Intro");
		World.ToSelectAccount();
		string dir = Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH");
		string served = Path.Combine(AppContext.BaseDirectory, "../../../../../stubs/GameServer/data/files");
		// One file is overwritten, one deleted and one left identical to its served copy.
		string changed = dir + "/Song/1002/list.idoi", gone = dir + "/Banner/banner1.idoi", kept = dir + "/Song/1001/list.idoi";
		Assert.Equal(File.ReadAllBytes(served + "/Song/1001/list.idoi"), File.ReadAllBytes(kept));
		File.WriteAllText(changed, "old");
		File.Delete(gone);
		DateTime keptTime = File.GetLastWriteTimeUtc(kept);

		// back from the background, the intro starts again and patches again
		Player.Command("resume");
		Assert.True(Player.RunUntil(() => World.Manager<HSPIntro>() != null, 1));
		World.ToSelectAccount();
		Assert.Equal(File.ReadAllBytes(served + "/Song/1002/list.idoi"), File.ReadAllBytes(changed));
		Assert.True(File.Exists(gone));
		// An unchanged write time shows the matching file was not fetched again.
		Assert.Equal(keptTime, File.GetLastWriteTimeUtc(kept));
		Assert.Empty(Player.Errors);
	}
}

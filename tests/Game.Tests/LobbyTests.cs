/*
 * Drives the Lobby through Player command strings and waits, then checks on-screen text, the
 * MyInfo and Config singletons, and which scene manager is on Main Camera. Every test begins with
 * World.ToLobby, directly or through Open, so it gets a fresh device, member number and login.
 * SongList also passes the key popup so MusicList has cells, and Titles reads them back to check
 * sorting and genre filters. The steps inside a test depend on the state left by the steps before
 * them. For example, gems are bought before a paid song is started.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The Lobby's jobs, from the key popup that opens the song list.</summary>
public class LobbyTests
{
	static void Open()
	{
		// ToLobby starts a new device at Splash and logs in. The one-second wait gives the Lobby
		// frames before any command is sent to its objects.
		World.ToLobby();
		Player.Wait(1);
	}

	static void SongList()
	{
		Open();
		// Show comes before OnSelect4 so the popup is up when the choice arrives. The wait after
		// it gives MusicList a second to build its cells.
		Player.Command("send PopupKeySelect Show");
		Player.Command("send PopupKeySelect OnSelect4");
		Player.Wait(1);
	}

	static string[] Titles()
	{
		// GetComponentsInChildren(false) skips inactive cells, so only active rows are counted.
		// The assertions treat the hierarchy order as the list's order.
		return GameObject.Find("MusicList").GetComponentsInChildren<MusicListCell>(false).Select(c => c.m_txtTitle.Text).ToArray();
	}

	[Fact]
	public void TabsAndGenresChangeTheCells()
	{
		SongList();
		// Default order. The first SortByTitle sends flip it to title order, and a second send
		// flips it back again.
		Assert.Equal(new[] { "Morning Walk", "Last Stage" }, Titles());
		Player.Command("send MusicList SortByTitle");
		Player.Wait(1);
		Assert.Equal(new[] { "Last Stage", "Morning Walk" }, Titles());
		Player.Command("send MusicList SortByTitle");
		Player.Wait(1);
		Assert.Equal(new[] { "Morning Walk", "Last Stage" }, Titles());

		// Opens the genre tab, picks the cell marked #2, and applies it with OnSelect. Only "Night
		// Drive" is expected to stay in the list.
		Player.Command("click MusicList/m_genreSelector/m_btnTab[1]");
		Player.Command("click MusicList/m_genreSelector/m_popup/m_genreList/PrefGenreListCell(Clone)#2");
		Player.Command("send MusicList/m_genreSelector/m_popup OnSelect");
		Player.Wait(1);
		Assert.Equal(new[] { "Night Drive" }, Titles());
		// No active cell may be left under CellContainer after the genre change.
		Assert.Empty(GameObject.Find("CellContainer").GetComponentsInChildren<MusicListCell>(false));
		// Player.Errors is expected to have collected nothing during the steps above.
		Assert.Empty(Player.Errors);
	}

	[Fact]
	public void TheDetailShowsTheServersRanking()
	{
		SongList();
		ClientMgr client = Tools.GetClientMgr();
		foreach (int id in new[] { 1001, 1002, 1003 })
		{
			// The same score of 4321 is registered for three songs, with one frame after each call
			// before the next request is made.
			client.DoRegistGameResult(id, 0, 1, 0, 4321, "g", 10, 10, 5, 10, "");
			Player.Frame();
		}
		// Clicking the first cell opens the detail. Rank 0 should carry this player's nickname
		// (m_val[1]) and the point with a thousands separator, so 4321 becomes "4,321".
		Player.Command("click MusicList/PrefMusicListCell(Clone)");
		Player.Wait(1);
		MusicDetail detail = GameObject.Find("MusicList/m_goMusicDetail").GetComponent<PopupMusicDetail>().m_musicDetail;
		Assert.Equal(MyInfo.instance.m_val[1], detail.m_txtRankID[0].Text);
		Assert.Equal("4,321", detail.m_txtRankPoint[0].Text);
		Assert.Empty(Player.Errors);
	}

	[Fact]
	public void StartingPaysThenLoadsAndTooLittleShowsThePopup()
	{
		SongList();
		MyInfo me = MyInfo.instance;
		Player.Command("send Main Camera MoveToShop");
		Player.Wait(0.5f);
		Player.Command("send Shop SetmodeGem");
		// Gem item #1 spends all the cash. The Shop tests show 3000 cash becoming 31000 gems.
		Player.Command("click Shop/GemList/m_goList/PrefGemItem(Clone)#1/m_btnBuy");
		Player.Wait(1);
		Assert.Equal(0, me.m_cash);

		// On hard, starting 1002 brings up PopupNotEnoughMoney at full scale, and the Lobby
		// manager stays in place.
		Config.instance.m_gameDiffidulty = GameDefine.GL_HARD;
		Tools.StartGame(1002);
		Player.Wait(1);
		Assert.Equal(1, GameObject.Find("PopupNotEnoughMoney").transform.localScale.x);
		Assert.NotNull(World.Manager<LobbyMgr>());

		Config.instance.m_gameDiffidulty = GameDefine.GL_NORMAL;
		Tools.StartGame(1002);
		// RunUntil gives up after 2 seconds and returns whether LoadingMgr reached Main Camera. On
		// normal, the start takes 100 gems.
		Assert.True(Player.RunUntil(() => World.Manager<LoadingMgr>() != null, 2));
		Assert.Equal(31000 - 100, me.m_gem);

		Application.LoadLevel("ImageLoader");		// back to the Lobby, then a free song: no price is taken
		Assert.True(Player.RunUntil(() => World.Manager<LobbyMgr>() != null, 5));
		Tools.StartGame(1001);
		Assert.True(Player.RunUntil(() => World.Manager<LoadingMgr>() != null, 2));
		Assert.Equal(31000 - 100, me.m_gem);
	}

	[Fact]
	public void BannersStepAndWrap()
	{
		Open();
		// The material is fetched once, and each send below replaces its mainTexture.
		Material ad = GameObject.Find("AD").GetComponent<ADMgr>().m_goAD.renderer.material;
		Assert.Same(GameDefine.g_textureBanner[0], ad.mainTexture);
		// Two banners wrap both ways: Next from 1 goes to 0 and Prev from 0 goes to 1. There is no
		// wait between a send and its check.
		Player.Command("send AD NextBanner");
		Assert.Same(GameDefine.g_textureBanner[1], ad.mainTexture);
		Player.Command("send AD NextBanner");
		Assert.Same(GameDefine.g_textureBanner[0], ad.mainTexture);
		Player.Command("send AD PrevBanner");
		Assert.Same(GameDefine.g_textureBanner[1], ad.mainTexture);
		Assert.Empty(Player.Errors);
	}

	[Fact]
	public void TheWelcomeGreetsTheNewNicknameAndTheNoticeHoldsTheLobbysTaps()
	{
		World.ToLobby();
		Player.Frame();
		// The name is the one ToLobby created: "nick" plus the member number that Begin stored in
		// HSP_MEMBER_NO.
		Assert.Equal("nick" + System.Environment.GetEnvironmentVariable("HSP_MEMBER_NO") + " 님 환영합니다.",
			GameObject.Find("Welcome/Text").GetComponent<SpriteText>().Text);

		Player.Command("send PopupKeySelect Show");
		Player.Command("send PopupKeySelect OnSelect4");
		Player.Wait(1);
		// GameObject.Find returns only active objects, so the notice counts as closed until
		// ShowPopup runs.
		Assert.Null(GameObject.Find("PopupLobbyNotice"));
		Player.Command("send PopupLobbyNotice ShowPopup");
		Assert.NotNull(GameDefine.g_textureNotice);
		Assert.Same(GameDefine.g_textureNotice, GameObject.Find("PopupLobbyNotice/m_notice").renderer.material.mainTexture);
		// While the notice is open, random play is expected to leave the Lobby loaded.
		Player.Command("send MusicList OnRandomPlay");
		Player.Wait(1);
		Assert.NotNull(World.Manager<LobbyMgr>());

		Player.Command("send PopupLobbyNotice ClosePopup");
		Assert.Null(GameObject.Find("PopupLobbyNotice"));
		// Once the notice is closed, the same send leads to the loading scene.
		Player.Command("send MusicList OnRandomPlay");
		Assert.True(Player.RunUntil(() => World.Manager<LoadingMgr>() != null, 2));
		Assert.Empty(Player.Errors);
	}

	[Fact]
	public void OptionsSurviveARestartAndDownloadAllFetchesTheMissingSongs()
	{
		Open();
		// Sound and shake are each clicked and toggled. Speed goes up twice and down once, a net
		// step of one, which leaves speed mode off.
		foreach (string line in new[] { "send Option Prepare", "click Option/m_goOptionSound", "send Option OnSound", "click Option/m_goOptionShake",
			"send Option OnShake", "send PopupGameOption ShowPopup", "send PopupGameOption SpeedUp", "send PopupGameOption SpeedUp", "send PopupGameOption SpeedDown" })
		{
			Player.Command(line);
		}
		Assert.False(Config.instance.m_speedMode);
		// Seven more steps up are expected to turn speed mode on.
		for (int i = 0; i < 7; i++) Player.Command("send PopupGameOption SpeedUp");
		Assert.True(Config.instance.m_speedMode);
		Player.Command("send PopupGameOption ClosePopup");
		// Download all is expected to fetch all three songs ("3 / 3"), including the one at index
		// 2.
		Player.Command("send Option OnDownLoad");
		Player.Wait(2);
		Assert.Equal("3 / 3 (100%)", GameObject.Find("Option/m_goTextDownloadRate").GetComponent<SpriteText>().Text);
		Assert.False(Tools.GetPatcher().NeedDownloadMusic(GameDefine.g_musicList.GetAt(2)));
		Assert.Empty(Player.Errors);

		// a restarted program reads its settings from the saved file
		World.ForgetSettings();
		// The Lobby is loaded again with Config cleared, so the values below come from the saved
		// file.
		Application.LoadLevel("Lobby");
		Player.Wait(0.5f);
		// Sound and shake, having been toggled, read 0. Vibration, never touched, reads 1. The
		// speed comes after them through Append.
		Assert.Equal(new[] { 0, 1, 0, GameDefine.MAX_SPEED_STEP - 1 }, new[] { "m_goOptionSound", "m_goOptionVib", "m_goOptionShake" }
			.Select(n => GameObject.Find("Option/" + n).GetComponent<UIStateToggleBtn>().StateNum).Append(Config.instance.m_speed));
	}

	/// <summary>
	/// Writes vals as pairs of m_val index and text. For example, ("3","a","1","b") sets
	/// m_val[3]="a" and m_val[1]="b", and a trailing unpaired value is ignored. It then sends the
	/// command, reads the notice and closes it so the next call finds a new one. A non-numeric
	/// index makes int.Parse throw.
	/// </summary>
	static string Notice(MyInfo me, string send, params string[] vals)
	{
		for (int i = 0; i + 1 < vals.Length; i += 2) me.m_val[int.Parse(vals[i])] = vals[i + 1];
		Player.Command(send);
		Player.Wait(0.5f);
		string text = GameObject.Find("Main Camera/m_popupNotice").GetComponent<PopupNotice>().m_text.Text;
		Player.Command("send Main Camera/m_popupNotice Close");
		return text;
	}

	[Fact]
	public void MyAccountJoinsChangesItsPasswordAndLogsOut()
	{
		Open();
		MyInfo me = MyInfo.instance;
		Player.Command("send MyInfo Init");
		Player.Command("send MyInfo/m_goUI[0] OnJoin");
		string join = "send MyInfo/m_popupJoin OnJoin";
		// Fields 2 and 6 hold the password and its confirmation. The two joins differ only in the
		// nickname, "veteran" or "Newcomer", and each gets a different expected notice.
		Assert.Contains("닉네임", Notice(me, join, "3", "me@mail.example", "1", "veteran", "2", "secret1", "6", "secret1"));
		Player.Command("send MyInfo/m_goUI[0] OnJoin");
		Assert.Contains("정회원", Notice(me, join, "3", "me@mail.example", "1", "Newcomer", "2", "secret1", "6", "secret1"));

		Player.Command("send MyInfo/m_goUI[0] OnChangePwd");
		string change = "send MyInfo/m_popupPwd OnChange";
		// Field 7 is the current password. "secret9" does not match "secret1", so this change
		// fails. The next two changes succeed in turn, from secret1 to secret2 and then from
		// secret2 to secret3, which shows each change is kept.
		Assert.EndsWith("wrong password", Notice(me, change, "7", "secret9", "2", "secret2", "6", "secret2"));
		Player.Command("send MyInfo/m_goUI[0] OnChangePwd");
		Assert.Contains("변경되었습니다", Notice(me, change, "7", "secret1", "2", "secret2", "6", "secret2"));
		Player.Command("send MyInfo/m_goUI[0] OnChangePwd");
		Assert.Contains("변경되었습니다", Notice(me, change, "7", "secret2", "2", "secret3", "6", "secret3"));

		Player.Command("send MyInfo/m_goUI[0] OnChangePwd");
		// Cancelling the password popup must leave the nickname in m_val[1] unchanged.
		string nick = me.m_val[1];
		Player.Command("send MyInfo/m_popupPwd OnCancel");
		Assert.Equal(nick, me.m_val[1]);

		string saved = Tools.GetDefaultLocalPath() + "/MOMOINFO.INF";
		Assert.True(File.Exists(saved));
		Player.Command("send Main Camera OnLogOut");
		Player.Command("send Main Camera/m_popupLogout OnOK");
		// After logout the Intro manager must appear within one second. The intro is then started
		// again and the login runs back to the Lobby.
		Assert.True(Player.RunUntil(() => World.Manager<HSPIntroMgr>() != null, 1));
		World.IntroReady();
		Player.Command("send Main Camera StartIntro");
		Assert.True(Player.RunUntil(() => World.Manager<LobbyMgr>() != null, 20));
		Assert.False(File.Exists(saved));		// the login forgets the saved account
	}
}

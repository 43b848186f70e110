using System.Globalization;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>Loading, Game and Result, from the state the Lobby leaves when a song starts.</summary>
public class GameTests
{
	// Lane centres on the 1024x600 screen for 2, 4 and 5 keys (GameMgr.m_rcNoteButtons); y 100 is inside every lane.
	static readonly float[][] LANE_X = { new float[] { 263, 762 }, new float[] { 144, 393, 631, 882 }, new float[] { 119, 320, 512, 703, 904 } };

	/// <summary>From the Lobby reached through the intro: the song, keys and level chosen, then started as the
	/// Lobby starts it (check-play, then Loading).</summary>
	static void Start(int musicID, int key, int level)
	{
		World.ToLobby();
		Config.instance.m_gameKey = key;
		Config.instance.m_gameDiffidulty = level;
		Tools.StartGame(musicID);
		Assert.True(Player.RunUntil(() => World.Manager<LoadingMgr>() != null, 2));
	}

	static GameMgr Game()
	{
		Assert.True(Player.RunUntil(() => World.Manager<GameMgr>() != null && World.Manager<GameMgr>().m_bInit, 10));
		return World.Manager<GameMgr>();
	}

	static void At(GameMgr game, float musicTime)
	{
		Player.RunUntil(() => game.m_fMusicTime + 1 / 30f >= musicTime, 20);
	}

	/// <summary>Touches each note's lane at its beat time (a long note is held to its end), sliding to the
	/// next lane while held and releasing before the same lane is touched again.</summary>
	static void Play(int key)
	{
		GameMgr game = Game();
		int lane = -1;
		foreach (Note note in game.m_objMusic.m_noteList.m_list)
		{
			if (note.m_keySeq == lane) Player.Command("release");
			At(game, note.m_fBeatTime);
			Player.Command("touch " + LANE_X[key][note.m_keySeq] + " 100");
			Player.Frame();
			lane = note.m_keySeq;
			At(game, note.m_fBeatEndTime);
		}
		Player.Command("release");
	}

	[Fact]
	public void ASongNotOnTheDeviceIsDownloadedAndDecoded()
	{
		Start(1002, 1, 1);
		MusicData song = Config.instance.g_curMusicData;
		Assert.True(Player.RunUntil(() => World.Manager<GameMgr>() != null, 3));
		Patcher patcher = Tools.GetPatcher();
		Assert.Equal(song.m_verMusic, patcher.GetCRC(Tools.GetDefaultLocalPath() + song.m_musicFile));
		Assert.Equal(song.m_verBG, patcher.GetCRC(Tools.GetDefaultLocalPath() + song.m_bgFile));
		Assert.Equal(song.m_verNote[0, 1, 1], patcher.GetCRC(Tools.GetDefaultLocalPath() + song.m_noteFile[0, 1, 1]));
		Assert.True(GameDefine.g_textureGameBG.width > 0);

		GameMgr game = Game();
		Assert.Equal(4, game.m_objMusic.m_maxKey);
		Assert.Equal(13, game.m_objMusic.m_noteList.GetCount());
		Assert.True(game.audio.clip.length > 10);
		Assert.Empty(Player.Errors);
	}

	[Fact]
	public void AFailedDownloadShowsTheErrorAndOKGoesBack()
	{
		World.ToLobby();
		GameDefine.g_musicList.FindByID(1002).m_musicFile = "/Song/1002/none.idom";
		Tools.StartGame(1002);
		Assert.True(Player.RunUntil(() => World.Manager<LoadingMgr>() != null && GameObject.Find("m_goPopupError").transform.localScale.x == 1, 2));
		Player.Wait(1);
		Assert.NotNull(World.Manager<LoadingMgr>());

		Player.Command("click m_goBtnOK");
		Player.Frame();
		Assert.NotNull(World.Manager<ImageLoaderMgr>());
	}

	[Fact]
	public void AWholeChartPlayedOnTimeEndsInResult()
	{
		Start(1001, 0, 0);
		Play(0);
		Assert.True(Player.RunUntil(() => World.Manager<ResultScript>() != null, 5));
		GameRecord r = GameRecord.instance;
		// 12 notes x 100, the long note's head and 8 ticks x 51, then 3000 for rank 0.
		Assert.Equal(1200 + 9 * 51 + 3000, r.m_score);
		Assert.Equal(21, r.m_maxCombo);
		Assert.Equal(13, r.m_Jam_0Count);
		Assert.Equal(0, r.m_MissCount);
		Assert.Equal(0, r.m_rank);
		Assert.Empty(Player.Errors);
	}

	[Fact]
	public void AChartIsReadTheSameOnADeviceWithADecimalComma()
	{
		World.ToLobby();
		CultureInfo culture = CultureInfo.CurrentCulture;
		CultureInfo.CurrentCulture = new CultureInfo("de-DE");
		try
		{
			Config.instance.m_gameKey = 0;
			Tools.StartGame(1001);
			// the first note and its tune have the speed "1.0"
			Assert.Equal(3.6f, Game().m_objMusic.m_noteList.GetAt(0).m_fAniTime, 3);
		}
		finally
		{
			CultureInfo.CurrentCulture = culture;
		}
	}

	[Fact]
	public void OffTimeTouchesAndPassedNotesMissAndTheShakeStartsTheJamCombo()
	{
		Start(1001, 0, 0);
		GameMgr game = Game();
		GameRecord r = GameRecord.instance;
		At(game, 2.1f);
		Player.Command("touch 263 100");		// 0.1 s late: the second judge window
		Player.Frame();
		Assert.Equal(1, r.m_Jam_1Count);
		Assert.Equal(50, r.m_score);
		Player.Command("touch 762 100");		// 0.3 s early for 2.5: no judge
		Player.Frame();
		Player.Command("release");
		Player.Command("shake");
		Player.Frame();
		Assert.Equal(2, game.m_comboInfo.m_comboMulti);
		Assert.Equal(50, r.m_score);

		At(game, 6);							// the long note on lane 1, 6.0 to 7.0, released at 6.45
		LongNoteBodyObject body = GameObject.Find("NoteLongBodyObject_0_1").GetComponent<LongNoteBodyObject>();
		Assert.Equal(body.m_startY, body.transform.position.y);	// its body moves with its head
		Player.Command("touch 762 100");
		At(game, 6.45f);
		Player.Command("release");
		Player.Frame();
		Note longNote = game.m_objMusic.m_noteList.GetAt(9);
		Assert.Equal(0, longNote.m_judgeType);
		Assert.Equal(9, r.m_MissCount);			// 8 notes passed, and the long note
		Assert.Equal(50 + 72 * 5, r.m_score);	// head and 4 ticks x (51 + 21 jam combo)

		Assert.True(Player.RunUntil(() => World.Manager<ResultScript>() != null, 5));
		// life: 1000, 8 misses, a hit (+1000 / 3.9), the early release, 3 misses
		Assert.Equal(1000 - 8 * 77 + 1000 / 3.9f - 4 * 77, r.m_life, 2);
		Assert.Equal(12, r.m_MissCount);
		Assert.Equal(11, r.m_rank);
		Assert.Empty(Player.Errors);
	}

	[Fact]
	public void LifeAtZeroEndsInGameOverThenRetryAndRetire()
	{
		Start(1001, 0, 0);
		GameMgr game = Game();
		Assert.True(Player.RunUntil(() => GameObject.Find("PrefPopupGameOver(Clone)") != null, 10));
		Assert.Equal(0, GameRecord.instance.m_life);
		Assert.Equal(13, GameRecord.instance.m_MissCount);

		Player.Command("send PrefPopupGameOver(Clone) RetryGame");
		Assert.True(Player.RunUntil(() => World.Manager<LoadingMgr>() != null, 1));
		game = Game();
		Assert.Equal(0, GameRecord.instance.m_MissCount);
		Assert.True(Player.RunUntil(() => GameObject.Find("PrefPopupGameOver(Clone)") != null, 10));
		Assert.Empty(Player.Errors);
		Player.Command("send PrefPopupGameOver(Clone) Retire");
		Player.Frame();
		Assert.NotNull(World.Manager<ImageLoaderMgr>());
	}

	[Fact]
	public void PauseAreaBackKeyAndSuspendPauseTheSong()
	{
		Start(1001, 0, 0);
		GameMgr game = Game();
		At(game, 3);
		Player.Command("touch 960 550");		// the pause area
		Player.Frame();
		Player.Command("release");
		Player.Wait(1);
		float paused = game.m_fMusicTime;
		Assert.True(game.m_bPause);
		Assert.False(game.audio.isPlaying);
		Player.Command("send PrefPopupPause(Clone) SpeedUp");
		Assert.Equal(1, game.m_speedStep);
		Assert.Equal(3.6f / 1.5f, game.m_objMusic.m_noteList.GetAt(12).m_fAniTime, 3);	// notes come 1.5 times as fast
		Player.Command("send PrefPopupPause(Clone) Resume");
		Player.Wait(1);
		Assert.False(game.m_bPause);
		Assert.Equal(paused + 1, game.m_fMusicTime, 1);
		Assert.Equal(game.m_fMusicTime + GameDefine.MUSIC_PLAY_GAP, game.audio.time, 1);

		Player.Command("key Escape");
		Player.Frame();
		Assert.True(game.m_bPause);
		Assert.True(GameObject.Find("PrefPopupQuit(Clone)").GetComponent<PopupQuit>().m_bShow);
		Player.Command("send PrefPopupQuit(Clone) ClosePopup");
		Assert.False(game.m_bPause);

		Player.Command("pause");
		Player.Command("resume");
		Assert.True(GameObject.Find("PrefPopupPause(Clone)").GetComponent<PopupPause>().m_bShow);
		Assert.Empty(Player.Errors);
	}
}

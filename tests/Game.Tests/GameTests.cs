using UnityEngine;
using Xunit;

public class GameTests
{
	// The state the Lobby leaves when a song starts: the server's song list (read by the Patcher), an
	// account, the chosen song, keys and level; then the Loading scene.
	static void Song(int musicID, int key, int level)
	{
		long member = World.Begin("HSPIntro");
		MyInfo.instance.m_HSPMemberNo = member.ToString();
		MyInfo.instance.m_val[(int)MyInfo.ARG_VALUE.AV_ID] = "P" + member;
		GameDefine.g_musicList = new MusicDataList();
		GameDefine.g_goClientMgr = (GameObject)Object.Instantiate(Resources.Load("Common/PrefClientMgr", typeof(GameObject)));
		GameDefine.g_goClientMgr.name = "goClientMgr";
		Object.DontDestroyOnLoad(GameDefine.g_goClientMgr);
		GameDefine.g_goPatcher = (GameObject)Object.Instantiate(Resources.Load("Common/PrefPatcher", typeof(GameObject)));
		GameDefine.g_goPatcher.name = "goPatcher";
		Object.DontDestroyOnLoad(GameDefine.g_goPatcher);
		Tools.GetClientMgr().DoJoin();
		Tools.GetPatcher().StartPatch();
		Assert.True(Player.RunUntil(() => GameDefine.g_musicList.m_list.Count > 0, 0.5f));
		Config.instance.g_curMusicData = GameDefine.g_musicList.FindByID(musicID);
		Config.instance.m_gameKey = key;
		Config.instance.m_gameDiffidulty = level;
		Application.LoadLevel("Loading");
		Player.Frame();
	}

	static readonly float[][] LANE_X = { new float[] { 263, 762 }, new float[] { 144, 393, 631, 882 }, new float[] { 119, 320, 512, 703, 904 } };

	// Touches each note's lane at its beat time (a long note held to its end), sliding to the next lane
	// while held, releasing before the same lane is touched again.
	static GameMgr Play(int key)
	{
		Assert.True(Player.RunUntil(() => World.Manager<GameMgr>() != null && World.Manager<GameMgr>().m_bInit, 5));
		GameMgr game = World.Manager<GameMgr>();
		int lane = -1;
		foreach (Note note in game.m_objMusic.m_noteList.m_list)
		{
			if (note.m_keySeq == lane) Player.Command("release");
			Player.RunUntil(() => game.m_fMusicTime + 1 / 30f >= note.m_fBeatTime, 20);
			Player.Command("touch " + LANE_X[key][note.m_keySeq] + " 100");
			lane = note.m_keySeq;
			Player.Frame();
			Player.RunUntil(() => game.m_fMusicTime + 1 / 30f >= note.m_fBeatEndTime, 20);
		}
		Player.Command("release");
		return game;
	}

	[Fact]
	public void Explore()
	{
		Song(1001, 0, 0);
		GameMgr game = Play(0);
		GameRecord r = GameRecord.instance;
		System.Console.WriteLine(r.m_score + " " + r.m_maxCombo + " " + r.m_MissCount + " " + r.m_Jam_0Count + " " + r.m_Jam_1Count+ " " + r.m_life);
		Player.RunUntil(() => Application.loadedLevelName == "Result", 5);
		System.Console.WriteLine(Application.loadedLevelName + " " + r.m_score + " " + r.m_maxCombo + " " + r.m_MissCount + " " + r.m_Jam_0Count + " " + r.m_Jam_1Count+ " " + r.m_life+" "+r.m_rank);
		Player.Wait(3);
		Player.Command("show");
		Assert.Empty(Player.Errors);
	}
}

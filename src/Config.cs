using System;
using System.IO;

/// <summary>
/// The player's settings and the current song. Save writes the settings to a file in the local data
/// path, and the instance reads them back when it is made.
/// </summary>
public class Config
{
	public MusicData	g_curMusicData = null;

	public int		m_gameKey = GameDefine.GK_2;
	public int		m_gameDiffidulty = GameDefine.GL_EASY;
	public int		m_gameType = GameDefine.GT_CLASSIC;
	public int		m_gameMode = GameDefine.GM_SINGLE;

	/// <summary>
	/// Note speed step, 0 to MAX_SPEED_STEP - 1.
	/// </summary>
	public int		m_speed = 0;
	public bool		m_speedMode = false;

	/// <summary>
	/// Option toggle states: 1 is on, 0 is off.
	/// </summary>
	public int		m_sound = 1;
	public int		m_Vibration = 1;
	public int		m_shake = 1;

	public bool		m_bFirst = true;

	public string	GAME_ID = string.Empty;
	public string	m_curGameID = string.Empty;

	public int		m_deltaGem = 0;
	public int		m_deltaCash = 0;

	public float	m_lastListLocation = 0.0f;

	public int		m_curMusicListCategory = GameDefine.MUSIC_LIST_CAT_HOT;
	/// <summary>
	/// -1 is no genre chosen; like MUSIC_GENRE_ALL it shows every song.
	/// </summary>
	public int		m_curMusicListGenre = -1;
	public int		m_curMusicSortTab = GameDefine.MUSIC_LIST_TAB_UPDATE;
	public int		m_curMusicSortDir = GameDefine.MUSIC_LIST_SORT_ASC;

	/// <summary>
	/// A chart's favorite value below this is its rank in the hot list (MusicData stores a rank of 0
	/// as 10).
	/// </summary>
	const int		NOT_HOT = 10;

	string			CONFIG_FILE;
	static Config	m_instance = null;

	public static Config instance
	{
		get
		{
			if (m_instance == null)
			{
				m_instance = new Config();
				m_instance.Load();
			}
			return m_instance;
		}
	}

	public void ChangeSpeed(int delta)
	{
		m_speed = Math.Max(0, Math.Min(GameDefine.MAX_SPEED_STEP - 1, m_speed + delta));
		Save();
	}

	public void SetGameKey(int key)
	{
		m_gameKey = key;
		Save();
	}

	public bool CanVibrate()
	{
		return m_Vibration == 1;
	}

	public bool CanShake()
	{
		return m_shake == 1;
	}

	/// <summary>
	/// One value a line: key, speed, sound, vibration, shake.
	/// </summary>
	public void Save()
	{
		int[] vals = { m_gameKey, m_speed, m_sound, m_Vibration, m_shake };
		string[] lines = new string[vals.Length];

		for (int i = 0; i < vals.Length; i++)
			lines[i] = vals[i].ToString();

		Tools.CheckDirectory(CONFIG_FILE);
		File.WriteAllLines(CONFIG_FILE, lines);
	}

	void Load()
	{
		CONFIG_FILE = Tools.GetDefaultLocalPath() + "/GAME.CFG";

		if (!File.Exists(CONFIG_FILE))
			return;

		string[] lines = File.ReadAllLines(CONFIG_FILE);
		if (lines.Length < 5)
			return;

		m_gameKey = Tools.GetIntVal(lines[0]);
		m_speed = Tools.GetIntVal(lines[1]);
		m_sound = Tools.GetIntVal(lines[2]);
		m_Vibration = Tools.GetIntVal(lines[3]);
		m_shake = Tools.GetIntVal(lines[4]);
	}

	/// <summary>
	/// Fills GameDefine.g_showMusicList from g_musicList: in the hot category the songs whose chart
	/// for the current key and level has a hot rank, in the genre category the songs of the chosen
	/// genre (every song for All or none).
	/// </summary>
	public void MakeShowMusicListCategory()
	{
		SimpleMusicDataList list = GameDefine.g_showMusicList;
		list.Clear();

		if (GameDefine.g_musicList == null)
			return;

		for (int i = 0; i < GameDefine.g_musicList.m_list.Count; i++)
		{
			MusicData data = GameDefine.g_musicList.GetAt(i);

			if (IsShown(data))
				list.Add(data);
		}
	}

	bool IsShown(MusicData data)
	{
		if (m_curMusicListCategory == GameDefine.MUSIC_LIST_CAT_HOT)
			return data.m_favorite[0, m_gameKey, m_gameDiffidulty] < NOT_HOT;

		if (m_curMusicListGenre <= GameDefine.MUSIC_GENRE_ALL)
			return true;

		// The last genre, "Others", takes every genre not named before it.
		int genre = GameDefine.MAX_GENRE_COUNT - 1;

		for (int i = 1; i < GameDefine.MAX_GENRE_COUNT - 1; i++)
		{
			if (string.Compare(("" + data.m_musicGenre).Trim(), GameDefine.GENRE_TEXT[i], true) == 0)
				genre = i;
		}

		return genre == m_curMusicListGenre;
	}

	/// <summary>
	/// Sorts the shown list by the current tab (update, level or title) in the current direction.
	/// </summary>
	public void SortShowMusicListCategory()
	{
		bool bAsc = (m_curMusicSortDir == GameDefine.MUSIC_LIST_SORT_ASC);

		switch (m_curMusicSortTab)
		{
		case GameDefine.MUSIC_LIST_TAB_LEVEL:
			GameDefine.g_showMusicList.SortByLevel(bAsc);
			break;
		case GameDefine.MUSIC_LIST_TAB_TITLE:
			GameDefine.g_showMusicList.SortByTitle(bAsc);
			break;
		default:
			GameDefine.g_showMusicList.SortByUpdate(bAsc);
			break;
		}
	}
}

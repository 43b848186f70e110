/*
 * Fills GameDefine.g_musicList with four built song records. Each Shown call sets Config's
 * category, genre, sort tab and direction, runs MakeShowMusicListCategory and then
 * SortShowMusicListCategory, and reads the IDs out of g_showMusicList in order. The sort runs on
 * the list the make step has just built, so the make step comes first.
 */
using System.Collections.Generic;
using Xunit;

/// <summary>The rule the Lobby's song list rests on: Config fills and sorts GameDefine.g_showMusicList.</summary>
public class MusicListTests
{
	/// <summary>A song record as the song list carries it: "##" fields, four a chart from field 19.</summary>
	static string Song(int id, string title, string genre, int level, int hotRank)
	{
		// All 104 fields start as "0". Title goes in field 0, genre in 3, ID in 8 and "Y" in 95.
		string[] f = new string[104];
		for (int i = 0; i < f.Length; i++) f[i] = "0";
		f[0] = title; f[3] = genre; f[8] = id.ToString(); f[95] = "Y";
		for (int chart = 0; chart < 9; chart++)
		{
			// For chart c, the level goes in field 21+4c and the hot rank in 22+4c. Chart 2 uses
			// fields 29 and 30, and chart 8 uses fields 53 and 54.
			f[21 + chart * 4] = level.ToString();
			f[22 + chart * 4] = hotRank.ToString();
		}
		return string.Join("##", f);
	}

	static Config Songs()
	{
		// Begin gives each test a fresh world, and the song list is then replaced with the four
		// records below.
		World.Begin("Splash");
		GameDefine.g_musicList = new MusicDataList();
		GameDefine.g_musicList.Add(Song(1, "Bravo", "Rock", 5, 2));
		GameDefine.g_musicList.Add(Song(2, "Alpha", "Pop", 3, 0));
		GameDefine.g_musicList.Add(Song(3, "Delta", "Jazz", 5, 1));
		GameDefine.g_musicList.Add(Song(4, "Charlie", "Rock", 1, 0));
		return Config.instance;
	}

	static List<int> Shown(Config config, int category, int genre, int tab, int dir)
	{
		config.m_curMusicListCategory = category;
		config.m_curMusicListGenre = genre;
		config.m_curMusicSortTab = tab;
		config.m_curMusicSortDir = dir;
		config.MakeShowMusicListCategory();
		config.SortShowMusicListCategory();
		List<int> ids = new List<int>();
		for (int i = 0; i < GameDefine.g_showMusicList.m_list.Count; i++)
		{
			ids.Add(GameDefine.g_showMusicList.GetAt(i).m_musicID);
		}
		return ids;
	}

	[Fact]
	public void CategoriesChooseTheSongs()
	{
		Config config = Songs();
		int tab = GameDefine.MUSIC_LIST_TAB_UPDATE, asc = GameDefine.MUSIC_LIST_SORT_ASC;

		// Hot keeps songs with a nonzero hot rank: 1 (rank 2) and 3 (rank 1), while 2 and 4 have
		// rank 0. Genre -1 keeps all four songs. Genre 4 keeps the two Rock songs, 1 and 4.
		Assert.Equal(new List<int> { 1, 3 }, Shown(config, GameDefine.MUSIC_LIST_CAT_HOT, -1, tab, asc));
		Assert.Equal(new List<int> { 1, 2, 3, 4 }, Shown(config, GameDefine.MUSIC_LIST_CAT_GENRE, -1, tab, asc));
		Assert.Equal(new List<int> { 1, 4 }, Shown(config, GameDefine.MUSIC_LIST_CAT_GENRE, 4, tab, asc));
		// A genre that the list does not name falls under the last one, "Others".
		Assert.Equal(new List<int> { 3 }, Shown(config, GameDefine.MUSIC_LIST_CAT_GENRE, GameDefine.MAX_GENRE_COUNT - 1, tab, asc));
	}

	[Fact]
	public void EachTabSortsBothWays()
	{
		Config config = Songs();
		int cat = GameDefine.MUSIC_LIST_CAT_GENRE, asc = GameDefine.MUSIC_LIST_SORT_ASC, desc = GameDefine.MUSIC_LIST_SORT_DESC;

		Assert.Equal(new List<int> { 1, 2, 3, 4 }, Shown(config, cat, -1, GameDefine.MUSIC_LIST_TAB_UPDATE, asc));
		Assert.Equal(new List<int> { 4, 3, 2, 1 }, Shown(config, cat, -1, GameDefine.MUSIC_LIST_TAB_UPDATE, desc));
		// Equal levels keep the order the songs came in, whichever the direction.
		Assert.Equal(new List<int> { 4, 2, 1, 3 }, Shown(config, cat, -1, GameDefine.MUSIC_LIST_TAB_LEVEL, asc));
		Assert.Equal(new List<int> { 1, 3, 2, 4 }, Shown(config, cat, -1, GameDefine.MUSIC_LIST_TAB_LEVEL, desc));
		// Sorted by title: Alpha(2), Bravo(1), Charlie(4), Delta(3).
		Assert.Equal(new List<int> { 2, 1, 4, 3 }, Shown(config, cat, -1, GameDefine.MUSIC_LIST_TAB_TITLE, asc));
		Assert.Equal(new List<int> { 3, 4, 1, 2 }, Shown(config, cat, -1, GameDefine.MUSIC_LIST_TAB_TITLE, desc));
	}
}

/*
 * Holds constants and static state shared across the game: numeric codes for modes, levels, key
 * layouts, charge and storage types and message IDs; server page paths and delimiters; and global
 * lists, textures and manager references that other classes read and replace. Init fills the lane
 * position and note size tables and the two shop item arrays, so it has to run before any of those
 * are read.
 */
using UnityEngine;

public class GameDefine {

	/// <summary>
	/// Used by FileEncoder.CheckFolder to split a path on backslashes.
	/// </summary>
	public static string[] FOLDER_SPLITTER = { "\\" };
	public const int CLIENT_VERSION = 500;
	public const int FRAME_RATE = 30;

	public const string FILE_EXT_IMG = ".idoi";
	public const string FILE_EXT_SOUND = ".idom";
	public const string FILE_EXT_DAT = ".idon";

	public const string WEB_SUCCESS = "O2JAM_WEB";
	public const int MIN_INPUT_SIZE = 4;

	/// <summary>
	/// Mode codes; MAX_GAME_MODE sizes the first dimension of g_simpleList.
	/// </summary>
	public const int GM_SINGLE = 0;
	public const int GM_VS = 1;
	public const int MAX_GAME_MODE = 2;

	public const int GT_CLASSIC = 0;
	public const int GT_ANALOG = 1;
	public const int MAX_GAME_TYPE = 1;

	/// <summary>
	/// Level codes index the level dimension of MusicData's per-chart arrays and of g_simpleList.
	/// </summary>
	public const int GL_EASY = 0;
	public const int GL_NORMAL = 1;
	public const int GL_HARD = 2;
	public const int MAX_GAME_LEVEL = 3;

	/// <summary>
	/// Key layout codes index the rows of V_END_POS and NOTE_SIZE: row GK_2 has 2 lanes, GK_4 has 4
	/// and GK_5 has 5.
	/// </summary>
	public const int GK_2 = 0;
	public const int GK_4 = 1;
	public const int GK_5 = 2;
	public const int MAX_GAME_KEY = 3;

	/// <summary>
	/// MusicData.Set chooses CT_CHARGE when record field 95 is "N"; MusicRandomList adds a charged
	/// song only if it appears in g_myItemList.
	/// </summary>
	public const int CT_FREE = 0;
	public const int CT_CHARGE = 1;
	public const int MAX_CHARGE_TYPE = 2;

	/// <summary>
	/// ST_LOCAL songs load their images through Resources; any other value makes ImageLoader and
	/// ListImageMgr read a file from Tools.GetLocalPath.
	/// </summary>
	public const int ST_SERVER = 0;
	public const int ST_LOCAL = 1;
	public const int MAX_STORAGE_TYPE = 2;

	public const int ERM_JOIN_ID = 0;
	public const int ERM_JOIN_NICK = 1;
	public const int ERM_LOGIN_INVALID = 2;
	public const int ERM_NETWORK = 3;
	public const int ERM_BUY_OK = 4;
	public const int ERM_FIND_PWD_ID_INVALID = 5;
	public const int ERM_SYSTEM = 6;
	public const int ERM_TRANSFER_FAIL = 7;
	public const int MAX_ERM_COUNT = 8;

	public const int MAX_SPEED_STEP = 8;

	public const int PAYM_GEM = 1;
	public const int PAYM_CASH = 2;
	public const int MAX_PAYMETHOD = 3;
	public const int MAX_GEM_ITEM_COUNT = 3;

	public const int MAX_CHARGE_ITEM_COUNT = 4;

	/// <summary>
	/// JUDGE_NONE is -1, which sits below every real judgement code.
	/// </summary>
	public const int JUDGE_NONE = -1;
	public const int JUDGE_MISS = 0;
	public const int JUDGE_JUDGE_0 = 1;
	public const int JUDGE_JUDGE_1 = 2;
	public enum MEMBER_TYPE { REGULAR_MEMBER = 0 };
	public const float WAIT_TIME_CELL_0_01 = 0.01f;
	
	public static GameObject g_goPatcher;
	public static GameObject g_goClientMgr;

	/// <summary>
	/// g_musicList starts null, and the image loaders dereference it, so it has to be assigned
	/// before they run.
	/// </summary>
	public static MusicDataList g_musicList = null;
	public static SimpleMusicDataList g_showMusicList = new SimpleMusicDataList();
	public static MusicItemList g_musicItemList = new MusicItemList();
	public static MusicItemList g_myItemList = new MusicItemList();
	public static MusicRandomList g_randomPlayList = new MusicRandomList();

	/// <summary>
	/// The value sizes g_textureBanner once, during static initialisation; changing it later does
	/// not resize that array.
	/// </summary>
	public static int MAX_BANNER_COUNT = 4;
	public static Texture2D g_textureNotice = null;
	public static Texture2D[] g_textureBanner = new Texture2D[MAX_BANNER_COUNT];
	public static Texture2D g_textureGameBG = null;
	/// <summary>
	/// ListImageMgr destroys these objects on release and then sets the array to null.
	/// </summary>
	public static GameObject[] g_musicListCell;

	public static float MUSIC_PLAY_GAP = 0.25f;
	
	/// <summary>
	/// Both tables are indexed [key layout, lane], and Init fills them; the slots in rows 0 and 1
	/// beyond each row's lane count stay zero vectors.
	/// </summary>
	public static Vector3[,] V_END_POS = new Vector3[3, 5];
	public static Vector2[,] NOTE_SIZE = new Vector2[3, 5];
	
	public static MusicListMgr g_musicListMgr = null;

	public const int MUSIC_LIST_TAB_UPDATE = 0;
	public const int MUSIC_LIST_TAB_LEVEL = 1;
	public const int MUSIC_LIST_TAB_TITLE = 2;
	public const int MAX_MUSIC_LIST_TAB_COUNT = 3;

	public const int MUSIC_LIST_SORT_ASC = 0;		// 낮은 것, 오래된 것, A~Z 
	public const int MUSIC_LIST_SORT_DESC = 1;		// 높은 것, 최신 것, Z~A 

	public const int MUSIC_LIST_CAT_HOT = 0;
	public const int MUSIC_LIST_CAT_GENRE = 1;
	public const int MAX_MUSIC_LIST_CAT = 2;

	public const int MUSIC_GENRE_ALL = 0;
	public const int MAX_GENRE_COUNT = 7;
	/// <summary>
	/// Seven names, one for each genre index below MAX_GENRE_COUNT; index 0 is MUSIC_GENRE_ALL.
	/// </summary>
	public static string[] GENRE_TEXT = { "All", "Pop", "Electronica", "Dance", "Rock", "Classic", "Others"};

	public static string SERVER_URL = "http://game.rhythm.example";

	/// <summary>
	/// Each separator is held in a one-element array, the form string.Split takes for string
	/// separators.
	/// </summary>
	public static string[] WEB_SPLITTER_0 = { "||" };
	public static string[] WEB_SPLITTER_1 = { "##" };
	public static string[] WEB_SPLITTER_2 = { "^" };

	public const string DOWN_SERVER_URL = "http://download.rhythm.example/Android";
	public const string PAGE_HEART_BEAT = "/o2jam_user_on.jsp";
	public const string PAGE_USER_JOIN = "/o2jam_user_join.jsp";
	public const string PAGE_USER_QUICK_JOIN = "/o2jam_user_join4non.jsp";
	public const string PAGE_USER_LOG_IN = "/o2jam_user_login.jsp";
	public const string PAGE_USER_QUICK_LOG_IN = "/o2jam_user_login4non.jsp";
	public const string PAGE_CHECK_DEVICE = "/o2jam_check_device.jsp";
	public const string PAGE_USER_TRANSFER = "/o2jam_user_movetomomo.jsp";
	public const string PAGE_USER_GET_DEVICE_MEMBER_LIST = "/o2jam_user_getDeviceMemberList.jsp";
	public const string PAGE_USER_LOG_OUT = "/o2jam_user_logout.jsp";
	public const string PAGE_USER_FIND_PWD = "/o2jam_user_findpw.jsp";
	public const string PAGE_USER_REGIST_GAME_RESULT = "/o2jam_scoregem_insert.jsp";
	public const string PAGE_MUSIC_LIST = "/o2jam_music_list.jsp";

	public const string PAGE_PREPARE_BUY_CASH = "/o2jam_paycash_request.jsp";
	public const string PAGE_BUY_CASH = "/o2jam_paycash_call_am.jsp";
	public const string PAGE_BUY_ITEM = "/o2jam_user_purchase.jsp";

	public const string PAGE_ITEM_LIST = "/o2jam_item_list.jsp";
	public const string PAGE_MY_ITEM_LIST = "/o2jam_purchase_list.jsp";
	public const string PAGE_CHECK_PLAY = "/o2jam_check_play.jsp";
	public const string PAGE_REGIST_RECORD = "/o2jam_score_insert.jsp";
	public const string PAGE_UPDATE_MY_CASH_INFO = "/o2jam_user_balance.jsp";

	public const string PAGE_SHOP_CASH_TO_GEM = "/o2jam_convert_cashtogem.jsp";
	public const string PAGE_MUSIC_RANKING = "/o2jam_ranking_list.jsp";
	public const string PAGE_USER_TERM_OK = "/o2jam_user_term_ok.jsp";
	public const string PAGE_USER_CHANGE_PWD = "/o2jam_user_change_pwd.jsp";
	public const string PAGE_USER_CHANGE_JOIN = "/o2jam_user_change_join.jsp";

	/// <summary>
	/// Only the arrays are allocated here; their elements stay null until Init fills them.
	/// </summary>
	public static GemItem[] g_gemItem = new GemItem[MAX_GEM_ITEM_COUNT];
	public static CashItem[] g_cashItem = new CashItem[MAX_CHARGE_ITEM_COUNT];

	/// <summary>
	/// Indexed [mode, level, key], which is a different order from MusicData's [mode, key, level].
	/// Only the array is allocated here, and its elements start null.
	/// </summary>
	public static SimpleMusicDataList[,,] g_simpleList = new SimpleMusicDataList[MAX_GAME_MODE, MAX_GAME_LEVEL, MAX_GAME_KEY];

	public static string PG_ID = "1";

	public static PopupBuyCashConfirm g_popupBuyCashConfirm = null;

	public static ListImageMgr g_listImageMgr = null;

	/// <summary>
	/// Calling Init again keeps the layout values but replaces every cash and gem item with a new
	/// object.
	/// </summary>
	public static void Init()
	{
		// Lanes are symmetric around x = 0; for example, the two-lane row places its lanes at
		// -1.225 and +1.225, each 2.45 wide, so they meet at the centre.
		V_END_POS[0, 0] = new Vector3(-1.225f, -1.08f, -0.5f);
		V_END_POS[0, 1] = new Vector3( 1.225f, -1.08f, -0.5f);
		NOTE_SIZE[0,0] = new Vector2(2.45f, 0.3f);
		NOTE_SIZE[0,1] = new Vector2(2.45f, 0.3f);

		V_END_POS[1, 0] = new Vector3(-1.8f, -1.08f, -0.5f);
		V_END_POS[1, 1] = new Vector3(-0.6125f, -1.08f, -0.5f);
		V_END_POS[1, 2] = new Vector3( 0.6125f, -1.08f, -0.5f);
		V_END_POS[1, 3] = new Vector3( 1.8f, -1.08f, -0.5f);
		NOTE_SIZE[1,0] = new Vector2(1.31f, 0.3f);
		NOTE_SIZE[1,1] = new Vector2(1.225f, 0.3f);
		NOTE_SIZE[1,2] = new Vector2(1.225f, 0.3f);
		NOTE_SIZE[1,3] = new Vector2(1.31f, 0.3f);

		V_END_POS[2, 0] = new Vector3(-1.91f, -1.08f, -0.5f);
		V_END_POS[2, 1] = new Vector3(-0.967f, -1.08f, -0.5f);
		V_END_POS[2, 2] = new Vector3( 0f, -1.08f, -0.5f);
		V_END_POS[2, 3] = new Vector3( 0.967f, -1.08f, -0.5f);
		V_END_POS[2, 4] = new Vector3( 1.91f, -1.08f, -0.5f);
		NOTE_SIZE[2,0] = new Vector2(1.08f, 0.3f);
		NOTE_SIZE[2,1] = new Vector2(1.02f, 0.3f);
		NOTE_SIZE[2,2] = new Vector2(0.98f, 0.3f);
		NOTE_SIZE[2,3] = new Vector2(1.02f, 0.3f);
		NOTE_SIZE[2,4] = new Vector2(1.08f, 0.3f);

		for (int i = 0; i < MAX_CHARGE_ITEM_COUNT; i++)
		{
			g_cashItem[i] = new CashItem();
			// Items get IDs 1001 to 1004 in order of increasing price.
			g_cashItem[i].m_ID = 1001 + i;
			switch(i)
			{
			case 0: g_cashItem[i].m_price = 1000; break;
			case 1: g_cashItem[i].m_price = 3000; break;
			case 2: g_cashItem[i].m_price = 5000; break;
			case 3: g_cashItem[i].m_price = 10000; break;
			}
			// For example, a price of 3000 gives the name "Credits 3000".
			g_cashItem[i].m_strName = string.Format("Credits {0}", g_cashItem[i].m_price);
		}

		for (int i = 0; i < MAX_GEM_ITEM_COUNT; i++)
		{
			g_gemItem[i] = new GemItem();
			switch(i)
			{
			case 0: g_gemItem[i].m_cash = 1000; break;
			case 1: g_gemItem[i].m_cash = 3000; break;
			case 2: g_gemItem[i].m_cash = 10000; break;
			}
			// Gems are ten times the cash amount, so the 1000 cash item gives 10000 gems.
			g_gemItem[i].m_gem = g_gemItem[i].m_cash * 10;
		}
	}
}

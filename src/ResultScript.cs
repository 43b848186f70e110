/*
 * Runs the post-game result screen. Awake builds rows of digit sprites from one prefab, one object
 * per decimal place, for score, best score, top ranker, combo and judgement counts, and gem
 * rewards. Start fills these rows from GameRecord, shows the new-record and perfect animations and
 * sends the result to the server. Each frame, Update advances a three-stage animation: the score
 * counts up, the rank sprite shrinks into place, then the best score counts from the old best to
 * the new score, and each stage sets the start time of the next. While m_bOnNetwork is set, Update
 * also polls the server reply, which adds gems and may fill the ranker row.
 */
using System;
using UnityEngine;

public class ResultScript : MonoBehaviour
{
	private const int MAX_SCORE_CIPHER = 6;
	private const int MAX_RECORD_CIPHER = 4;
	/// <summary>
	/// These values index NUM_SIZE and are also passed as the animation index to PlayAnim, so one
	/// value picks both a digit row's size and its digit style.
	/// </summary>
	private const int NUM_TYPE_BEST_SCORE = 0;
	private const int NUM_TYPE_RANKER = 1;
	private const int NUM_TYPE_SCORE = 2;
	private const int NUM_TYPE_GAME_RECORD = 3;
	private const int NUM_TYPE_REWARD = 4;
	private const int NUM_TYPE_EVENT = 5;
	private const int MAX_NUM_TYPE = 6;

	/// <summary>
	/// Index i in each digit array is decimal place i; InitUI places place 0 rightmost and moves
	/// each higher place further left.
	/// </summary>
	public GameObject[] m_numScore = new GameObject[MAX_SCORE_CIPHER];
	public GameObject[] m_numBestScore = new GameObject[MAX_SCORE_CIPHER];
	public GameObject[] m_numRankerScore = new GameObject[MAX_SCORE_CIPHER];
	public GameObject[] m_numJam_0 = new GameObject[MAX_RECORD_CIPHER];
	public GameObject[] m_numJam_1 = new GameObject[MAX_RECORD_CIPHER];
	public GameObject[] m_numMiss = new GameObject[MAX_RECORD_CIPHER];
	public GameObject[] m_numMaxCombo = new GameObject[MAX_RECORD_CIPHER];
	public GameObject[] m_numGemMoney = new GameObject[MAX_RECORD_CIPHER];
	public GameObject[] m_numEventGemMoney = new GameObject[MAX_RECORD_CIPHER];

	public GameObject m_gameInfoKey;
	public GameObject m_gameInfoLevel;
	public GameObject m_popupLoading;
	public GameObject m_goPopupStartGame;
	private PopupStartGame	m_popupStartGame;

	public UIMusicList m_bg;
	private int									m_curScore;
	private int									m_curTargetScore;

	// rank
	public GameObject		m_rank;
	private PackedSprite	m_spriteRank;

	public GameObject m_eventMark;
	public GameObject m_eventPlus;

	public GameObject m_aniNewRecord;
	public GameObject m_aniPerfect;

	private GameRecord m_record;

	/// <summary>
	/// Delay between a result sound and the matching animation; it stays 0 except on iPhone and
	/// Android.
	/// </summary>
	private float m_soundGapTime = 0.0f;
	private float m_fCurTime;
	private AudioManager m_audioMgr;

	private GameObject	m_goPopupQuit;
	public PopupQuit	m_popupQuit;

	public GameObject	m_goCashInfo;
	private UIMyCashInfo m_cashInfo;

	private ClientMgr		m_client;
	private Config			m_config;
	private DownLoader		m_downLoader;
	private MyInfo			m_myInfo;

	public GameObject m_popupWaiting;
	private bool m_bOnNetwork;
	private int m_oldBestScore;
	public SpriteText m_txtRanker;
	private int m_rankerScore;

	private enum AniType {
		ANI_TYPE_NONE = -1,
		ANI_SCORE,
		ANI_RANK,
		ANI_BEST_SCORE,
		MAX_ANI_TYPE,
    }
	private AniType m_aniType = AniType.ANI_TYPE_NONE;
	private float m_scoreAniTime = 1.2f;
	private float m_rankAniTime = 0.1f;
	private float m_bestScoreAniTime = 0.15f;
	/// <summary>
	/// Start time of each animation stage; a stage does nothing until the current time passes its
	/// entry.
	/// </summary>
	float[] m_fAniStartTime = new float[(int)AniType.MAX_ANI_TYPE];

	Vector2[] NUM_SIZE = new Vector2[MAX_NUM_TYPE];
	void Awake()
	{
		NUM_SIZE[NUM_TYPE_BEST_SCORE]	= new Vector2(0.11f, 0.15f);
		NUM_SIZE[NUM_TYPE_RANKER]		= new Vector2(0.12f, 0.17f);
		NUM_SIZE[NUM_TYPE_SCORE]		= new Vector2(0.31f, 0.45f);
		NUM_SIZE[NUM_TYPE_GAME_RECORD]	= new Vector2(0.09f, 0.125f);
		NUM_SIZE[NUM_TYPE_REWARD]		= new Vector2(0.11f, 0.15f);
		NUM_SIZE[NUM_TYPE_EVENT]		= new Vector2(0.06f, 0.08f);

		m_config = Config.instance;
		// InitUI runs before the platform check, and SetScore and the other fillers run later in
		// Start, after every digit object exists.
		Tools.ResumeNetwork();

		m_record = GameRecord.instance;
		m_client = Tools.GetClientMgr();
		m_downLoader = m_client.m_downLoader;
		m_myInfo = MyInfo.instance;

		InitUI();

		if ((Application.platform == RuntimePlatform.IPhonePlayer)
			|| (Application.platform == RuntimePlatform.Android)
			)
		{
			m_soundGapTime = 0.32f;
		}

		GameObject go = GameObject.Find("Main Camera");
		m_audioMgr = (AudioManager)go.GetComponent("AudioManager");

		Tools.Activate(m_popupLoading.transform, false);
		m_popupStartGame = (PopupStartGame)m_goPopupStartGame.GetComponent("PopupStartGame");

		Tools.Activate(m_aniNewRecord.transform, false);
		Tools.Activate(m_aniPerfect.transform, false);

		Tools.Activate(m_popupWaiting.transform, false);

		m_cashInfo = (UIMyCashInfo)m_goCashInfo.GetComponent("UIMyCashInfo");
		m_cashInfo.UpdateMyCash();
		m_bOnNetwork = false;
	}

	void InitUI()
	{
		m_bg.SetRealTime(m_config.g_curMusicData);

		m_spriteRank = (PackedSprite)m_rank.GetComponent("PackedSprite");
		m_spriteRank.PlayAnim(0, m_record.m_rank);
		m_spriteRank.Hide(true);
		// The rank stays hidden at zero scale until ShowScore unhides it and ShowRank scales it
		// in.
		m_rank.transform.localScale = new Vector3(0,0,0);

		PackedSprite _PackedSprite;

		GameObject goPrefab = (GameObject)Resources.Load( "SceneResult/Prefab/PrefResultNum" );

		// Best-score digits start hidden; SetBestScore in Start reveals the significant ones.
		GameObject goPosParent = GameObject.Find("UINumBestScore");
		for ( int i = 0; i < MAX_SCORE_CIPHER; i++ )
		{
			m_numBestScore[i] = (GameObject)Instantiate( goPrefab );
			m_numBestScore[i].transform.parent = goPosParent.transform;
			m_numBestScore[i].transform.position = new Vector3( 0.83f - 0.115f * i, 0.64f, -1.0f);
			m_numBestScore[i].name = "UINumBestScore_" + i;

			_PackedSprite = (PackedSprite)m_numBestScore[i].GetComponent("PackedSprite");
			_PackedSprite.SetSize(NUM_SIZE[NUM_TYPE_BEST_SCORE].x, NUM_SIZE[NUM_TYPE_BEST_SCORE].y);
			_PackedSprite.Hide(true);
		}

		goPosParent = GameObject.Find("UINumRanker");
		// Ranker digits start showing 0; CheckNetwork overwrites them only when the reply carries
		// a rank.
		for ( int i = 0; i < MAX_SCORE_CIPHER; i++ )
		{
			m_numRankerScore[i] = (GameObject)Instantiate( goPrefab );
			m_numRankerScore[i].transform.parent = goPosParent.transform;
			m_numRankerScore[i].transform.position = new Vector3( 2.41f - 0.115f * i, 0.64f, -1.0f);
			m_numRankerScore[i].name = "UINumRanker_" + i;

			_PackedSprite = (PackedSprite)m_numRankerScore[i].GetComponent("PackedSprite");
			_PackedSprite.SetSize(NUM_SIZE[NUM_TYPE_RANKER].x, NUM_SIZE[NUM_TYPE_RANKER].y);
			_PackedSprite.PlayAnim(NUM_TYPE_RANKER,0);
		}

		goPosParent = GameObject.Find("UINumScore");
		for ( int i = 0; i < MAX_SCORE_CIPHER; i++ )
		{
			m_numScore[i] = (GameObject)Instantiate( goPrefab );
			m_numScore[i].transform.parent = goPosParent.transform;
			m_numScore[i].transform.position = new Vector3( (1.6f - 0.32f * i), 0.02f, -1.0f);
			m_numScore[i].name = "UINumScore_" + i;

			_PackedSprite = (PackedSprite)m_numScore[i].GetComponent("PackedSprite");
			_PackedSprite.SetSize(NUM_SIZE[NUM_TYPE_SCORE].x, NUM_SIZE[NUM_TYPE_SCORE].y);
			_PackedSprite.PlayAnim(NUM_TYPE_SCORE,0);
		}

		goPosParent = GameObject.Find("UINumMaxCombo");
		for ( int i = 0; i < MAX_RECORD_CIPHER; i++ )
		{
			m_numMaxCombo[i] = (GameObject)Instantiate( goPrefab );
			m_numMaxCombo[i].transform.parent = goPosParent.transform;
			m_numMaxCombo[i].transform.position = new Vector3( -0.035f - 0.095f * i, -0.56f, -1.0f);
			m_numMaxCombo[i].name = "UINumMaxCombo_" + i;

			_PackedSprite = (PackedSprite)m_numMaxCombo[i].GetComponent("PackedSprite");
			_PackedSprite.SetSize(NUM_SIZE[NUM_TYPE_GAME_RECORD].x, NUM_SIZE[NUM_TYPE_GAME_RECORD].y);
			_PackedSprite.PlayAnim(NUM_TYPE_GAME_RECORD,0);
			_PackedSprite.Hide(true);
		}
		goPosParent = GameObject.Find("UINumJam_0");
		for ( int i = 0; i < MAX_RECORD_CIPHER; i++ )
		{
			m_numJam_0[i] = (GameObject)Instantiate( goPrefab );
			m_numJam_0[i].transform.parent = goPosParent.transform;
			m_numJam_0[i].transform.position = new Vector3( 0.785f - 0.095f * i, -0.56f, -1.0f);
			m_numJam_0[i].name = "UINumJam_0_" + i;

			_PackedSprite = (PackedSprite)m_numJam_0[i].GetComponent("PackedSprite");
			_PackedSprite.SetSize(NUM_SIZE[NUM_TYPE_GAME_RECORD].x, NUM_SIZE[NUM_TYPE_GAME_RECORD].y);
			_PackedSprite.PlayAnim(NUM_TYPE_GAME_RECORD,0);
			_PackedSprite.Hide(true);
		}

		goPosParent = GameObject.Find("UINumJam_1");
		for ( int i = 0; i < MAX_RECORD_CIPHER; i++ )
		{
			m_numJam_1[i] = (GameObject)Instantiate( goPrefab );
			m_numJam_1[i].transform.parent = goPosParent.transform;
			m_numJam_1[i].transform.position = new Vector3( 1.615f - 0.095f * i, -0.56f, -1.0f);
			m_numJam_1[i].name = "UINumJam_1_" + i;

			_PackedSprite = (PackedSprite)m_numJam_1[i].GetComponent("PackedSprite");
			_PackedSprite.SetSize(NUM_SIZE[NUM_TYPE_GAME_RECORD].x, NUM_SIZE[NUM_TYPE_GAME_RECORD].y);
			_PackedSprite.PlayAnim(NUM_TYPE_GAME_RECORD,0);
			_PackedSprite.Hide(true);
		}

		goPosParent = GameObject.Find("UINumJam_Miss");
		for ( int i = 0; i < MAX_RECORD_CIPHER; i++ )
		{
			m_numMiss[i] = (GameObject)Instantiate( goPrefab );
			m_numMiss[i].transform.parent = goPosParent.transform;
			m_numMiss[i].transform.position = new Vector3( 2.43f - 0.095f * i, -0.56f, -1.0f);
			m_numMiss[i].name = "UINumJam_Miss_" + i;

			_PackedSprite = (PackedSprite)m_numMiss[i].GetComponent("PackedSprite");
			_PackedSprite.SetSize(NUM_SIZE[NUM_TYPE_GAME_RECORD].x, NUM_SIZE[NUM_TYPE_GAME_RECORD].y);
			_PackedSprite.PlayAnim(NUM_TYPE_GAME_RECORD,0);
			_PackedSprite.Hide(true);
		}

		// gem

		goPosParent = GameObject.Find("UINumGem");
		for ( int i = 0; i < MAX_RECORD_CIPHER; i++ )
		{
			m_numGemMoney[i] = (GameObject)Instantiate( goPrefab );
			m_numGemMoney[i].transform.parent = goPosParent.transform;
			m_numGemMoney[i].transform.position = new Vector3( 0.27f - 0.11f * i, -1.0f, -1.0f);
			m_numGemMoney[i].name = "UINumGem_" + i;

			_PackedSprite = (PackedSprite)m_numGemMoney[i].GetComponent("PackedSprite");
			_PackedSprite.SetSize(NUM_SIZE[NUM_TYPE_REWARD].x, NUM_SIZE[NUM_TYPE_REWARD].y);
			_PackedSprite.PlayAnim(NUM_TYPE_REWARD,0);
		}

		// Event-gem digits use localPosition relative to their parent, because SetGemMoney reads
		// that x to place the plus sign.
		goPosParent = GameObject.Find("UINumEventGem");
		for ( int i = 0; i < MAX_RECORD_CIPHER; i++ )
		{
			m_numEventGemMoney[i] = (GameObject)Instantiate( goPrefab );
			m_numEventGemMoney[i].transform.parent = goPosParent.transform;
			m_numEventGemMoney[i].transform.localPosition = new Vector3( 0.181f - 0.06f * i, 0.0f, -1.0f);
			m_numEventGemMoney[i].name = "UINumEventGem_" + i;

			_PackedSprite = (PackedSprite)m_numEventGemMoney[i].GetComponent("PackedSprite");
			_PackedSprite.SetSize(NUM_SIZE[NUM_TYPE_EVENT].x, NUM_SIZE[NUM_TYPE_EVENT].y);
			_PackedSprite.Hide(true);
		}

		// The event mark stays hidden unless SetGemMoney finds event gems in the server reply.
		Tools.Activate(m_eventMark.transform, false);
	}

	void Start()
	{
		PackedSprite _PackedSprite = (PackedSprite)m_gameInfoKey.GetComponent("PackedSprite");
		_PackedSprite.PlayAnim(m_config.m_gameKey, 0);

		_PackedSprite = (PackedSprite)m_gameInfoLevel.GetComponent("PackedSprite");
		_PackedSprite.PlayAnim(m_config.m_gameDiffidulty, 0);

		m_aniType = AniType.ANI_SCORE;
		m_audioMgr.PlaySound(AudioManager.GameSound.GS_RESULT_SCORE);
		// The score count-up starts one sound gap after the score sound begins.
		m_fAniStartTime[(int)AniType.ANI_SCORE] = Time.time + m_soundGapTime;

		SetScore( m_record.m_score );

		SetRecord();

		// The old best is read before CheckScore runs, and m_newRecord and m_perfect are read only
		// after it.
		m_oldBestScore = m_record.GetBestScore();
		SetBestScore( m_oldBestScore, true);

		m_record.CheckScore();
		if ( m_record.m_newRecord == 1 ) {	// 신기록이면 애니 플레이
			Tools.Activate(m_aniNewRecord.transform, true);
		}
		if ( m_record.m_perfect == 1 ) {	// 퍼펙트면 애니 플레이
			Tools.Activate(m_aniPerfect.transform, true);
		}

		SendResult();
	}

	private void OnQuitGame()
	{
		// The quit popup is created from its prefab only when none is assigned or created yet,
		// then reused on later presses.
		if ( null == this.m_popupQuit ) {
			if (m_goPopupQuit == null) {
				m_goPopupQuit = (GameObject)Instantiate(Resources.Load("Common/PrefPopupQuit", typeof(GameObject)));
			}
			this.m_popupQuit = (PopupQuit)this.m_goPopupQuit.GetComponent("PopupQuit");
		}
		this.m_popupQuit.ShowPopup();
	}

	void Update()
	{
		// The Android back key opens the quit popup.
		if (Application.platform == RuntimePlatform.Android && Input.GetKeyDown(KeyCode.Escape))
		{
			OnQuitGame();
		}
		if (m_bOnNetwork)
		{
			CheckNetwork();
		}

		// One timestamp per frame is shared by all three animation stages.
		m_fCurTime = Time.time;

		ShowScore();
		ShowRank();
		ShowBestScore();
	}

	/// <summary>
	/// The reply is split into fields: 2 is the result code, 3 and 4 are regular and event gems, 5
	/// is a rank, and 6 holds ranker data. Any failure shows the error popup and stops polling.
	/// </summary>
	void CheckNetwork()
	{
		if (null != m_downLoader.m_www.error) {
			ShowNetworkError();

			m_bOnNetwork = false;
			Tools.Activate(m_popupWaiting.transform, false);
			return;
		}

		if (false == m_downLoader.m_www.isDone) {
			return;
		}

		string reply = m_downLoader.m_www.text;
		reply = Tools.SafeTrim(reply);
		if (false == Tools.CheckValidPacket(reply)) {
			ShowNetworkError();
			m_bOnNetwork = false;
			Tools.Activate(m_popupWaiting.transform, false);
			return;
		}

		string[] strArr = reply.Split(GameDefine.WEB_SPLITTER_0);
		int result = Tools.GetIntVal(strArr[2]);
		if (result != 0)
		{
			m_bOnNetwork = false;
			ShowNetworkError();
			Tools.Activate(m_popupWaiting.transform, false);
			return;
		}
		m_record.m_gemMoney	= Tools.GetIntVal(strArr[3]);
		m_record.m_eventGemMoney = Tools.GetIntVal(strArr[4]);
		// Unlike the recharge flow, gems are added to the player's balance.
		m_myInfo.m_gem += m_record.m_gemMoney + m_record.m_eventGemMoney;
		SetGemMoney();
		m_cashInfo.UpdateMyCash();

		Tools.Activate(m_popupWaiting.transform, false);
		// Polling stops before the rank is parsed, so this reply is handled exactly once.
		m_bOnNetwork = false;

		int nRank = Tools.GetIntVal(strArr[5]);
		// A rank of zero or less leaves the ranker row showing 0.
		if (nRank <= 0)
			return;
		// The ranker subfield is split again: element 1 is shown as text and element 2 is the
		// ranker's score.
		string[] rankerInfo = strArr[6].Split(GameDefine.WEB_SPLITTER_1);
		m_rankerScore = Tools.GetIntVal(rankerInfo[2]);
		m_txtRanker.Text = rankerInfo[1];

		SetRankerScore(m_rankerScore);
	}

	public void CloseQuitPopup()
	{
	}

	public void RetrySendResult()
	{
		SendResult();
	}

	/// <summary>
	/// Sends the result and turns on reply polling, with the waiting popup shown until CheckNetwork
	/// finishes.
	/// </summary>
	public void SendResult()
	{
		string param = Tools.GetGameLog(m_config.g_curMusicData.m_musicID, m_config.m_gameDiffidulty, m_config.m_gameKey, m_record.m_score, m_record.m_maxCombo, m_record.m_rank);

		m_client.DoRegistGameResult(
			m_config.g_curMusicData.m_musicID
			, m_config.m_gameDiffidulty
			, m_config.m_gameKey
			, 0
			, m_record.m_score
			, m_config.GAME_ID
			, m_record.m_maxNoteCount
			, m_record.m_maxCombo
			, m_record.m_rank
			, m_record.m_perfect
			, param);

		m_bOnNetwork = true;
		Tools.Activate(m_popupWaiting.transform, true);
	}

	public void ShowNetworkError()
	{
		PopupError pe = Tools.GetPopupError();
		pe.ShowErrorMsg(3, 1);
	}

	/// <summary>
	/// Digits are drawn from the highest place down, with GetCipherNum giving the digit at place i.
	/// Regular gems show from the first nonzero digit and always show place 0. For example, 305
	/// over four places hides place 3 and shows 3, 0, 5, while 0 shows a single 0.
	/// </summary>
	void SetGemMoney()
	{
		bool bPrint = false;
		int	nCipher;

		PackedSprite _PackedSprite;

		// 그냥 받을 보석
		for ( int i = MAX_RECORD_CIPHER-1; i >= 0; i-- ) {
			nCipher = Tools.GetCipherNum(m_record.m_gemMoney, i);
			if ( nCipher != 0 || 0 == i ) {
				bPrint = true;
			}

			_PackedSprite = (PackedSprite)m_numGemMoney[i].GetComponent("PackedSprite");
			_PackedSprite.Hide(!bPrint); if ( false == bPrint ) continue;

			_PackedSprite.PlayAnim(NUM_TYPE_REWARD, nCipher);
		}

		// 이벤트 보석
		if ( m_record.m_eventGemMoney <= 0 ) {
			return;
		}

		Tools.Activate(m_eventMark.transform, true);
		bPrint = false;
		float fEventNumXpos = 0;

		// This loop has no place-0 clause; since the amount is positive, some nonzero digit turns
		// printing on. fEventNumXpos records the x of the leading digit.
		for ( int i = MAX_RECORD_CIPHER-1; i >= 0; i-- ) {
			nCipher = Tools.GetCipherNum(m_record.m_eventGemMoney, i);
			if ( nCipher != 0 ) {
				if ( false == bPrint ) {
					fEventNumXpos = m_numEventGemMoney[i].transform.localPosition.x;
				}
				bPrint = true;
			}

			_PackedSprite = (PackedSprite)m_numEventGemMoney[i].GetComponent("PackedSprite");
			_PackedSprite.Hide(!bPrint); if ( false == bPrint ) continue;

			_PackedSprite.PlayAnim(NUM_TYPE_EVENT, nCipher);
		}

		// The plus sign sits 0.063 left of the leading digit. For 25, place 1 is at 0.181 - 0.06 =
		// 0.121, so the plus goes at 0.058.
		m_eventPlus.transform.localPosition = new Vector3(fEventNumXpos-0.063f, 0.0f, -1.0f);
	}

	void ShowBestScore()
	{
		if ( AniType.ANI_BEST_SCORE != m_aniType ) {
			return;
		}

		// ShowRank sets this start half a second after the rank settles.
		if ( m_fAniStartTime[(int)AniType.ANI_BEST_SCORE] > m_fCurTime ) {
			return;
		}

		// Without a new record, the stage ends and the old best stays on screen.
		if ( 0 == m_record.m_newRecord ) {	// 신기록이 아니면 그냥 회전 멈춤
			m_aniType = AniType.ANI_TYPE_NONE;
			return;
		}

		float per = (m_fCurTime - m_fAniStartTime[(int)AniType.ANI_BEST_SCORE]) / m_bestScoreAniTime;
		int	score;

		if ( per >= 1.0f ) {
			m_aniType = AniType.ANI_TYPE_NONE;
			score = m_record.m_score;
			per = 1.0f;
		}
		else {
			// The display moves linearly from the old best to the new score. With old 40000, new
			// 50000 and per 0.5, it shows 45000.
			score = (int)( (m_record.m_score - m_oldBestScore) * per + m_oldBestScore );
		}
		SetBestScore(score, false);
	}

	void SetBestScore( int score, bool bEnforce)
	{
		int nCipher;
		bool bPrint = false;

		PackedSprite _PackedSprite;

		// Leading zeros are hidden and place 0 always shows, so a score of 0 displays a single 0.
		for ( int i = (MAX_SCORE_CIPHER - 1); i >= 0; i-- ) {
			nCipher = Tools.GetCipherNum(score, i);
			if ( nCipher != 0 || 0 == i ) {
				bPrint = true;
			}

			_PackedSprite = (PackedSprite)m_numBestScore[i].GetComponent("PackedSprite");
			_PackedSprite.Hide(!bPrint); if ( false == bPrint ) continue;

			_PackedSprite.PlayAnim(NUM_TYPE_BEST_SCORE, nCipher);
		}
	}

	void SetRankerScore(int score)
	{
		int nCipher;
		bool bPrint = false;

		PackedSprite _PackedSprite;

		for ( int i = (MAX_SCORE_CIPHER - 1); i >= 0; i-- ) {
			nCipher = Tools.GetCipherNum(score, i);
			if ( nCipher != 0 || 0 == i ) {
				bPrint = true;
			}

			_PackedSprite = (PackedSprite)m_numRankerScore[i].GetComponent("PackedSprite");
			_PackedSprite.Hide(!bPrint); if ( false == bPrint ) continue;

			_PackedSprite.PlayAnim(NUM_TYPE_RANKER, nCipher);
		}
	}

	void SetRecord()
	{
		PackedSprite _PackedSprite;

		int digit = 0;
		int nCipher;
		bool bPrint = false;

		bPrint = false;
		digit = Tools.GetMaxCipher(m_record.m_maxCombo);
		// The loop starts at GetMaxCipher's place rather than the top of the array. Places above
		// it are never touched and stay hidden as InitUI left them.
		for ( int i = digit; i >= 0; i--) {
			nCipher = Tools.GetCipherNum(m_record.m_maxCombo, i);
			if ( nCipher != 0 || 0 == i ) {
				bPrint = true;
			}

			_PackedSprite = (PackedSprite)m_numMaxCombo[i].GetComponent("PackedSprite");
			_PackedSprite.Hide(!bPrint);
			_PackedSprite.PlayAnim(NUM_TYPE_GAME_RECORD, nCipher);
		}

		bPrint = false;
		digit = Tools.GetMaxCipher(m_record.m_Jam_0Count);
		for ( int i = digit; i >= 0; i--) {
			nCipher = Tools.GetCipherNum(m_record.m_Jam_0Count, i);
			if ( nCipher != 0 || 0 == i ) {
				bPrint = true;
			}

			_PackedSprite = (PackedSprite)m_numJam_0[i].GetComponent("PackedSprite");
			_PackedSprite.Hide(!bPrint);
			_PackedSprite.PlayAnim(NUM_TYPE_GAME_RECORD, nCipher);
		}

		bPrint = false;
		digit = Tools.GetMaxCipher(m_record.m_Jam_1Count);
		for ( int i = digit; i >= 0; i-- ) {
			nCipher = Tools.GetCipherNum(m_record.m_Jam_1Count, i);
			if ( nCipher != 0 || 0 == i ) {
				bPrint = true;
			}

			_PackedSprite = (PackedSprite)m_numJam_1[i].GetComponent("PackedSprite");
			_PackedSprite.Hide(!bPrint);
			_PackedSprite.PlayAnim(NUM_TYPE_GAME_RECORD, nCipher);
		}

		bPrint = false;
		digit = Tools.GetMaxCipher(m_record.m_MissCount);
		for ( int i = digit; i >= 0; i-- ) {
			nCipher = Tools.GetCipherNum(m_record.m_MissCount, i);
			if ( nCipher != 0 || 0 == i ) {
				bPrint = true;
			}

			_PackedSprite = (PackedSprite)m_numMiss[i].GetComponent("PackedSprite");
			_PackedSprite.Hide(!bPrint);
			_PackedSprite.PlayAnim(NUM_TYPE_GAME_RECORD, nCipher);
		}
	}

	void ShowRank()
	{
		if ( AniType.ANI_RANK != m_aniType ) {
			return;
		}

		// The rank stage lasts 0.1 seconds; a negative per means its delayed start has not come
		// yet.
		float per = (m_fCurTime - m_fAniStartTime[(int)AniType.ANI_RANK]) / m_rankAniTime;

		// revory time
		if ( per < 0.0f ) {
			return;
		}

		if ( per > 1.0f ) {
			per = 1.0f;

			// When the rank animation completes, the best-score stage is scheduled to begin 0.5
			// seconds later.
			m_aniType = AniType.ANI_BEST_SCORE;
			m_fAniStartTime[(int)AniType.ANI_BEST_SCORE] = m_fCurTime + 0.5f;
		}

		// Scale goes from 10 at the start to 1 at the end; halfway (per 0.5) it is 5.5.
		float fScale = 10.0f - 9.0f * per;
		m_rank.transform.localScale = new Vector3( fScale, fScale, fScale );
	}

	void SetScore(int score)
	{
		// This shows the final score at once; ShowScore then restarts the count-up from 0 once its
		// start time passes.
		m_curScore = 0;
		m_curTargetScore = score;

		int nCipher;
		bool bPrint = false;

		PackedSprite _PackedSprite;

		for ( int i = (MAX_SCORE_CIPHER - 1); i >= 0; i-- ) {
			nCipher = Tools.GetCipherNum(m_curTargetScore, i);
			if ( nCipher != 0 || 0 == i ) {
				bPrint = true;
			}

			_PackedSprite = (PackedSprite)m_numScore[i].GetComponent("PackedSprite");
			_PackedSprite.Hide(!bPrint); if ( false == bPrint ) continue;

			_PackedSprite.PlayAnim(NUM_TYPE_SCORE, nCipher);
		}
	}

	void SetJudge()
	{

	}

	void ShowScore()
	{
		if ( AniType.ANI_SCORE != m_aniType ) {
			return;
		}

		float per = (m_fCurTime - m_fAniStartTime[(int)AniType.ANI_SCORE]) / m_scoreAniTime;

		// revory time
		if ( per < 0.0f ) {
			return;
		}

		// Past the end, the count-up clamps to the target, plays the rank sound, unhides the rank
		// and starts the rank stage one sound gap later.
		if ( per > 1.0f ) {
			per = 1.0f;
			m_aniType = AniType.ANI_RANK;
			m_fAniStartTime[(int)AniType.ANI_RANK] = m_fCurTime + m_soundGapTime;
			m_audioMgr.PlaySound(AudioManager.GameSound.GS_RESULT_RANK);

			m_spriteRank.Hide(false);
		}

		// With a target of 50000, at 0.6 s into the 1.2 s stage per is 0.5, so it shows 25000.
		m_curScore = (int)(m_curTargetScore * per);

		int nCipher;
		bool bPrint = false;

		PackedSprite _PackedSprite;

		for ( int i = (MAX_SCORE_CIPHER - 1); i >= 0; i-- ) {
			nCipher = Tools.GetCipherNum(m_curScore, i);
			if ( nCipher != 0 || 0 == i ) {
				bPrint = true;
			}

			_PackedSprite = (PackedSprite)m_numScore[i].GetComponent("PackedSprite");
			_PackedSprite.Hide(!bPrint); if ( false == bPrint ) continue;

			_PackedSprite.PlayAnim(NUM_TYPE_SCORE, nCipher);
		}
	}

	public void Retry()
	{
		// Restarts the same song that was just played.
		Tools.StartGame(m_config.g_curMusicData.m_musicID);
	}

	public void Music()
	{
		// The loading popup is shown before memory is cleared and the next scene loads.
		Tools.Activate(m_popupLoading.transform, true);
		m_audioMgr.PlaySound(AudioManager.GameSound.GS_BUTTON);
		Tools.ClearMemory();
		Application.LoadLevel("ImageLoader");
	}

	public void OnRandomPlay()
	{
		int musicID = GameDefine.g_randomPlayList.GetNewRandomMusicID();
		MusicData data = GameDefine.g_musicList.FindByID(musicID);
		// If the random id has no music data, the screen stays as it is.
		if (data == null)
			return;

		m_config.g_curMusicData = data;
		Tools.StartGame(data.m_musicID);
	}
}

/*
 * Runs one play session of a lane-based rhythm game as a Unity component. Start reads the shared
 * Config, applies speed mode and the scroll-speed step, and asks MusicInfo to load the chart.
 * Update waits until that chart is ready, then InitGame computes every note's timing, builds the
 * lane UI and starts the InitGameObject coroutine, which loads the audio and fills the note pools
 * while a loading gauge advances. Once m_bInit is set, each frame advances a scaled clock, starts
 * the audio after a short gap, judges held, missed and expired notes, spawns notes whose show time
 * has come and checks for the end of the session. Button handlers judge the front note of each
 * lane queue, Judge updates score, combo and life in the shared GameRecord, and the pause, quit
 * and resume paths rebase the clock on the audio position through AdjustTime.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
 
using Defines;
 
public class GameMgr : MonoBehaviour {
	
	/// <summary>
	/// Codes compared with Note.m_noteType in the spawn, judge and cleanup switches; analog notes
	/// match a case everywhere but get no handling.
	/// </summary>
	public const int NOTE_TYPE_NORMAL = 0;
	public const int NOTE_TYPE_LONG   = 1;
	public const int NOTE_TYPE_ANALOG = 2;
	
	/// <summary>
	/// Sizes every per-lane array; the chart's m_maxKey picks how many of these lanes are in use,
	/// and SetUI only lays out 2, 4 or 5.
	/// </summary>
	public const int MAX_NOTE_BUTTON_COUNT = 5;
   	public const int MAX_KEY_TYPE_OBJECT = 15;
   	/// <summary>
   	/// Also serves as the per-lane pool size for 5-key charts in InitGameObject.
   	/// </summary>
   	private const int MAX_FRAME_RATE = 30;
	/// <summary>
	/// Seconds of frame time that pass before Update starts the audio; it is subtracted when music
	/// time is derived and added back in AdjustTime, so both clocks stay aligned.
	/// </summary>
	private const float MUSIC_START_GAP = 0.5f;
	public const float NOTE_FADE_RATE = 0.18f;
	public const float LONG_NOTE_FADE_RATE = 0.175f;
	/// <summary>
	/// Number of score digit sprite groups built in InitGameObject and redrawn by DrawScore, so
	/// scores are shown with at most 8 digits.
	/// </summary>
	private const int MAX_SCORE_CIPHER = 8;
	 
 	private enum JudgePoint
	{
		JP_JAM_0 = 100,
		JP_JAM_1 = 50,
	}
	
	private float m_lifeAdd;
	/// <summary>
	/// Life change applied on every miss; CheckSpeedMode divides it by 3 once in speed mode, giving
	/// about -25.67.
	/// </summary>
	private float m_lifeSubtract = -77f;
	/// <summary>
	/// Indexed by m_comboInfo.m_comboMulti in GetAddPoint, so the multiplier must stay in 0..4; for
	/// example a multiplier of 3 adds 42 points per hit.
	/// </summary>
	public int[] COMBO_ADD_POINT = {0,0,21,42,83};
	private float m_maxLife = 1000f;
	
	private Color STANDARD_COLOR = new Color(0.5f,0.5f,0.5f,1f);
	private Color SPEED_MODE_COLOR = new Color(0.729f, 0.321f, 0.321f,1);
	public float NOTE_NORMAL_LAYER;
	public float NOTE_LONG_LAYER = -0.1f;
	public float NOTE_LONG_TAIL;
	public float NOTE_ANALOG_LAYER = -6;
	/// <summary>
	/// Per-lane z depth, filled in SetUI for the chart's key count.
	/// </summary>
	public float[] NOTE_LAYER_Z = new float[MAX_NOTE_BUTTON_COUNT];
	
	/// <summary>
	/// Judge windows in seconds around a note's beat time: within ±0.07 a press earns judge 1,
	/// within ±0.15 judge 2, and an unjudged note more than 0.15 past its beat becomes a miss.
	/// </summary>
	public float JUDGE_TIME_0 = 0.07f;
	public float JUDGE_TIME_1 = 0.15f;
	/// <summary>
	/// How early a long note may be released before its end without a miss, and how long past its
	/// end it stays in the lane queue.
	/// </summary>
	public float JUDGE_TIME_LONG = 0.15f;
	
	/// <summary>
	/// Divided by NOTE_SPEED and the per-note and per-tune speeds to give each note's travel time
	/// m_fAniTime.
	/// </summary>
	public float NOTE_TIME = 3.6f;				// 노트가 생성되어서 터치라인까지 이동하는 시간
	public float NOTE_SPEED = 1f;				// 노트의 기본 속도
	
	private Config m_config = Config.instance;
	public float m_musicSpeed = 1f;			// 3D 자체 속도를 배속시키면 그래픽, 물리 파트에서 약간 비정상적인 연산을 하는 것으로 보임. 실제 사용하는 타임프레임 자체를 늘리기로 함.
	
	private AudioClip m_audioClip;
	private WWW m_audioWWW;
	public GameObject m_goMusic;
	public MusicInfo m_objMusic;
	/// <summary>
	/// Total chart length: the sum of all tune lengths plus 2 seconds, built in PrepareGame; once
	/// music time passes it, CheckGameOver clears the session.
	/// </summary>
	public float m_playTime;
	/// <summary>
	/// Chart time in seconds, derived each frame as m_frameTime - MUSIC_START_GAP - m_fGap; every
	/// beat, show and end time is compared against it.
	/// </summary>
	public float m_fMusicTime;
	/// <summary>
	/// Accumulates the scaled frame deltas only while not paused, so it stops during pauses.
	/// </summary>
	public float m_frameTime;
	public float m_frameLastTime;
	/// <summary>
	/// Extra offset subtracted from music time, set only on iPhone and Android when the audio
	/// starts.
	/// </summary>
	private float m_fGap;
	/// <summary>
	/// Set when a press finds a note in that lane, cleared on release; CheckPressedButton only
	/// scores long-note ticks for lanes held here.
	/// </summary>
	public bool[] m_bButtonDown = new bool[MAX_NOTE_BUTTON_COUNT];

	public bool m_bPause;
	/// <summary>
	/// True until Update starts the audio; afterwards Update runs the judging branch instead.
	/// </summary>
	private bool m_bNeedStart;

	public GameObject m_loadingBG;
	public GameObject m_loadingGauge;
	private SimpleSprite m_spriteLoadingGauge;
	private Vector2 m_LoadingGaugeOriginSize;
	private Vector2 m_LoadingGaugeOriginDimension;
	private Vector2 m_LoadingGaugeOriginLowerLeftPixel;
	public GameObject m_LoadingTxtTip;
	private PackedSprite m_tipSprite;
	public GameObject m_txtLoading;
	private PackedSprite m_spriteTxtLoading;
	
	/// <summary>
	/// Loading progress: InitGameObject sets the total up front, and every created object bumps the
	/// loaded count that SetLoadingGauge turns into a fraction.
	/// </summary>
	private int m_countToLoad;
	private int m_countToLoaded;
	
	private GameRecord m_record;
	public GameObject m_goNoteGroup;
	
	public Combo m_comboInfo;
	public GameObject m_fxJamCombo;
	/// <summary>
	/// Per-lane pools of note objects built in InitGameObject; ProcessNote pops from them when a
	/// note is spawned.
	/// </summary>
	GameObjectPool[] m_noteNormalPool = new GameObjectPool[MAX_NOTE_BUTTON_COUNT];
	GameObjectPool[] m_noteLongHeadPool = new GameObjectPool[MAX_NOTE_BUTTON_COUNT];
	GameObjectPool[] m_noteLongBodyPool = new GameObjectPool[MAX_NOTE_BUTTON_COUNT];

	
 	public GameObject m_BGMusic;
 	private Texture2D m_textureBGMusic;
	public GameObject m_BG_Layer;
 	
	public GameObject m_popupPause;
	public GameObject m_popupGameOver;
 	public GameObject m_popupQuit;
	
 	public GameObject[] m_uiLifeGauge = new GameObject[2];
 	private LifeGaugeEffect m_lifeGauge;
 	public GameObject m_uiLifeGaugeBG;
 	private ComboGaugeEffect m_comboGauge;
	
	public GameObject[] m_numCombo = new GameObject[4];
	
	public SpriteGroup[] m_numScoreGroup = new SpriteGroup[MAX_SCORE_CIPHER];
	
	private UIMaxCombo m_uiMaxCombo;
	public UIJudge m_uiJudge;
	
	private RailLightEffect[] m_railEffect = new RailLightEffect[MAX_NOTE_BUTTON_COUNT];
	public GameObject m_btnStop;
	
	public Rect[] m_rcNoteButtons = new Rect[MAX_NOTE_BUTTON_COUNT];
	public Rect m_rcGemCombo = new Rect(0,0,250,250);
	public Rect m_rcBtnStop;
 	private bool m_bUIEnable = true;

	public int m_speedStep;
	
	/// <summary>
	/// Per-lane queues of spawned notes waiting to be judged; only the front note of each lane is
	/// ever judged, and it is popped on a hit, a miss or expiry.
	/// </summary>
	public NoteQueue[] m_btnNoteList = new NoteQueue[MAX_NOTE_BUTTON_COUNT];
	/// <summary>
	/// Points where each lane border meets the touch line; there are m_maxKey+1 of them, and with
	/// m_ptStart they define the border lines.
	/// </summary>
	public Vector2[] m_ptBorder = new Vector2[MAX_NOTE_BUTTON_COUNT+1];
	public Vector2 m_ptStart = new Vector2(512,-100);
	/// <summary>
	/// Slope and y-intercept of the line from m_ptStart through each border point, filled by
	/// PrepareRectEquation.
	/// </summary>
	public float[ , ] m_constRectEquation = new float[MAX_NOTE_BUTTON_COUNT+1,2];
	
	/// <summary>
	/// Length comes from GameDefine.MAX_SPEED_STEP; Start fills 8 entries, and SetSpeed indexes the
	/// array with the step.
	/// </summary>
	private float[] SPEED_VAL = new float[GameDefine.MAX_SPEED_STEP];
	
	
	/// <summary>
	/// True from the moment the audio starts until a clear or a fail; it gates CheckGameOver,
	/// PauseGame and the replay in ResumeGame.
	/// </summary>
	private bool m_isInGame;

	private AudioManager m_audioMgr;
	public bool m_bInit;

	public bool m_bLoadMusicData;
	private MusicData m_musicData;
	public GameObject m_goLoadingTxt;
	public float m_fAudioLegth;
	public GameObject m_goUIMgr;
	public GameObject m_uiLoading;
	
	/// <summary>
	/// The array is sized by a const declared below; C# allows a const to be used before its
	/// declaration in the class.
	/// </summary>
	public GameObject[] m_goForColorChange = new GameObject[MAX_CHANGEABLE_COLOR_OBJECT];
	
	private const int MAX_CHANGEABLE_COLOR_OBJECT = 6;
	
	public float m_curFrameTime;
	
	public int m_curCombo;
	/// <summary>
	/// Index of the first note not yet spawned; ProcessNote starts its spawn scan here so earlier
	/// notes are skipped.
	/// </summary>
	private int m_noteProcessStartSeq;
	
	
	/// <summary>
	/// Shows or hides the UI manager object: it is hidden in Start and on resume, and shown
	/// whenever a popup or the end of the game takes over.
	/// </summary>
	private void EnableUIMgr(bool bEnable)
	{
		Tools.Activate(m_goUIMgr.transform, bEnable);
	}
	
	/// <summary>
	/// Picks the music speed, the miss penalty and the tint from the Config speed-mode flag, then
	/// applies the tint to each assigned color object.
	/// </summary>
	private void CheckSpeedMode()
	{
		Color newColor = STANDARD_COLOR;
		if (m_config.m_speedMode)
		{
			m_musicSpeed = 1.5f;
			// Start calls this once per scene, so the penalty is divided exactly once.
			m_lifeSubtract /= 3f;
			newColor = SPEED_MODE_COLOR;
		}
		else
		{
			m_musicSpeed = 1f;
		}
		
		// Unassigned slots are skipped, so fewer than six objects may be set in the inspector.
		for(int x = 0; x < MAX_CHANGEABLE_COLOR_OBJECT; x++)
		{
			if (m_goForColorChange[x] == null)
				continue;
			
			m_goForColorChange[x].renderer.material.color = newColor;
		}
	}
	
	private void Awake()
	{
	}
	
	private void ShowLoadingUI(bool bShow)
	{
		Tools.Activate(m_uiLoading.transform, bShow);
	}
	
	/// <summary>
	/// Puts the game background on the loading screen, stores the gauge sprite's original size and
	/// pixel data, and starts the loading-text and tip animations.
	/// </summary>
	private void InitLoadingUI()
	{
		m_loadingBG.renderer.material.mainTexture = GameDefine.g_textureGameBG;
		
 		m_spriteLoadingGauge = (SimpleSprite)m_loadingGauge.GetComponent("SimpleSprite");
 		
 		m_LoadingGaugeOriginSize = new Vector2(m_spriteLoadingGauge.width, m_spriteLoadingGauge.height);
		m_LoadingGaugeOriginDimension = m_spriteLoadingGauge.pixelDimensions;
		m_LoadingGaugeOriginLowerLeftPixel = m_spriteLoadingGauge.lowerLeftPixel;
		
		m_spriteTxtLoading = (PackedSprite)m_txtLoading.GetComponent("PackedSprite");
		
		m_spriteTxtLoading.PlayAnim(1, 0);
		
		m_tipSprite = (PackedSprite)m_LoadingTxtTip.GetComponent("PackedSprite");
		
		m_tipSprite.PlayAnim(LoadingMgr.TIP_SEQ, 0);
	}
	
	/// <summary>
	/// Maps the loaded fraction into the part of the gauge after LoadingMgr.LOADING_SCENE_RATE: for
	/// example, 150 of 300 loaded gives 0.5, so the gauge sits halfway between that rate and full.
	/// A zero total leaves the gauge at the rate itself.
	/// </summary>
	private void SetLoadingGauge()
	{
		float rate = 0f;
		if (m_countToLoad != 0)
		{
			rate = (float)m_countToLoaded/(float)m_countToLoad;
		}
		
		// Clamp so the gauge never runs past full.
		if (rate > 1)
		{
			rate = 1;
		}
		
		rate = LoadingMgr.LOADING_SCENE_RATE + (1f-LoadingMgr.LOADING_SCENE_RATE)*rate;
		
		m_spriteLoadingGauge.TruncateRight(rate);
	}
	
	/// <summary>
	/// Scene entry. The order matters: GameDefine.Init comes before any GameDefine values are read,
	/// and SPEED_VAL must be filled before SetSpeed indexes it.
	/// </summary>
	private void Start()
	{
		Tools.PauseHSP();
		GameDefine.Init();
		Tools.ClearMemory();
		
		EnableUIMgr(false);
		
		// 속도 모드 체크
		CheckSpeedMode();
		
		Tools.PauseNetwork();
		
		m_bInit = false;
		
		SPEED_VAL[0] = 1f;
		SPEED_VAL[1] = 1.5f;
		SPEED_VAL[2] = 2.1f;
		SPEED_VAL[3] = 2.8f;
		SPEED_VAL[4] = 3.6f;
		SPEED_VAL[5] = 4.5f;
		SPEED_VAL[6] = 5.5f;
		SPEED_VAL[7] = 6.6f;
		
		ShowLoadingUI(true);

		InitLoadingUI();
		
		m_record = GameRecord.instance;
		m_musicData = m_config.g_curMusicData;
		SetSpeed( m_config.m_speed );		// 속도 설정, m_config.m_speed는 0~7 까지 있다.

		m_record.Init(m_config.g_curMusicData.m_musicID);
		m_comboInfo = new Combo();
		
		// The audio starts later in Update, once m_frameTime passes MUSIC_START_GAP.
		m_bNeedStart = true;
		m_fGap = 0f;

		m_objMusic = (MusicInfo)m_goMusic.GetComponent("MusicInfo");
		
		// Loading may finish later; Update polls m_objMusic.m_isReady before calling InitGame.
		m_objMusic.LoadMusicData(m_musicData);
		
		MyInfo myInfo = MyInfo.instance;
		
		// The game ID is built from the player's nickname and the current time string.
		m_config.GAME_ID = Tools.GetGameID( myInfo.m_val[(int)MyInfo.ARG_VALUE.AV_NICK], System.DateTime.Now.ToString() );
		
		m_rcBtnStop = new Rect(927, 17,78, 78);
	}
	
	/// <summary>
	/// Runs once, when the chart is ready. PrepareGame must come first because the combo and UI
	/// setup read the computed note list. SetUI must come before the coroutine because
	/// InitGameObject uses m_comboGauge and m_uiJudge, which SetUI assigns, and StartCoroutine runs
	/// the coroutine up to its first yield at once.
	/// </summary>
	private void InitGame()
	{
		PrepareGame();
		
		m_comboInfo.Init(m_objMusic.m_noteList.GetCount(), this);
		
		InitSound();
		
		SetUI();
		
		m_uiJudge.ShowJudge(0,0);
		
		StartCoroutine(InitGameObject());


		// Heal per hit: for example, 500 notes gives 1000/150 ≈ 6.67, so hits on 30% of the notes
		// refill an empty gauge. A chart with no notes divides by zero in float and gives
		// infinity.
		m_lifeAdd = m_maxLife / (m_objMusic.m_noteList.GetCount() * 0.3f);
		m_record.m_life = m_maxLife;	// 게임 최초 시작 체력 설정
		
		m_record.m_maxKey = m_objMusic.m_maxKey;
		m_record.m_maxNoteCount = m_objMusic.m_noteList.GetCount();
		
		
		// The clock is reset here and again at the end of InitGameObject, so time spent loading
		// does not advance the chart.
		m_frameLastTime = Time.time;
		m_frameTime = 0;
	}
	
	private void AddLoadCount()
	{
		m_countToLoaded++;
	}
	
	/// <summary>
	/// Coroutine that loads the audio clip, builds the note pools, rail lights, popups and score
	/// digits, and yields between steps so the loading gauge can redraw. It ends by setting
	/// m_bInit, which lets Update run the game.
	/// </summary>
	private IEnumerator InitGameObject()
	{
		UnityEngine.GameObject pTempObject;
		GameObject objPref;
		
		m_BGMusic.renderer.material.mainTexture = GameDefine.g_textureGameBG;
		
		// 음원 파일 로딩
		string strFile;
		// Built-in audio loads from Resources; otherwise a decrypted copy of the downloaded file
		// is read through WWW and deleted after decoding.
		if (m_musicData.m_storageType == GameDefine.ST_LOCAL)
		{	// 내장 리소스
			strFile = "Game/GameData/Audio/" + m_musicData.m_musicFile;
			m_audioClip = Resources.Load(strFile) as AudioClip;
		}
		else
		{	// 다운로드 리소스
			strFile = Tools.GetLocalPath(m_musicData.m_musicFile);
			strFile = Tools.GetDecryptedAudioFile(strFile);			// 암호화 해제
			m_audioWWW = new WWW(strFile);
			
			m_audioWWW.threadPriority = ThreadPriority.High; 
			
			yield return m_audioWWW;			
			
			// Extra wait after the WWW yield, resuming until isDone is set.
			while (!m_audioWWW.isDone)
			{
				yield return new WaitForSeconds(0);
			}
			
			// The file is decoded as MPEG; the thread priority is raised only while it loads.
			m_audioClip = m_audioWWW.GetAudioClip(false, false, AudioType.MPEG);
			m_audioWWW.threadPriority = ThreadPriority.Normal; 
			Tools.RemoveFile(strFile);
		}
		// 음원 파일을 사용할 클립으로 설정
		audio.clip = m_audioClip;
		
		audio.pitch = m_musicSpeed;		// 3D 자체 속도를 배속시키면 그래픽, 물리 파트에서 약간 비정상적인 연산을 하는 것으로 보임. 실제 사용하는 타임프레임 자체를 늘리기로 함.
		audio.panLevel = 0f;
		m_fAudioLegth = audio.clip.length;

		audio.Play();		// 멀티플랫폼에서 음악 싱크를 믿을 수 있으려면 이렇게 한번 플레이를 한 후 Pause 시키는 방식으로 초기화 시켜줘야 한다.
		audio.Pause();
		
		
		float fSleepTime = 0;
		
		// Pool size and prefab suffix by key count: 2 keys gives 50 per lane, 4 keys 40 and 5 keys
		// 30. Any other count leaves the pool size at 0 and the suffix at 0.
		int POOL_SIZE = 0;
		int maxKeySeq = 0;
		switch (m_objMusic.m_maxKey)
		{
		case 2:
			POOL_SIZE = 50;
			maxKeySeq = 0;
			break;
		case 4:
			POOL_SIZE = 40;
			maxKeySeq = 1;
			break;
		case 5:
			POOL_SIZE = MAX_FRAME_RATE;
			maxKeySeq = 2;
			break;
		}
		
		m_comboGauge.ShowTiltAni();
		m_fxJamCombo.animation.Play("Flash_FX");
		
		m_countToLoaded = 0;
		// Must equal the number of AddLoadCount calls below. For example, 4 keys gives 4*40 + 4*30
		// + 4 + 3 = 287: the normal pool, then 10 heads, 10 bodies and 10 extra counts per lane,
		// one rail per lane and three popups.
		m_countToLoad = (m_objMusic.m_maxKey * POOL_SIZE) + (m_objMusic.m_maxKey * 10 * 3)
			+ (m_objMusic.m_maxKey) + 3;
		
		// Every lane uses the same normal-note prefab, chosen by key count.
		string strPrefName = "Game/Prefabs/Note/PrefNoteNormal_" + maxKeySeq;
		
		for(int keySeq = 0; keySeq < m_objMusic.m_maxKey; keySeq++)
		{
			// 일반 노트 풀
			m_noteNormalPool[keySeq] = new GameObjectPool();	// 생성자를 반드시 통해서 넣어줘야 함.
			m_noteNormalPool[keySeq].Init(POOL_SIZE);

			objPref = (GameObject)Resources.Load(strPrefName, typeof(GameObject));

			for(int seq = 0; seq < POOL_SIZE; seq++)
			{
				pTempObject = (GameObject)GameObject.Instantiate(objPref);
				pTempObject.transform.parent = m_goNoteGroup.transform;
				pTempObject.name = "NoteObject_" + maxKeySeq + "_" + keySeq;
				NoteObject pNoteObject = (NoteObject)pTempObject.AddComponent("NoteObject");
				PackedSprite pSprite = pTempObject.GetComponent<PackedSprite>();
				
				pNoteObject.Init(m_noteNormalPool[keySeq], pSprite, maxKeySeq, keySeq);
				m_noteNormalPool[keySeq].Add(pTempObject);

 				AddLoadCount();
				// Yields every second object so creation spreads over frames; fSleepTime is 0, so
				// each wait resumes almost at once.
				if( (seq%2) == 0 )
					yield return new WaitForSeconds(fSleepTime);
			}
		}
		
		POOL_SIZE = 10;
		
		for(int keySeq = 0; keySeq < m_objMusic.m_maxKey; keySeq++)
		{
			// NoteHead 풀
			m_noteLongHeadPool[keySeq] = new GameObjectPool();	// 생성자를 반드시 통해서 넣어줘야 함.
			m_noteLongHeadPool[keySeq].Init(POOL_SIZE);

			// Long-note heads reuse the normal-note prefab and the NoteObject component, in their
			// own pool.
			strPrefName = "Game/Prefabs/Note/PrefNoteNormal_" + maxKeySeq;
			objPref = (GameObject)Resources.Load(strPrefName, typeof(GameObject));
			
			for(int seq = 0; seq < POOL_SIZE; seq++)
			{
				pTempObject = (GameObject)GameObject.Instantiate(objPref);
				pTempObject.transform.parent = m_goNoteGroup.transform;
				pTempObject.name = "NoteLongHeadObject_" + maxKeySeq + "_" + keySeq;
				NoteObject pNoteObject = (NoteObject)pTempObject.AddComponent("NoteObject");
				
				PackedSprite pSprite = pTempObject.GetComponent<PackedSprite>();
				
				pNoteObject.Init(m_noteLongHeadPool[keySeq], pSprite, maxKeySeq, keySeq);
				m_noteLongHeadPool[keySeq].Add(pTempObject);

				AddLoadCount();
				if( (seq%2) == 0 )
					yield return new WaitForSeconds(fSleepTime);
			}
			
			// NoteBody 풀
			m_noteLongBodyPool[keySeq] = new GameObjectPool();	// 생성자를 반드시 통해서 넣어줘야 함.
			m_noteLongBodyPool[keySeq].Init(POOL_SIZE);
			
			// Body prefabs differ per key count and lane, and bodies get no NoteObject component.
			strPrefName = "Game/Prefabs/Note/Long_l/PrefNoteLong_" + m_objMusic.m_maxKey + "_" + keySeq;
			objPref = (GameObject)Resources.Load(strPrefName, typeof(GameObject));
			
			for(int seq = 0; seq < POOL_SIZE; seq++)
			{
				pTempObject = (GameObject)GameObject.Instantiate(objPref);
				pTempObject.transform.parent = m_goNoteGroup.transform;
				pTempObject.name = "NoteLongBodyObject_" + maxKeySeq + "_" + keySeq;
				m_noteLongBodyPool[keySeq].Add(pTempObject);

				AddLoadCount();
				if( (seq%2) == 0 )
					yield return new WaitForSeconds(fSleepTime);
			}
			
			// Adds 10 more counts per lane to keep the total at 30 per lane, as the formula above
			// expects.
			for(int seq = 0; seq < POOL_SIZE; seq++)
			{
				AddLoadCount();
			}
		}
		
		GameObject goGroup = new GameObject("RailGroup");		// 그룹 제작
		goGroup.transform.position = new Vector3(0, 0, 0);
		for(int seq = 0; seq < m_objMusic.m_maxKey; seq++)
		{
			strPrefName = "Game/Prefabs/Rail/PrefRailLight_" + m_objMusic.m_maxKey + "_" + seq;
			pTempObject = (GameObject)GameObject.Instantiate(Resources.Load(strPrefName, typeof(GameObject)));
			SimpleSprite pSprite = (SimpleSprite)pTempObject.GetComponent("SimpleSprite");
			m_railEffect[seq] = (RailLightEffect)pTempObject.GetComponent("RailLightEffect");
			m_railEffect[seq].Set(pSprite, m_objMusic.m_maxKey, seq);
			m_railEffect[seq].transform.parent = goGroup.transform;
			
			AddLoadCount();
			if( (seq%2) == 0 )
				yield return new WaitForSeconds(fSleepTime);
		}
		
		m_popupPause = (GameObject)GameObject.Instantiate(Resources.Load("Game/Prefabs/UI/PrefPopupPause", typeof(GameObject)));
		AddLoadCount();
		yield return new WaitForSeconds(fSleepTime);

		m_popupGameOver = (GameObject)GameObject.Instantiate(Resources.Load("Game/Prefabs/UI/PrefPopupGameOver", typeof(GameObject)));
		AddLoadCount();
		yield return new WaitForSeconds(fSleepTime);

		m_popupQuit = (GameObject)GameObject.Instantiate(Resources.Load("Game/Prefabs/UI/PrefPopupQuit", typeof(GameObject)));
		AddLoadCount();
		yield return new WaitForSeconds(fSleepTime);
		
		goGroup = new GameObject("ScoreNumGroup");		// 그룹 제작
		goGroup.transform.position = new Vector3(0, 0, 0);
		// The digit material is tinted to match speed mode before the digit groups use it.
		Material mtr = Resources.Load("Game/Materials/UI/mtrNumScore") as Material;
		
		if (m_config.m_speedMode)
		{
			mtr.color = SPEED_MODE_COLOR;
		}
		else
		{
			mtr.color = STANDARD_COLOR;
		}
		
		for(int seq = 0; seq < MAX_SCORE_CIPHER; seq++)
		{
			m_numScoreGroup[seq] = new SpriteGroup();
			// Digit x sits 0.1865 units left of digit x-1, so index 0, the units digit, is
			// rightmost at x = 1.97439.
			m_numScoreGroup[seq].Create(mtr, new Vector2(18.7f, 22), 1, 10,new Vector3(1.97439f - 0.1865f*seq,1.318243f,-10), goGroup, "ScoreNum_" + seq);
		}
		
		DrawScore();
		
		ShowLoadingUI(false);
		yield return new WaitForSeconds(fSleepTime);
		Tools.Activate(m_uiLoading.transform, false);
		
		// The clock restarts after loading so the start gap is measured from here.
		m_frameLastTime = Time.time;
		m_bInit = true;
		
		m_comboGauge.EndTiltAni();
		m_uiJudge.ClearJudge();
		
		if (m_config.m_speedMode == true)
		{
			m_audioMgr.PlaySound(AudioManager.GameSound.GS_COMBO_ACTIVE);
		}
		
		yield return null;
	}
	
	/// <summary>
	/// The AudioManager is looked up on the object named "Main Camera"; PlaySound and onShake use
	/// it.
	/// </summary>
	private void InitSound()
	{
		m_audioMgr = GameObject.Find("Main Camera").GetComponent("AudioManager") as AudioManager;
	}
	
	public void PlaySound(AudioManager.GameSound soundID)
	{
		m_audioMgr.PlaySound(soundID);
	}
	
	
	/// <summary>
	/// Sets the lane background for the key count, wires the life, combo, judge and max-combo UI
	/// from the camera, resets every lane queue, and fills the per-lane touch rects, z layers and
	/// border points.
	/// </summary>
	private void SetUI()
	{
		GameObject goCamera = GameObject.Find("Main Camera");
		
		string strPath = "Game/Texture/UI/bg_layer_" + m_objMusic.m_maxKey + "key";
		m_BG_Layer.renderer.material.mainTexture = (Texture2D)Resources.Load(strPath, typeof(Texture2D));
		
		PackedSprite p = (PackedSprite)m_uiLifeGaugeBG.GetComponent("PackedSprite");
		
		SimpleSprite[] s = new SimpleSprite[2];
		s[0] = (SimpleSprite)m_uiLifeGauge[0].GetComponent("SimpleSprite");
		s[1] = (SimpleSprite)m_uiLifeGauge[1].GetComponent("SimpleSprite");
		m_lifeGauge = (LifeGaugeEffect)goCamera.GetComponent("LifeGaugeEffect");
		m_lifeGauge.Init(s[0], s[1], m_maxLife, p);
		
		
		m_comboGauge = (ComboGaugeEffect)goCamera.GetComponent("ComboGaugeEffect");
		m_comboGauge.Init(m_comboInfo, p);
		
		m_uiJudge = (UIJudge)goCamera.GetComponent("UIJudge");
		m_uiMaxCombo = (UIMaxCombo)goCamera.GetComponent("UIMaxCombo");
		m_uiMaxCombo.Init(GameObject.Find("GameUIMaxComboNum"), m_objMusic.m_noteList.GetCount());
		
		// All five slots are reset regardless of key count, so unused lanes hold empty queues.
		for(int x = 0; x < MAX_NOTE_BUTTON_COUNT; x++)
		{
			m_bButtonDown[x] = false;	// 버튼이 눌린 상태인지 정보
			m_btnNoteList[x] = new NoteQueue();
			m_btnNoteList[x].Clear();
		}
		
		// Only 2, 4 and 5 keys get geometry; other counts leave the rects and border points at
		// their defaults.
		switch (m_objMusic.m_maxKey)
		{
			case 2:
 				m_rcNoteButtons[0] = new Rect(14,300,499,300);
 				m_rcNoteButtons[1] = new Rect(513,300,499,300);
				
				// 버튼 별 레이어
				NOTE_LAYER_Z[0] = -5;
				NOTE_LAYER_Z[1] = -4;

				// 노트가 버튼을 찌르는 시점의 좌표
				m_ptBorder[0] = new Vector2(37,523);
				m_ptBorder[1] = new Vector2(511,525);
				m_ptBorder[2] = new Vector2(987,523);
				break;
			case 4:
				m_rcNoteButtons[0] = new Rect(14,300,260,300);
				m_rcNoteButtons[1] = new Rect(273,300,241,300);
				m_rcNoteButtons[2] = new Rect(513,300,237,300);
				m_rcNoteButtons[3] = new Rect(750,300,265,300);
				
				// 버튼 별 레이어
				NOTE_LAYER_Z[0] = -5;
				NOTE_LAYER_Z[1] = -6;
				NOTE_LAYER_Z[2] = -5;
				NOTE_LAYER_Z[3] = -4;

				// 노트가 버튼을 찌르는 시점의 좌표
				m_ptBorder[0] = new Vector2(37,523);
				m_ptBorder[1] = new Vector2(277,527);
				m_ptBorder[2] = new Vector2(511,528);
				m_ptBorder[3] = new Vector2(744,529);
				m_ptBorder[4] = new Vector2(987,523);
				break;
			case 5:
				m_rcNoteButtons[0] = new Rect(11,300,216,300);
				m_rcNoteButtons[1] = new Rect(227,300,186,300);
				m_rcNoteButtons[2] = new Rect(414,300,196,300);
				m_rcNoteButtons[3] = new Rect(610,300,186,300);
				m_rcNoteButtons[4] = new Rect(796,300,216,300);

				// 버튼 별 레이어
				NOTE_LAYER_Z[0] = -4;
				NOTE_LAYER_Z[1] = -5;
				NOTE_LAYER_Z[2] = -6;
				NOTE_LAYER_Z[3] = -5;
				NOTE_LAYER_Z[4] = -4;

				// 노트가 버튼을 찌르는 시점의 좌표
				m_ptBorder[0] = new Vector2(37,523);
				m_ptBorder[1] = new Vector2(228,524);
				m_ptBorder[2] = new Vector2(417,524);
				m_ptBorder[3] = new Vector2(605,524);
				m_ptBorder[4] = new Vector2(794,524);
				m_ptBorder[5] = new Vector2(987,523);
				break;
		}
		// 커넥션 라인 도출
		PrepareRectEquation();
	}
	
	/// <summary>
	/// For each border, computes the line y = slope*x + intercept through m_ptStart and the border
	/// point. For example, (37,523) with start (512,-100) gives slope 623/-475 ≈ -1.312 and
	/// intercept ≈ 571.5.
	/// </summary>
	private void PrepareRectEquation()
	{
		float slope = 0f;
		
		for(int x = 0; x <= m_objMusic.m_maxKey; x++)
		{
			slope = (m_ptBorder[x].y - m_ptStart.y)/(m_ptBorder[x].x - m_ptStart.x);
			m_constRectEquation[x,0] = slope;
			m_constRectEquation[x,1] = m_ptStart.y - slope*m_ptStart.x;
		}
	}
	
	/// <summary>
	/// Walks the digits from the most significant down, using the digit that Tools.GetCipherNum
	/// returns for position x. Leading zeros are hidden, and once a nonzero digit is seen every
	/// lower digit is shown, so 4050 shows "4050" and a score of 0 shows a single "0".
	/// </summary>
	public void DrawScore()
	{
		bool bCheck = false;
		int digit = 0;
		
		for(int x = (MAX_SCORE_CIPHER-1); x >= 0; x--)
		{
			digit = Tools.GetCipherNum(m_record.m_score, x);
			
			if (digit != 0 || x == 0)
				bCheck = true;
			
			if (!bCheck)
			{
				m_numScoreGroup[x].Hide();
				continue;
			}
			
			m_numScoreGroup[x].SetFrame(0, digit);
		}
	}
	
	/// <summary>
	/// Per-frame driver. It waits for the chart, initializes once, shows the loading gauge until
	/// m_bInit is set, then advances the clock and either starts the music or runs judging,
	/// spawning and the end check.
	/// </summary>
	private void Update()
	{
		if (!m_bLoadMusicData)
		{
			if (!m_objMusic.m_isReady)
				return;
			
			InitGame();
			m_bLoadMusicData = true;
		}
		
		if (!m_bInit)
		{
			SetLoadingGauge();
			return;
		}
		
		m_curFrameTime = Time.time;
		// Real elapsed time scaled by m_musicSpeed, so in speed mode the chart advances 1.5 times
		// faster, matching the audio pitch.
		float fDeltaTime = (m_curFrameTime - m_frameLastTime)*m_musicSpeed;
		
		if(!m_bPause)
		{
			m_frameTime += fDeltaTime;
		}
		
		// Updated even while paused, so a resume does not add the paused span.
		m_frameLastTime = m_curFrameTime;	// 마지막으로 본 시간 저장

		if (m_bNeedStart)		// 음악이 시작될 때 한 차례만 통과됨.
		{
			if (m_frameTime > MUSIC_START_GAP)		// 0.5초 정도 framtime이 흐른 후 음표 프레임 게임 시작
			{
				audio.Play();
 				m_bNeedStart = false;
  				if(Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android)
 				{
  				m_fGap = GameDefine.MUSIC_PLAY_GAP;
 				}
				
				m_fMusicTime = 0;
				m_isInGame = true;
			}
		}
		else					// 음악이 시작된 이후의 음표 프레임
		{
			// Every note comparison uses this value; for example, frame time 10.5 with no platform
			// gap gives music time 10.0.
			m_fMusicTime = m_frameTime - MUSIC_START_GAP - m_fGap;
			
			// Held long-note ticks are scored before misses and expiry are handled, then new notes
			// spawn, and the end check runs last.
			CheckPressedButton();	// 롱 노트 때문에 호출
			CheckPassedNoteButtonList();
			
			ProcessNote();
			
			CheckGameOver();
		}
		
		m_comboInfo.CheckComboMulti();
	}
	
	/// <summary>
	/// Presses every lane whose front unjudged note is within ±JUDGE_TIME_0 of the music time.
	/// </summary>
	public void AutoPlay()
	{
		for(int keySeq = 0; keySeq < m_objMusic.m_maxKey; keySeq++)
		{
			Note note = m_btnNoteList[keySeq].GetFirst();
			
			if (note == null)
				continue;
			
			if (note.m_judged)
				continue;
			
			if (note.m_fBeatTime - JUDGE_TIME_0 < m_fMusicTime && note.m_fBeatTime + JUDGE_TIME_0 > m_fMusicTime)
			{
				onNoteButtonDown(keySeq);
			}
		}
	}
	
	/// <summary>
	/// The end of the chart is checked before life, so reaching the end with zero life in the same
	/// frame clears rather than fails.
	/// </summary>
	public void CheckGameOver()
	{
		// 이미 GameOver 된 상태라면 Update에서 더 이상 체크하지 않도록 함.
		if (!m_isInGame)
			return;
			
		// 시간 오버
		if (m_playTime < m_fMusicTime)
		{
			GameOverClear();
			return;
		}
		
		// 라이프 오버
		if (m_record.m_life <= 0)
		{
			GameOverFail();
			return;
		}
	}
	
	/// <summary>
	/// Closes any open pause popup, stops the audio, disables the stop button and shows the
	/// game-over popup.
	/// </summary>
	public void GameOverFail()
	{
		EnableUIMgr(true);
		PopupPause pausePopup = (PopupPause)m_popupPause.GetComponent("PopupPause");
		
		if (pausePopup.m_bShow)
			pausePopup.ClosePopup();			
		
		m_bPause = true;

		if (audio.isPlaying)
		{
			audio.Stop();
		}
		
		EnableUI(false);
		
		PopupGameOver popupGameOver = (PopupGameOver)m_popupGameOver.GetComponent("PopupGameOver");
		
		popupGameOver.ShowPopup();
		
		m_isInGame = false;
	}
	
	/// <summary>
	/// Computes the rank, adds a 3000-point bonus for rank 0, then leaves for the result scene.
	/// </summary>
	public void GameOverClear()
	{
		EnableUIMgr(true);

		// 노트 끝나고 랭크 정하기
		m_record.CalcRank(m_objMusic.m_noteList);
		if (m_record.m_rank == 0)
		{
			m_record.m_score += 3000;
		}
		
		ShowResult();
		
		m_isInGame = false;
	}
	
	public void ShowResult()
	{
		// Clears the speed-mode flag before loading the next scene.
		Destroy();
		Tools.ClearMemory();
		
		Application.LoadLevel("Result");
	}
	
	/// <summary>
	/// Switches the stop button between its normal and disabled states.
	/// </summary>
	public void EnableUI(bool bEnable)
	{
		m_bUIEnable = bEnable;
		if (m_bUIEnable)
		{
			UIButton btnStop = (UIButton)m_btnStop.GetComponent("UIButton");
			btnStop.SetControlState(UIButton.CONTROL_STATE.NORMAL);
		}
		else
		{
			UIButton btnStop = (UIButton)m_btnStop.GetComponent("UIButton");
			btnStop.SetControlState(UIButton.CONTROL_STATE.DISABLED);
		}
	}
	
	/// <summary>
	/// Spawns due notes and updates every spawned one. The spawn scan stops at the first note whose
	/// show time is still ahead, so a note later in the list is only spawned once every earlier
	/// note has been.
	/// </summary>
	private void ProcessNote()
	{
		Note pNote = null;
		LongNoteTailObject pNoteTail = null;
		
		int maxCount = m_objMusic.m_noteList.GetCount();
		UnityEngine.GameObject noteObject;
		UnityEngine.GameObject notebodyObject;
		NoteObject pNoteObject;
		LongNoteBodyObject pNoteBodyObject;
		SimpleSprite pNoteBodySprite;
		
		for(int noteSeq = m_noteProcessStartSeq; noteSeq < maxCount; noteSeq++)
		{
			pNote = m_objMusic.m_noteList.m_list[noteSeq];
			
			if (pNote == null)
				continue;

			if (pNote.m_bPassed)
				continue;
			
			if (pNote.m_bCreateGO)
				continue;
			
			
			if (m_fMusicTime >= pNote.m_fShowStartTime)		// 생성 타이밍 체크
			{
				pNote.m_bPassed = true;
				pNote.m_bCreateGO = true;
				// Advances the scan start so spawned notes are not checked again.
				m_noteProcessStartSeq = noteSeq+1;
				switch (pNote.m_noteType)
				{
				case NOTE_TYPE_NORMAL:		// 노트 일반
					{
						noteObject = m_noteNormalPool[pNote.m_keySeq].Pop();
						pNoteObject = (NoteObject)noteObject.GetComponent("NoteObject");
						pNoteObject.Set(pNote, this);
						
						// Queued for judging in its lane; long notes are queued the same way.
						m_btnNoteList[pNote.m_keySeq].Add(ref pNote);
					}
					break;
				case NOTE_TYPE_LONG:		// 노트 롱
					{
						noteObject = m_noteLongHeadPool[pNote.m_keySeq].Pop();
						pNoteObject = (NoteObject)noteObject.GetComponent("NoteObject");
						pNoteObject.Set(pNote, this);
						
						m_btnNoteList[pNote.m_keySeq].Add(ref pNote);

						// A long note also takes a body object from the lane's body pool, which
						// draws its length.
						notebodyObject = m_noteLongBodyPool[pNote.m_keySeq].Pop();
						pNoteBodySprite = notebodyObject.GetComponent<SimpleSprite>();
						pNoteBodyObject = (LongNoteBodyObject)notebodyObject.GetComponent("LongNoteBodyObject");
						pNoteBodyObject.Set(m_noteLongBodyPool[pNote.m_keySeq], pNote, pNoteBodySprite, this);
					}
					break;
				case NOTE_TYPE_ANALOG:		// 아날로그 노트
					break;
				}
					
			}
			else
			{
				break;
			}
		}
		
		// Every spawned note updates itself each frame, including notes already judged or popped
		// from their queue.
		for(int noteSeq = 0; noteSeq < maxCount; noteSeq++)
		{
			pNote = m_objMusic.m_noteList.m_list[noteSeq];
			
			if (pNote == null)
				continue;
			
			if (!pNote.m_bCreateGO)
				continue;
			
			pNote.ProcessNote();
		}
	}

	
	/// <summary>
	/// Ignored unless the game is running. It closes other popups so only one shows, rebases the
	/// clock on the audio before pausing it, and shows the pause popup.
	/// </summary>
	public void PauseGame()
	{
		if (!m_isInGame)
			return;
		
		EnableUIMgr(true);

		// 일시정지 창은 최대 하나만 띄워지도록 열려있는 팝업 창은 모두 닫는다.
		CloseAllPopup();
		
		PlaySound(AudioManager.GameSound.GS_BUTTON);
		
		m_bPause = true;
		
		if (audio.isPlaying)
		{
			// AdjustTime has to run while the audio still reports its playing position.
			AdjustTime();
			audio.Pause();
		}
		
		EnableUI(false);
		
		PopupPause popupPause = (PopupPause)m_popupPause.GetComponent("PopupPause");
		
		popupPause.ShowPopup();
	}
	
	/// <summary>
	/// Opens the quit popup unless it is already open, disabling the pause and game-over popups
	/// beneath it and pausing play as PauseGame does.
	/// </summary>
	public void onQuitGame()
	{
		EnableUIMgr(true);

		PopupQuit popupQuit = (PopupQuit)m_popupQuit.GetComponent("PopupQuit");
		
		if (popupQuit.m_bShow)
			return;
		
		PopupPause popupPause = (PopupPause)m_popupPause.GetComponent("PopupPause");
		PopupGameOver popupGameOver = (PopupGameOver)m_popupGameOver.GetComponent("PopupGameOver");
		
		popupPause.Enable(false);
		popupGameOver.Enable(false);
		
		PlaySound(AudioManager.GameSound.GS_BUTTON);
		
		m_bPause = true;
		
		if (audio.isPlaying)
		{
			AdjustTime();
			audio.Pause();
		}
		
		EnableUI(false);
		
		popupQuit.ShowPopup();
	}

	/// <summary>
	/// Re-enables the popups underneath; play resumes only if neither the pause nor the game-over
	/// popup is showing.
	/// </summary>
	public void CloseQuitPopup()
	{
		PopupPause popupPause = (PopupPause)m_popupPause.GetComponent("PopupPause");
		PopupGameOver popupGameOver = (PopupGameOver)m_popupGameOver.GetComponent("PopupGameOver");
		
		popupPause.Enable(true);
		popupGameOver.Enable(true);
		
		if (popupPause.m_bShow || popupGameOver.m_bShow)
			return;
		
		ResumeGame();
	}

	private void CloseAllPopup()
	{
		PopupPause popupPause = (PopupPause)m_popupPause.GetComponent("PopupPause");
		
		if (popupPause.m_bShow)
			popupPause.ClosePopup();			

		PopupQuit popupQuitGame = (PopupQuit)m_popupQuit.GetComponent("PopupQuit");
		
		if (popupQuitGame.m_bShow)
			popupQuitGame.ClosePopup();			
	}
	
	/// <summary>
	/// Unity calls this on suspend and return. A suspend while the audio plays marks the game
	/// paused; on return, a paused game goes through PauseGame, which does nothing unless
	/// m_isInGame is set.
	/// </summary>
	public void OnApplicationPause(bool bPause)
	{
		EnableUIMgr(true);
		if (bPause)
		{
			if (audio.isPlaying)
			{
				m_bPause = true;
				audio.Pause();
			}
		}
		else
		{
			// On return, the pause popup is shown only if the suspend paused the game.
			if (m_bPause)
			{
				PauseGame();
			}
		}
	}
	
	/// <summary>
	/// Rebases the frame clock on the clip position: audio.time 12.3 gives frame time 12.8, so
	/// music time becomes 12.3 - m_fGap. Resetting m_frameLastTime keeps the next frame's delta
	/// small.
	/// </summary>
	public void AdjustTime()
	{
		m_frameTime = audio.time + MUSIC_START_GAP;
		m_frameLastTime = Time.time;
	}
	
	
	/// <summary>
	/// The audio only restarts if the game is running and the music time is still inside the clip's
	/// length.
	/// </summary>
	public void ResumeGame()
	{
		m_bPause = false;
		EnableUIMgr(false);
		
		if (m_isInGame && m_fAudioLegth > m_fMusicTime)
		{
			AdjustTime();
			audio.Play();
		}
		
		EnableUI(true);
	}

	/// <summary>
	/// Only allowed while the pause or game-over popup is showing; it restarts the same music ID.
	/// </summary>
	public void RetryGame()
	{
		PopupPause popupPause = (PopupPause)m_popupPause.GetComponent("PopupPause");
		PopupGameOver popupGameOver = (PopupGameOver)m_popupGameOver.GetComponent("PopupGameOver");
		
		if (!popupPause.m_bShow && !popupGameOver.m_bShow)
			return;

		Destroy();
		Tools.StartGame(m_musicData.m_musicID);
	}
	
	/// <summary>
	/// Clamps life to 0..m_maxLife: for example, 995 + 6.67 stops at 1000, and 20 - 77 stops at 0.
	/// </summary>
	public void DeltaLife(float val)
	{
		m_record.m_life += val;
		if (m_record.m_life < 0)
		{
			m_record.m_life = 0;
		}
		
		if (m_record.m_life > m_maxLife)
		{
			m_record.m_life = m_maxLife;
		}
	}
	
	/// <summary>
	/// Base points are 100 for judge 1 and 50 for judge 2 on normal notes, and 51 for any judge on
	/// long notes, plus the multiplier bonus and 50 per m_curCombo. Normal judge 1 at multiplier 2
	/// gives 100+21 = 121; from Judge's hit branches m_curCombo has just been reset to 0.
	/// </summary>
	public int GetAddPoint(int judge, int noteType)
	{
		// 못 맞춤
		if (judge == GameDefine.JUDGE_MISS)
			return 0;
		
		int addPoint = 0;
		
		switch (noteType)
		{
		case NOTE_TYPE_NORMAL:
			{
				switch (judge)
				{
				case GameDefine.JUDGE_JUDGE_0:	// 잼 1
					addPoint = 100;
					break;
				
				case GameDefine.JUDGE_JUDGE_1:	// 잼 2
					addPoint = 50;
					break;
				}
			}
			break;
		
		case NOTE_TYPE_LONG:
			{
				addPoint = 51;
			}
			break;
		}
		
		addPoint += COMBO_ADD_POINT[m_comboInfo.m_comboMulti];
		addPoint += m_curCombo*50;
		
		return addPoint;
	}
	
	// judge 0 : 실패
	// judge 1 : 잼 1
	// judge 2 : 잼 2
	public void Judge(int judge, int noteType, bool bNeedLifeAdd = true)
	{
		if (judge == GameDefine.JUDGE_NONE)
			return;
		
		// 실패
		if (judge == GameDefine.JUDGE_MISS)
		{
			m_record.m_MissCount++;
			m_curCombo = m_record.m_comboCount;
			
			m_record.m_comboCount = 0;

			ShowJudge(0);
			
			DeltaLife(m_lifeSubtract);
			m_lifeGauge.Set(m_record.m_life);
			CheckMaxCombo();
			return;
		}
		
		// 1점짜리
		if (judge == GameDefine.JUDGE_JUDGE_0)
		{
			m_record.m_Jam_0Count++;
			m_curCombo = 0;
			// The combo grows by the multiplier, so at multiplier 2 each hit adds 2.
			m_record.m_comboCount += m_comboInfo.m_comboMulti;
			m_record.m_score += GetAddPoint(judge, noteType);
			
			m_comboInfo.AddCombo();
			
			// Long-note ticks from CheckPressedButton pass false, so they score without healing.
			if (bNeedLifeAdd)
				DeltaLife(m_lifeAdd);
		}
		
		// 1/2점짜리
		if (judge == GameDefine.JUDGE_JUDGE_1)
		{
			m_record.m_Jam_1Count++;
			m_curCombo = 0;
			m_record.m_comboCount += m_comboInfo.m_comboMulti;
			m_record.m_score += GetAddPoint(judge, noteType);
			
			m_comboInfo.AddCombo();
			
			if (bNeedLifeAdd)
				DeltaLife(m_lifeAdd);
		}
		
		CheckMaxCombo();
		
		DrawScore();
		m_lifeGauge.Set(m_record.m_life);
		ShowJudge(judge);
	}
	
	public void ShowJudge(int judge)
	{
		m_uiJudge.ShowJudge(judge, m_record.m_comboCount);
	}
	
	/// <summary>
	/// Raises the recorded max combo and its UI only when the current combo exceeds it.
	/// </summary>
	public void CheckMaxCombo()
	{
		if (m_record.m_comboCount > m_record.m_maxCombo)
		{
			m_record.m_maxCombo = m_record.m_comboCount;
			
			m_uiMaxCombo.Set(m_record.m_maxCombo);
		}
	}
	
	
	/// <summary>
	/// Starts the combo multiplier, but only when the combo gauge has reached step 1 or more and
	/// the multiplier is not already above 1; it also plays the flash, the sound and, if allowed, a
	/// vibration.
	/// </summary>
	public void onShake()
	{
		// 게이지가 0 단계일 때
		if (m_comboInfo.m_comboStep < 1)
			return;
		
		if (m_comboInfo.m_comboMulti > 1)
			return;
		
		m_comboInfo.StartComboMulti();
		m_comboGauge.ShowComboMulti(m_comboInfo.m_comboMulti);
		m_comboGauge.ReduceComboGauge(m_comboInfo.COMBO_MULTI_TIME);
		
		m_fxJamCombo.animation.Play("Flash_FX");
		
		// 사운드
		m_audioMgr.PlaySound(AudioManager.GameSound.GS_COMBO_ACTIVE);
		
		if (m_config.CanVibrate())
		{
			Tools.Vibrate();
		}
	}
	
	// 현재 눌려진 버튼의 노트 자료 구조에서 데이터를 판단한다.
	public void onNoteButtonDown(int keySeq)
	{
		Note tempNote = m_btnNoteList[keySeq].GetFirst();
		
		if (tempNote == null)
		{
			m_railEffect[keySeq].StartEffect(0, false);
			return;
		}
		
		if (tempNote.m_judged)
			return;
		
		float tempTime = m_fMusicTime - tempNote.m_fBeatTime;	// 현재 재생중인 곡의 시간에서 이 노트가 와야했던 시간을 뺀다.
		
		bool bNeedCheckForVib = false;
		
		// Marked for any press that finds a queued note, even if it misses every window.
		m_bButtonDown[keySeq] = true;
		
		switch (tempNote.m_noteType)
		{
		case NOTE_TYPE_NORMAL:
			
			if ( tempTime <= JUDGE_TIME_0 && tempTime >= -JUDGE_TIME_0)
			{
				tempNote.m_bPressing = true;
				tempNote.SetJudged(true);
				tempNote.Judge(1);			// 판정하여 해당 노트가 스스로 처리하도록 한다.
				Judge(1, tempNote.m_noteType, true);
				
				m_btnNoteList[keySeq].PopFirst();
				
				bNeedCheckForVib = true;
				
				m_railEffect[keySeq].StartEffect(0, true);
				
				return;
			}
			
			if ( tempTime <= JUDGE_TIME_1 && tempTime >= -JUDGE_TIME_1)
			{
				tempNote.m_bPressing = true;
				tempNote.SetJudged(true);
				Judge(2, tempNote.m_noteType, true);
				tempNote.Judge(2);
				
				m_btnNoteList[keySeq].PopFirst();
				
				m_railEffect[keySeq].StartEffect(0, true);

				return;
			}
			break;
			
		case NOTE_TYPE_LONG:
			if ( tempTime <= JUDGE_TIME_0 && tempTime >= -JUDGE_TIME_0)
			{
				tempNote.m_bPressing = true;
				tempNote.SetJudged(true);
				Judge(1, tempNote.m_noteType, true);
				tempNote.Judge(1);
				
				m_railEffect[keySeq].StartEffect(0, true);
				
				return;
			}
			
			if ( tempTime <= JUDGE_TIME_1 && tempTime >= -JUDGE_TIME_1)
			{
				tempNote.SetJudged(true);
				Judge(2, tempNote.m_noteType, true);
				tempNote.Judge(2);
				
				m_railEffect[keySeq].StartEffect(0, true);
				
				return;
			}
			break;
		// 일단 여기에는 사용되지 않는다.
		case NOTE_TYPE_ANALOG:
			break;
		}
		
		m_railEffect[keySeq].StartEffect(0, bNeedCheckForVib);
	}
	
	/// <summary>
	/// Only a long note that was already judged is checked, and only if this lane was pressed.
	/// Releasing more than JUDGE_TIME_LONG before the end is a miss: an end of 20.0 released at
	/// 19.8 gives 0.2 &gt; 0.15, while 19.9 passes.
	/// </summary>
	public void onNoteButtonUp(int keySeq)
	{
		m_railEffect[keySeq].EndRailEffect();
		
		if (!m_bButtonDown[keySeq])
			return;
	
		m_bButtonDown[keySeq] = false;
		
		Note tempNote = m_btnNoteList[keySeq].GetFirst();
		
		if (tempNote == null)
			return;
		
		if (tempNote.m_noteType == NOTE_TYPE_NORMAL)
			return;
		
		if (!tempNote.m_judged)
			return;

		float tempTime = m_fMusicTime - tempNote.m_fBeatEndTime;	// 현재 재생중인 곡의 시간에서 이 노트가 끝나야했던 시간을 뺀다.
		
		if (tempNote.m_noteType == NOTE_TYPE_LONG)
		{
			if ((tempNote.m_judgeType != GameDefine.JUDGE_MISS) && (JUDGE_TIME_LONG < -tempTime))
			{
				// 끝부분 판정 시점 너무 빠를 시 초기 판정이 좋았드라도 MISS 처리함.
				tempNote.Judge(0);
				Judge(0, tempNote.m_noteType, true);
			}
		}
	}

	/// <summary>
	/// For each held lane whose front note is a judged long note, every tick time that has been
	/// reached is scored as judge 1 without healing and then zeroed so it counts once. Zero entries
	/// are treated as empty, and all 256 slots are scanned.
	/// </summary>
	public void CheckPressedButton()
	{
		for(int keySeq = 0; keySeq < m_objMusic.m_maxKey; keySeq++)
		{
			if (!m_bButtonDown[keySeq])
				continue;
			
			Note tempNote = m_btnNoteList[keySeq].GetFirst();
			
			if (tempNote == null)
				continue;
			
			// 처리 불필요
			if (tempNote.m_noteType == NOTE_TYPE_NORMAL)
				continue;
			
			if (tempNote.m_judged == false)
				continue;
			
			if (tempNote.m_noteType == NOTE_TYPE_LONG)
			{
				for(int x = 0; x < 256; x++)
				{
					if ((tempNote.m_fLongNoteBeat[x] != 0f) && (tempNote.m_fLongNoteBeat[x] <= m_fMusicTime))
					{
						// Long Note의 하나의 mini note에 대한 판정을 True로 맞춘다. 즉, 누르고 있으니 여기는 잘 먹힌 것으로 한다.
						tempNote.SetJudged(true);
						
						
						// 판정을 다시 올려줌
						Judge(1, tempNote.m_noteType, false);
						
						tempNote.m_fLongNoteBeat[x] = 0;
						
						m_railEffect[keySeq].StartEffect(0, true);

					}
				}
			}
		}
	}

	/// <summary>
	/// First, a front note still unjudged more than JUDGE_TIME_1 past its beat is a miss and is
	/// popped, at most one per lane per frame. Then judged normal notes are popped 0.15 after their
	/// end, and long notes JUDGE_TIME_LONG after their end whether judged or not.
	/// </summary>
	public void CheckPassedNoteButtonList()
	{
		// 롱, 숏 모든 노트에 대해서 버튼 판정 덩어리의 맨 앞부분 체크
		for(int keySeq = 0; keySeq < m_objMusic.m_maxKey; keySeq++)
		{
			Note tempNote = m_btnNoteList[keySeq].GetFirst();
			
			if (tempNote == null)
				continue;
			
			if (tempNote.m_fBeatTime + JUDGE_TIME_1 < m_fMusicTime && !tempNote.m_judged)
			{
				Judge(0, 0, true);
				m_btnNoteList[keySeq].PopFirst();
				// Miss
			}
		}
		
		
		// 숏, 롱 노트의 kill은 이곳에서 실행
		float fKillDelay = JUDGE_TIME_1;

		for(int keySeq = 0; keySeq < m_objMusic.m_maxKey; keySeq++)
		{
			Note tempNote = m_btnNoteList[keySeq].GetFirst();
			
			if (tempNote == null)
				continue;
			
			switch (tempNote.m_noteType)
			{
			case NOTE_TYPE_NORMAL:
				fKillDelay = JUDGE_TIME_1;
				
				if (tempNote.m_judged && tempNote.m_fBeatEndTime + fKillDelay < m_fMusicTime)
				{
					m_btnNoteList[keySeq].PopFirst();
				}
				break;
				
			case NOTE_TYPE_LONG:
				fKillDelay = JUDGE_TIME_LONG;

				if (tempNote.m_fBeatEndTime + fKillDelay < m_fMusicTime)
				{
					m_btnNoteList[keySeq].PopFirst();
				}
				break;
				
			case NOTE_TYPE_ANALOG:
				break;
			}
		}
	}
	
	
		
	/// <summary>
	/// Lays the tunes end to end and derives each note's times. For example, BPM 120 with Detail 4
	/// and Beat[0] 4 gives a beat time of 0.125, a sixteenth of 0.125 and a tune length of 2.0 s;
	/// each tune starts where the previous one ended.
	/// </summary>
	private void PrepareGame()
	{
		m_playTime = 0;
		
		int maxCount;
		
		maxCount = m_objMusic.m_tuneList.GetCount();
		for(int x = 0; x < maxCount; x++)
		{
			Tune tuneTemp = m_objMusic.m_tuneList.GetAt(x);
			
			tuneTemp.m_fBeatTime = 60.0f/tuneTemp.m_BPM/tuneTemp.m_Detail;
			tuneTemp.m_f16BeatTime = 60.0f/tuneTemp.m_BPM/4.0f;
			tuneTemp.m_fTuneTime = tuneTemp.m_fBeatTime*tuneTemp.m_Beat[0]*tuneTemp.m_Detail;
			
			tuneTemp.m_fTuneStartTime = m_playTime;
			m_playTime += tuneTemp.m_fTuneTime;
		}
		
		// Two extra seconds after the last tune before CheckGameOver clears.
		m_playTime += 2.0f;
		
		
		maxCount = m_objMusic.m_noteList.GetCount();
		for(int x = 0; x < maxCount; x++)
		{
			Note noteTemp = m_objMusic.m_noteList.GetAt(x);
			
			if (noteTemp == null)
				continue;
			
			noteTemp.SetGameMgr(this);
			
			// 타임에 맞는 비트 타임을 구한다.
			Tune tuneTemp = m_objMusic.m_tuneList.GetAt(noteTemp.m_tuneSeq);
			
			if (tuneTemp == null)
				continue;
			
			// The note's beat time is its tune's start plus beatSeq steps of that tune's beat
			// time.
			noteTemp.m_fBeatTime = tuneTemp.m_fTuneStartTime + tuneTemp.m_fBeatTime * noteTemp.m_beatSeq;
			
			switch (noteTemp.m_noteType)
			{
			case NOTE_TYPE_NORMAL:
				noteTemp.m_fBeatEndTime = noteTemp.m_fBeatTime;
				break;
			case NOTE_TYPE_LONG:
				Tune tuneEndTemp = m_objMusic.m_tuneList.GetAt(noteTemp.m_endTuneSeq);
				noteTemp.m_fBeatEndTime = tuneEndTemp.m_fTuneStartTime + tuneEndTemp.m_fBeatTime * noteTemp.m_endBeatSeq;
				
				float totalLength = (noteTemp.m_fBeatEndTime - noteTemp.m_fBeatTime);
				
				// One tick per sixteenth of the long note's length, counted in the head tune's
				// tempo: 1.0 s at 0.125 gives 8 ticks, at beat + 0, 0.125 … 0.875. The cap of 256
				// matches the slots CheckPressedButton scans.
				int longNoteSplit = (int)(totalLength / tuneTemp.m_f16BeatTime);
				if (longNoteSplit > 256)
				{
					longNoteSplit = 256;
				}
				
				for(int x2 = 0; x2 < longNoteSplit; x2++)
				{
					noteTemp.m_fLongNoteBeat[x2] = noteTemp.m_fBeatTime + tuneTemp.m_f16BeatTime*x2 * 1;		// 16분음표 비트
				}
				
				break;
				
			case NOTE_TYPE_ANALOG:
				break;
			}

			// Travel time: NOTE_TIME 3.6 at step 1 (speed 1.5) with note and tune speeds of 1
			// gives 2.4 s, so the note spawns 2.4 s before its beat.
			noteTemp.m_fAniTime = NOTE_TIME/NOTE_SPEED/noteTemp.m_fSpeed/tuneTemp.m_fSpeed;
			noteTemp.m_fShowStartTime = noteTemp.m_fBeatTime - noteTemp.m_fAniTime;			// 노트가 보이기 시작하는 시점 설정
		}
	}
	
	/// <summary>
	/// Recomputes only the travel and show times after a speed change; beat times are unchanged.
	/// </summary>
	private void RecalcSpeed()
	{
		int maxCount;
		Note noteTemp;
		Tune tuneTemp;
		
		maxCount = m_objMusic.m_noteList.GetCount();
		for(int x = 0; x < maxCount; x++)
		{
			noteTemp = m_objMusic.m_noteList.GetAt(x);
			
			if (noteTemp == null)
				continue;
			
			// 타임에 맞는 비트 타임을 구한다.
			tuneTemp = m_objMusic.m_tuneList.GetAt(noteTemp.m_tuneSeq);
			
			if (tuneTemp == null)
				continue;
			
			noteTemp.m_fAniTime = NOTE_TIME/NOTE_SPEED/noteTemp.m_fSpeed/tuneTemp.m_fSpeed;
			noteTemp.m_fShowStartTime = noteTemp.m_fBeatTime - noteTemp.m_fAniTime;			// 노트가 보이기 시작하는 시점 설정
		}
	}
	
	/// <summary>
	/// Only the sign of val matters: the step moves by one and is clamped to 0..MAX_SPEED_STEP-1.
	/// Show times are recomputed only if the speed value actually changed, and the new step is
	/// returned.
	/// </summary>
	public int ChangeSpeed(int val)
	{
		float oldSpeed = NOTE_SPEED;
		
		if (val >0)
		{
			m_speedStep++;
			if (m_speedStep >= GameDefine.MAX_SPEED_STEP)
			{
				m_speedStep = GameDefine.MAX_SPEED_STEP - 1;
			}
		}
		
		if (val <0)
		{
			m_speedStep--;
			if (m_speedStep < 0)
			{
				m_speedStep = 0;
			}
		}
		SetSpeed(m_speedStep);
		
		if (oldSpeed != NOTE_SPEED)
		{
			RecalcSpeed();
		}
		
		return m_speedStep;
	}
	
	/// <summary>
	/// The step must be a valid index into SPEED_VAL; it is written to Config and saved.
	/// </summary>
	private void SetSpeed(int step)
	{
		m_speedStep = step;
		NOTE_SPEED = SPEED_VAL[m_speedStep];
		
		m_config.m_speed = step;
		if (m_config == null)
			return;
		
		m_config.Save();
	}

	/// <summary>
	/// Like RetryGame, allowed only while the pause or game-over popup is showing; it shows the
	/// loading text and leaves for the image-loader scene.
	/// </summary>
	public void Retire()
	{
		PopupPause popupPause = (PopupPause)m_popupPause.GetComponent("PopupPause");
		PopupGameOver popupGameOver = (PopupGameOver)m_popupGameOver.GetComponent("PopupGameOver");
		
		if (!popupPause.m_bShow && !popupGameOver.m_bShow)
			return;

		Tools.Activate(m_goLoadingTxt.transform, true);
		
		Destroy();
		Tools.ClearMemory();
		Application.LoadLevel("ImageLoader");
	}
	
	/// <summary>
	/// Clears the Config speed-mode flag; ShowResult, RetryGame and Retire call it before leaving
	/// the scene.
	/// </summary>
	public void Destroy()
	{
		m_config.m_speedMode = false;
	}
}

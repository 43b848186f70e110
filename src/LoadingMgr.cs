/*
 * Runs the loading screen that checks, downloads and then opens the game scene for the current
 * song. Start compares the CRCs of the song's background, music and note files against expected
 * versions and queues the outdated ones. The queued files are then fetched one at a time through
 * the shared downloader, and each finished response is written under the local data path. Update
 * drives a small state machine: while patching it polls the current request, and once the queue is
 * done it loads the background texture and loads the "Game" scene. The download gauge follows only
 * the music file.
 */
using UnityEngine;
using System.Collections;
using System;
using System.IO;



public class LoadingMgr : MonoBehaviour
{
	#region Member Variable : Gameobject
	public GameObject m_gauge;
	SimpleSprite m_spriteGauge;

	public GameObject m_goBG;

	public GameObject m_gaugeDownload;
	SimpleSprite m_spriteGaugeDownload;

	Vector2 m_originSize;
	Vector2 m_originDimension;
	Vector2 m_originLowerLeftPixel;

	public GameObject m_txtTip;
	PackedSprite m_tipSprite;
	public static  int TIP_SEQ = 0;
	/// <summary>
	/// Random.Range with int bounds excludes the upper bound, so tips 0 to 8 can be picked.
	/// </summary>
	private int MAX_TIP_COUNT = 9;

	public GameObject m_txtLoading;
	PackedSprite m_spriteTxtLoading;

	float m_fStartTime = 0.0f;
	private const float m_aniTime = 1.5f;

    #endregion
	//Download Manager 
	ClientMgr m_client;
	DownLoader m_downLoader;

	public float fDownloadRate;

	#region : Patcher : File List

	Patcher m_patcher;
	FileDataList m_fileList = new FileDataList();
	/// <summary>
	/// Index of the music file in m_fileList, or -1 when it was current; only that index moves the
	/// download gauge.
	/// </summary>
	int m_musicFileSeq = -1;

    #endregion

	/// <summary>
	/// Update acts only on LDS_UPDATE and LDS_LOAD_BG; any other state leaves the screen idle.
	/// </summary>
	int m_state = LDS_NONE;
	const int LDS_NONE = -1;
	const int LDS_CHECK_UPDATE = 0;
	const int LDS_UPDATE = 1;
	const int LDS_LOAD_BG = 2;
	const int LDS_CHECK_LOAD_BG = 3;

    #region 스테이지
	public static float LOADING_SCENE_RATE = 0;


	public GameObject m_goPopupError;
	PopupError m_popupError;

	Config m_config;

	WWW m_www;

    #endregion

    void CheckNeedUpdate()
	{
		string strFile;
		
		// back ground, must be checked first
		MusicData musicData = m_config.g_curMusicData;
		
		// Local songs skip patching; SetBG later loads their background from Resources.
		if(musicData.m_storageType == GameDefine.ST_LOCAL)
		{
			SetState(LDS_LOAD_BG);
			return;
		}
		
		//Check adnd add files

		//Background file
		strFile = Tools.GetDefaultLocalPath()+musicData.m_bgFile;
		// The current CRC is stored on the song data as well as compared, unlike the music file's
		// CRC below.
		musicData.m_curVerBG = m_patcher.GetCRC(strFile);
		if(musicData.m_curVerBG != musicData.m_verBG)
			m_fileList.Add(musicData.m_bgFile, 0);
		
		// Music file
		strFile = Tools.GetDefaultLocalPath()+ musicData.m_musicFile;
		if(m_patcher.GetCRC(strFile) != musicData.m_verMusic)
		{
			m_fileList.Add(musicData.m_musicFile, 0);
			// Count minus one is the slot just added, e.g. background queued at 0 and music at 1
			// gives 1.
			m_musicFileSeq = m_fileList.GetCount()-1;
		}	
		
		//Note file
		for(int k=0;k<GameDefine.MAX_GAME_LEVEL;k++)
		{
			for(int j=0;j<GameDefine.MAX_GAME_KEY;j++)
			{
				// add when note files are missing or outdated
				strFile = Tools.GetDefaultLocalPath()+musicData.m_noteFile[0,j,k];
				// Only the first index of the note arrays is checked, for every level k and key j.
				musicData.m_curVerNote[0,j,k] = m_patcher.GetCRC(strFile);
				
				if(musicData.m_curVerNote[0,j,k] != musicData.m_verNote[0,j,k])
					m_fileList.Add(musicData.m_noteFile[0,j,k], 0);
			}
		}
		
        #region 주석Call 다운
        m_downLoader.ReadyForPatch(m_fileList.GetCount());
        StartPatch();
        #endregion
    }

    /// <summary>
    /// Pre-increments the sequence, so the first download uses index 0 only if the sequence starts
    /// at -1. With an empty list the index is already past the end, and the state goes straight to
    /// LDS_LOAD_BG.
    /// </summary>
    bool DoNextPatch()
	{
		int count = m_fileList.GetCount();
		
		m_downLoader.m_curPatchSeq++;
		
		if(m_downLoader.m_curPatchSeq >= count)
		{
			SetState(LDS_LOAD_BG);
			return false;
		}
		
		int seq = m_downLoader.m_curPatchSeq;
		
		FileData fileData = m_fileList.GetAt(seq);

        m_downLoader.Download("http://download.example/Android" + fileData.m_strFileName, null, seq);

		return true;
	}
	
	/// <summary>
	/// Switches to LDS_UPDATE only when a download was actually started.
	/// </summary>
	void StartPatch()
	{
		if(!DoNextPatch())
		{
			SetState(LDS_LOAD_BG);
			return;
		}
		
		SetState(LDS_UPDATE);
	}
	
	void CheckUpdateFiles()
	{
        // Likely to download
        int seq = m_downLoader.m_curPatchSeq;
		// Called every frame while in LDS_UPDATE; it checks only the request at the current
		// sequence.
		FileData fileData = m_fileList.GetAt(seq);

		if(m_downLoader.m_wwwPatch[seq] ==  null)
		{
			return;
		}
		
		// On error it shows message 3, marks the file done and frees the slot without starting the
		// next download.
		if(m_downLoader.m_wwwPatch[seq].error != null)
		{
			ShowError(3);
			if(fileData != null)
				fileData.m_bPatched = true;
			
			m_downLoader.m_wwwPatch[seq].Dispose();
			m_downLoader.m_wwwPatch[seq] = null;
			return;
		}
		
		if(m_downLoader.m_wwwPatch[seq].isDone)
		{
			if(fileData != null)
			{
				string strFile = Tools.GetDefaultLocalPath() + fileData.m_strFileName;
				// Rejects file names that resolve outside the local data folder before anything is
				// written.
				if(!IsInsideLocalPath(strFile))
				{
					ShowError(3);
					fileData.m_bPatched = true;
					
					m_downLoader.m_wwwPatch[seq].Dispose();
					m_downLoader.m_wwwPatch[seq] = null;
					return;
				}
				Tools.CheckDirectory(strFile);
				
				// The whole response body is written in one call and the stream is closed before
				// the request is disposed.
				FileStream stream = Tools.SafeOpenFile(strFile);
				stream.Write(m_downLoader.m_wwwPatch[seq].bytes, 0, m_downLoader.m_wwwPatch[seq].bytes.Length);
				stream.Flush();
				stream.Close();

				fileData.m_bPatched = true;
				
				m_downLoader.m_wwwPatch[seq].Dispose();
				m_downLoader.m_wwwPatch[seq] = null;

                if (m_musicFileSeq == seq)
                {
                    SetDownGauge(1.0f);
                }

                // The next download starts in the same frame; past the last file the state becomes
                // LDS_LOAD_BG.
                if (!DoNextPatch())
				{
					SetState(LDS_LOAD_BG);
					return;
				}
			}
		}
		else
		{
			if(m_musicFileSeq == seq)
			{
				m_updateRate = m_downLoader.m_wwwPatch[seq].progress;
				SetDownGauge(m_updateRate);
			}
		}
	}
	/// <summary>
	/// Compares fully resolved paths with an ordinal prefix match. The result must also be longer
	/// than the base, so the base folder itself fails. With base "/data/", "/data/../x" resolves to
	/// "/x" and is refused. An empty base falls back to the current directory.
	/// </summary>
	private static bool IsInsideLocalPath(string strFile)
	{
		string basePath = Tools.GetDefaultLocalPath();
		string fullBase = Path.GetFullPath(string.IsNullOrEmpty(basePath) ? "." : basePath);
		string fullFile = Path.GetFullPath(strFile);
		return fullFile.Length > fullBase.Length && fullFile.StartsWith(fullBase, StringComparison.Ordinal);
	}

	#region Call State To Check Loading Curruntly 
	void SetState(int state)
	{
		m_state = state;
	}
    #endregion

    #region Call Setting Tip Curretly
	void SetTip()
	{
		TIP_SEQ = UnityEngine.Random.Range(0, MAX_TIP_COUNT);
		m_tipSprite = (PackedSprite)m_txtTip.GetComponent("PackedSprite");
		m_tipSprite.PlayAnim(TIP_SEQ, 0);
	}
    #endregion

	float m_updateRate;

    #region Actual LoadingMgr
    /// <summary>
    /// The sprites and the original gauge size must be cached before SetGauge and SetDownGauge run,
    /// because both scale from those values.
    /// </summary>
    void Start() 
	{
		m_config = Config.instance;
		
		m_patcher = Tools.GetPatcher();
		m_popupError = (PopupError)m_goPopupError.GetComponent("PopupError");

        ImageLoaderMgr.ReleaseListCell();

        #region Client Setting
        m_client = (ClientMgr)GameDefine.g_goClientMgr.GetComponent("ClientMgr");
		Tools.Activate (m_client.transform, true);
		m_downLoader = m_client.m_downLoader;
		#endregion

		m_spriteGauge = (SimpleSprite)m_gauge.GetComponent("SimpleSprite");
		m_spriteGaugeDownload = (SimpleSprite)m_gaugeDownload.GetComponent("SimpleSprite");
		// Both gauges are sized from this sprite's original measures.
		m_originSize = new Vector2(m_spriteGauge.width, m_spriteGauge.height);
		m_originDimension = m_spriteGauge.pixelDimensions;
		m_originLowerLeftPixel = m_spriteGauge.lowerLeftPixel;
		
		m_spriteTxtLoading = (PackedSprite)m_txtLoading.GetComponent("PackedSprite");

		SetTip();
		
		SetGauge(0);
		SetDownGauge(0);

        #region Correntlly File Check Files
        CheckNeedUpdate();
		#endregion
    }
    #endregion

    IEnumerator SetBG()
	{
		// Leaving LDS_LOAD_BG right away keeps Update from starting this coroutine again on the
		// next frame.
		SetState(LDS_NONE);
		
		switch(m_config.g_curMusicData.m_storageType)
		{
		case GameDefine.ST_LOCAL:
			GameDefine.g_textureGameBG = (Texture2D)Resources.Load(m_config.g_curMusicData.m_bgFile, typeof(Texture2D));
			DontDestroyOnLoad(GameDefine.g_textureGameBG);
			m_goBG.renderer.material.mainTexture = GameDefine.g_textureGameBG;
			break;
		case GameDefine.ST_SERVER:
			// Reads the already patched file from local storage, polling every 10 ms until it
			// finishes.
			m_www = new WWW(Tools.GetLocalPath(m_config.g_curMusicData.m_bgFile));
			while(!m_www.isDone)
				yield return new WaitForSeconds(0.01f);
			
			GameDefine.g_textureGameBG = Tools.GetTextureFromEncodedByte(m_www.bytes);
			// DontDestroyOnLoad keeps the texture alive through the scene load below.
			DontDestroyOnLoad(GameDefine.g_textureGameBG);
			m_goBG.renderer.material.mainTexture = GameDefine.g_textureGameBG;
			
			m_www.Dispose();
			m_www = null;
			break;
		}
		
		Application.LoadLevel("Game");
		
		yield return null;
	}

    #region 키보드 설정
    void Update()
	{
		switch(m_state)
		{
		case LDS_UPDATE:
			CheckUpdateFiles();
			break;
		
		case LDS_LOAD_BG:
			StartCoroutine(SetBG());
			break;
		}
	}
    #endregion

    void SetGauge(float rate)
	{
		// Scales the width and pixel width by rate and keeps the height and lower-left pixel. For
		// example, rate 0.5 on a 200-wide gauge gives width 100, cropped from the left.
		float width = m_originSize.x * rate;
		Vector2 dim = new Vector2(m_originDimension.x * rate, m_originDimension.y);
		m_spriteGauge.Setup(width, m_originSize.y, m_originLowerLeftPixel, dim);
	}

    #region 실제 Downgauge 설정 로딩 상황설정
    void SetDownGauge(float rate)
	{
		float width = m_originSize.x * rate;
		Vector2 dim = new Vector2(m_originDimension.x * rate, m_originDimension.y);
		m_spriteGaugeDownload.Setup(width, m_originSize.y, m_originLowerLeftPixel, dim);
	}
    #endregion

	// Retry Button
	public void Retry()
	{
		// Reloads the "ImageLoader" scene, which restarts the flow from that scene.
		Application.LoadLevel("ImageLoader");
	}
	
	public void ShowError(int errMsg)
	{
		m_popupError.ShowErrorMsg(errMsg, 2);
	}

}

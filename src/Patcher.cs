/*
 * Runs the patch sequence as a per-frame state machine: Update dispatches on m_state, and each
 * handler either starts work or polls it, then sets the next state. StartPatch leaves PS_NONE for
 * PS_GET_INFO. The server list is then fetched and parsed into notice, banner and music entries.
 * Files whose local CRC differs are collected into m_fileList and downloaded one at a time, notice
 * and banner textures are loaded, and HSPIntroMgr.EndPatch is called. The downloader's m_www, its
 * m_wwwPatch slots and its m_curPatchSeq are the shared state that the handlers poll.
 * UpdateMusicFile reuses the same machine to fetch a single track.
 */
using UnityEngine;
using System;
using System.IO;
using System.Diagnostics;
using System.Text;
using Debug = UnityEngine.Debug;

public class Patcher : MonoBehaviour 
{
	/// <summary>
	/// Most steps come in pairs: a state that starts work, then an "-ING" state that is polled
	/// every frame until the work finishes.
	/// </summary>
	public enum PATCH_STATE : int
	{
		PS_NONE = -1,
		PS_GET_INFO = 0,
		PS_GETTING_INFO,
		PS_CHECK_FILES,
		PS_UPDATE_FILES,
		PS_UPDATING_FILES,
		PS_LOAD_COMMON_IMAGE,
		PS_LOADING_COMMON_IMAGE,
		PS_LOAD_LIST_IMAGE,
		PS_LOADING_LIST_IMAGE,
		PS_UPDATING_MUSIC,
	}

	GameObject					m_goDownLoader;
	public	DownLoader 			m_downLoader;

		
	PATCH_STATE					m_state;
	CRCTool						m_objCRC = new CRCTool();
	FileDataList				m_fileList = new FileDataList();

	FileData					m_noticeFile = new FileData();
	FileData[]					m_bannerFile = new FileData[GameDefine.MAX_BANNER_COUNT];	
	/// <summary>
	/// Index 0 is the notice and index i+1 is banner i. A flag is true once that image has loaded
	/// or failed, or when there is nothing to load.
	/// </summary>
	public bool[]				m_bLoadCommonImage = new bool[GameDefine.MAX_BANNER_COUNT+1];

	MusicData					m_objMusicFileUpdate = null;
	public bool					m_bDownloadMusic;
	/// <summary>
	/// Progress of a single track download, taken from the request's progress value.
	/// </summary>
	public float				m_musicDownloadRate; 	
	/// <summary>
	/// Overall patch progress; it is set to 1 when every queued file has finished.
	/// </summary>
	public float				m_updateRate;
	
	private void SetState(PATCH_STATE state)
	{
		m_state = state;
	}
	
	public int GetCRC(string strFileName)
	{
		return m_objCRC.GetCrcValue(strFileName);
	}
	void Awake()
	{
		GameDefine.g_musicList.Init();
		// The CRC tool must be initialised before any GetCrcValue call.
		m_objCRC.Init( CRCTool.CRCCode.CRC_CCITT );

		// The downloader prefab is instantiated once, kept across scene loads and parented to this
		// object.
		m_goDownLoader = (GameObject)Instantiate(Resources.Load("Common/PrefDownLoader", typeof(GameObject)));
		m_goDownLoader.name = "PatcherDownloader";
		DontDestroyOnLoad(m_goDownLoader);
		m_downLoader = (DownLoader)m_goDownLoader.GetComponent("DownLoader");
		m_goDownLoader.transform.parent = transform;

		
		// Allocates the banner entries so that CheckGetInfo's Set calls have objects to fill.
		for (int i=0; i<GameDefine.MAX_BANNER_COUNT; i++)
			m_bannerFile[i] = new FileData();

		SetState(PATCH_STATE.PS_NONE);
	}

	void Start ()
	{
		
	}
	
	public void StartPatch()
	{
		Tools.HideMediaFile();
		SetState(PATCH_STATE.PS_GET_INFO);
	}
	
	void Update ()
	{
		if (m_state == PATCH_STATE.PS_NONE)
			return;

		switch(m_state)
		{
		case PATCH_STATE.PS_GET_INFO:
			GetInfo();
			break;
		case PATCH_STATE.PS_GETTING_INFO:
			CheckGetInfo();
			break;
		case PATCH_STATE.PS_CHECK_FILES:
			CheckFiles();
			break;
		case PATCH_STATE.PS_UPDATE_FILES:
			UpdateFiles();
			break;
		case PATCH_STATE.PS_UPDATING_FILES:
			CheckUpdateFiles();
			break;
		case PATCH_STATE.PS_LOAD_LIST_IMAGE:
			LoadListImage();
			break;
		case PATCH_STATE.PS_LOADING_LIST_IMAGE:
			CheckLoadListImage();
			break;
		case PATCH_STATE.PS_LOAD_COMMON_IMAGE:
			LoadCommonImage();
			break;
		case PATCH_STATE.PS_LOADING_COMMON_IMAGE:
			CheckLoadCommonImage();
			break;
		case PATCH_STATE.PS_UPDATING_MUSIC:
			CheckUpdateMusicFile();
			break;
			
		}
	}
		
	void LoadCommonImage()
	{
		// Old textures are destroyed before reloading, so running the step again does not keep the
		// previous images.
		if (GameDefine.g_textureNotice != null)
			DestroyImmediate(GameDefine.g_textureNotice, true);

		for (int i=0; i<GameDefine.MAX_BANNER_COUNT; i++)
		{
			if (GameDefine.g_textureBanner[i] != null)
				DestroyImmediate(GameDefine.g_textureBanner[i], true);
		}		
		for (int i=0; i<GameDefine.MAX_BANNER_COUNT+1; i++)
			m_bLoadCommonImage[i] = false;
						
		// One download slot per flag; the slot index matches the flag index.
		m_downLoader.ReadyForPatch(GameDefine.MAX_BANNER_COUNT+1);

		string	strDownloadURL;
		
		if (m_noticeFile.IsValid())
		{
			// Loads from the local path, where CheckUpdateFiles wrote the patched files.
			strDownloadURL = Tools.GetLocalPath( m_noticeFile.m_strFileName );
			m_downLoader.Download (strDownloadURL, null, 0);
		}
		else
			m_bLoadCommonImage[0] = true;

		for (int i=0; i<GameDefine.MAX_BANNER_COUNT; i++)
		{
			if (m_bannerFile[i].IsValid())
			{
				strDownloadURL = Tools.GetLocalPath( m_bannerFile[i].m_strFileName );
				m_downLoader.Download (strDownloadURL, null, i+1);
			}
			else
				m_bLoadCommonImage[i+1] = true;
		}
						
		SetState(PATCH_STATE.PS_LOADING_COMMON_IMAGE);
	}

	void CheckLoadCommonImage()
	{
		// Five flags: the notice plus the four banners that CheckGetInfo fills.
		if (m_bLoadCommonImage[0] &&
			m_bLoadCommonImage[1] &&
			m_bLoadCommonImage[2] &&						
			m_bLoadCommonImage[3] &&
			m_bLoadCommonImage[4])
		{
			SetState( PATCH_STATE.PS_NONE );
			HSPIntroMgr		introMgr = (HSPIntroMgr)GameObject.Find( "Main Camera" ).GetComponent("HSPIntroMgr");
			if (introMgr != null)
				introMgr.EndPatch();
			return;
		}
				
		for (int i=0; i<GameDefine.MAX_BANNER_COUNT+1; i++)
		{
			if (m_bLoadCommonImage[i])
				continue;
			// A null slot has either not started yet or has already been released.
			if (m_downLoader.m_wwwPatch[i] == null)
				continue;

			// ShowNWErrIntro returns the machine to PS_NONE, but the slot is still released and
			// marked finished.
			if (m_downLoader.m_wwwPatch[i].error != null)
			{
				ShowNWErrIntro();
				m_downLoader.m_wwwPatch[i].Dispose();
				m_downLoader.m_wwwPatch[i] = null;
				m_bLoadCommonImage[i] = true;
			}
			else if (m_downLoader.m_wwwPatch[i].isDone)
			{	
				switch(i)
				{
				case 0:
					GameDefine.g_textureNotice = Tools.GetTextureFromEncodedByte(m_downLoader.m_wwwPatch[i].bytes);
					break;
				case 1:
				case 2:
				case 3:
				case 4:
					// Slot i holds banner i-1.
					GameDefine.g_textureBanner[i-1] = Tools.GetTextureFromEncodedByte(m_downLoader.m_wwwPatch[i].bytes);
					break;
				}
				m_downLoader.m_wwwPatch[i].Dispose();
				m_downLoader.m_wwwPatch[i] = null;
				m_bLoadCommonImage[i] = true;
			}
		}
	}
	void LoadListImage()
	{
		int		count;
		
		m_fileList.InitList();

		count = GameDefine.g_musicList.m_list.Count;
		for (int i=0; i<count; i++)
		{
			MusicData		music;
			music = GameDefine.g_musicList.GetAt(i);
			if (music == null)
				continue;
			
			// Storage type 1 loads the list image from bundled Resources. Type 0 queues it for
			// download, with the music ID as the entry's value.
			switch(music.m_storageType)
			{
			case 1:
				music.m_listTexture = (Texture2D)Resources.Load("SceneLobby/Textures/SelectMusic/List/" + music.m_listFile);
				break;
			case 0:
				m_fileList.Add(music.m_listFile, music.m_musicID);
				break;
			}
		}
		
		m_downLoader.ReadyForPatch( m_fileList.GetCount() );
		// The first download uses the index after m_curPatchSeq's current value, because
		// DoNextListImage increments before it reads.
		DoNextListImage();
		SetState(PATCH_STATE.PS_LOADING_LIST_IMAGE);
	}	

	/// <summary>
	/// Advances m_curPatchSeq and downloads that entry into the slot with the same index. It
	/// returns false once the index reaches the count. Example: with 3 files, the calls use 0, 1
	/// and 2, and the fourth call returns false.
	/// </summary>
	bool DoNextListImage()
	{
		int	count = m_fileList.GetCount();
		m_downLoader.m_curPatchSeq ++;			

		if (m_downLoader.m_curPatchSeq >= count)
			return false;
		
		int i = m_downLoader.m_curPatchSeq;
		FileData	data = m_fileList.GetAt(i);
				
		string	strDownloadURL= Tools.GetLocalPath( data.m_strFileName );		
		m_downLoader.Download (strDownloadURL, null, i);	
		return true;
	}
	
	void CheckLoadListImage()
	{		
		int	i = m_downLoader.m_curPatchSeq;

		FileData	file = m_fileList.GetAt(i);
		
		if (m_downLoader.m_wwwPatch[i] == null)
			return;

		if (m_downLoader.m_wwwPatch[i].error != null)
		{
			ShowNWErrIntro();
			
			// An error stops the machine instead of moving on to the next image.
			SetState(PATCH_STATE.PS_NONE);
			if (file != null)
				file.m_bPatched = true;
			m_downLoader.m_wwwPatch[i].Dispose();
			m_downLoader.m_wwwPatch[i] = null;
					
			return;
		}
		else if (m_downLoader.m_wwwPatch[i].isDone)
		{		
			if (file != null)
			{
				// m_value holds the music ID stored by LoadListImage.
				MusicData	music = GameDefine.g_musicList.FindByID(file.m_value);
				music.m_listTexture = Tools.GetTextureFromEncodedByte(m_downLoader.m_wwwPatch[i].bytes);
	
				file.m_bPatched = true;
				m_downLoader.m_wwwPatch[i].Dispose();
				m_downLoader.m_wwwPatch[i] = null;

				if (!DoNextListImage())
				{
					SetState(PATCH_STATE.PS_NONE);
					HSPIntroMgr		introMgr = (HSPIntroMgr)GameObject.Find( "Main Camera" ).GetComponent("HSPIntroMgr");
					if (introMgr != null)
						introMgr.EndPatch();
					m_updateRate = 1.0f;	
				}
			}
		}
	}	
		
	void UpdateFiles()
	{
		int	count = m_fileList.GetCount();

		m_downLoader.ReadyForPatch( count );
		// If nothing is stale, the machine goes straight to loading the common images.
		if (!DoNextPatch())
		{
			SetState(PATCH_STATE.PS_LOAD_COMMON_IMAGE);
			return;
		}
				
		SetState(PATCH_STATE.PS_UPDATING_FILES);
	}

	bool DoNextPatch()
	{
		int	count = m_fileList.GetCount();
		m_downLoader.m_curPatchSeq ++;			

		if (m_downLoader.m_curPatchSeq >= count)
			return false;
		
		int i = m_downLoader.m_curPatchSeq;
		FileData	data = m_fileList.GetAt(i);
				
		// The remote location is a fixed base prefix joined directly to the stored file name.
		string	strDownloadURL= "http://dn.patch.example/Android" + data.m_strFileName;		
		m_downLoader.Download (strDownloadURL, null, i);	
		return true;
	}
	
	void CheckUpdateFiles()
	{		
		int	count = m_fileList.GetCount();
		int	i = m_downLoader.m_curPatchSeq;

		FileData	file = m_fileList.GetAt(i);
		
		if (m_downLoader.m_wwwPatch[i] == null)
			return;

		if (m_downLoader.m_wwwPatch[i].error != null)
		{
			ShowNWErrIntro();
			
			SetState(PATCH_STATE.PS_NONE);
			if (file != null)
				file.m_bPatched = true;
			m_downLoader.m_wwwPatch[i].Dispose();
			m_downLoader.m_wwwPatch[i] = null;
					
			return;
		}
		else if (m_downLoader.m_wwwPatch[i].isDone)
		{		
			if (file != null)
			{
				// A name with a ".." path segment is not written to disk, but it is still marked
				// patched and the sequence continues.
				if (IsLocalFileName(file.m_strFileName))
				{
					string	path = Tools.GetDefaultLocalPath() + file.m_strFileName;
					Tools.CheckDirectory(path);
						
					using (FileStream	stream = Tools.SafeOpenFile(path))
					{
						stream.Write(m_downLoader.m_wwwPatch[i].bytes, 0, m_downLoader.m_wwwPatch[i].bytes.Length);
						stream.Flush();
					}
				}

				file.m_bPatched = true;

				m_downLoader.m_wwwPatch[i].Dispose();
				m_downLoader.m_wwwPatch[i] = null;

				if (!DoNextPatch())
				{
					m_updateRate = 1.0f;
					SetState( PATCH_STATE.PS_LOAD_COMMON_IMAGE );
				}
			}
		}
		else
		{
			// Completed files plus the current file's fraction, divided by the total. Example: 4
			// files, i=1, progress 0.5 gives 1.5/4 = 0.375.
			m_updateRate = (i + m_downLoader.m_wwwPatch[i].progress) / count;
		}
	}		
		
    void GetInfo()
    {
        string strURL = GameDefine.SERVER_URL + "/o2jam_music_list.jsp";

		WWWForm form = new WWWForm();
        form.AddField("storeID", "A", Encoding.UTF8);
        
		// Index -1 is passed here, and CheckGetInfo then polls m_downLoader.m_www rather than a
		// m_wwwPatch slot.
		m_downLoader.Download(strURL, form, -1);	
		SetState( PATCH_STATE.PS_GETTING_INFO );
    }

	void CheckFiles()
	{
		string			path;
		
		// First pass: stores each downloadable list file's local CRC in m_curVerList, for
		// comparison later.
		int	count = GameDefine.g_musicList.m_list.Count;
		for (int i=0; i<count; i++)
		{
			MusicData		music;
			music = GameDefine.g_musicList.GetAt(i);
			if (music == null)
				continue;

			if (music.m_storageType == GameDefine.ST_LOCAL)
				continue;
			path = Tools.GetDefaultLocalPath() + music.m_listFile;
			music.m_curVerList = m_objCRC.GetCrcValue( path );			
		}

		m_fileList.InitList();

		path = Tools.GetDefaultLocalPath() + m_noticeFile.m_strFileName;
		int	crc = m_objCRC.GetCrcValue(path);
		// The notice is queued when its CRC differs, unless the server sent the literal text
		// "null" as its name.
		if (m_noticeFile.m_value != crc && m_noticeFile.m_strFileName != "null")
			m_fileList.Add(m_noticeFile.m_strFileName, 0);
			
		for (int i=0; i<GameDefine.MAX_BANNER_COUNT; i++)
		{
			if (m_bannerFile[i].m_strFileName == "null")
				continue;
				
			path = Tools.GetDefaultLocalPath() + m_bannerFile[i].m_strFileName;
			crc = m_objCRC.GetCrcValue(path);
			if (m_bannerFile[i].m_value != crc)
				m_fileList.Add(m_bannerFile[i].m_strFileName, 0);
		}


		// Second pass: queues the list files whose local CRC does not match the server's
		// m_verList.
		for (int i=0; i<count; i++)
		{
			MusicData		music;
			music = GameDefine.g_musicList.GetAt(i);
			if (music == null)
				continue;

			if (music.m_storageType == GameDefine.ST_LOCAL)
				continue;

			if (music.m_curVerList != music.m_verList)
				m_fileList.Add(music.m_listFile, 0);					
		}


		SetState(PATCH_STATE.PS_UPDATE_FILES);
	}
	
    void CheckGetInfo()
    {
		if (m_downLoader.m_www == null)
			return;
		
        if (m_downLoader.m_www.error != null)
        {
            ShowNWErrIntro();
            return;
        }
        if (m_downLoader.m_www.isDone == false)
            return;

        string str = m_downLoader.m_www.text;
        // Fields are read by position: 2 is a number checked below, 4 an update URL, 5 to 14
        // name/CRC pairs for the notice and four banners, 15 the music count, and 16 onward the
        // music entries.
        string[] splits = str.Split(GameDefine.WEB_SPLITTER_0, System.StringSplitOptions.None);

		
		
		int val = Tools.GetIntVal(splits[2]);
		
		// Above 500, patching stops and the intro manager shows the update prompt with splits[4].
		if (val > 500)
		{
			string			url = splits[4];
			SetState( PATCH_STATE.PS_NONE );			

			HSPIntroMgr		introMgr = (HSPIntroMgr)GameObject.Find( "Main Camera" ).GetComponent("HSPIntroMgr");
			introMgr.ShowUpdate(url, HspPlugin.LaunchingState.LAUNCHING_CLIENT_VERSION_FAIL);
			
			return;
		}

		
		m_noticeFile.Set(splits[5], Tools.GetIntVal(splits[6]));
		m_bannerFile[0].Set(splits[7], Tools.GetIntVal(splits[8]));
		m_bannerFile[1].Set(splits[9], Tools.GetIntVal(splits[10]));
		m_bannerFile[2].Set(splits[11], Tools.GetIntVal(splits[12]));
		m_bannerFile[3].Set(splits[13], Tools.GetIntVal(splits[14]));
		

		// The list is cleared before re-adding, and backslashes in the entries become forward
		// slashes.
		GameDefine.g_musicList.Init();
		
		int musicCount = Tools.GetIntVal(splits[15]);
        for (int i = 0; i < musicCount; i++)
        {
		GameDefine.g_musicList.Add( splits[16 + i].Replace("\\", "/") );
        }
		SetState( PATCH_STATE.PS_CHECK_FILES );
    }
	
	/// <summary>
	/// Compares the CRC of the whole local file with m_verMusic. NeedDownloadMusicFast only checks
	/// that the file exists, so a present but outdated file counts as current there.
	/// </summary>
	public bool NeedDownloadMusic(MusicData obj)
	{
		if (obj.m_storageType == GameDefine.ST_LOCAL)
			return false;
					
		string		strLocalPath = Tools.GetDefaultLocalPath() + obj.m_musicFile;
		int			versionCRC = m_objCRC.GetCrcValue(strLocalPath);
		if (obj.m_verMusic != versionCRC)
			return true;
					
		return false;
	}
	
	public bool NeedDownloadMusicFast(MusicData obj)
	{
		if (obj.m_storageType == GameDefine.ST_LOCAL)
			return false;
					
		string		strLocalPath = Tools.GetDefaultLocalPath() + obj.m_musicFile;
		if (File.Exists(strLocalPath))
			return false;
		
		return true;
	}

	/// <summary>
	/// Uses download slot 0 only. Callers can watch m_bDownloadMusic and m_musicDownloadRate, which
	/// are reset here.
	/// </summary>
	public void UpdateMusicFile(MusicData obj)
	{
		m_objMusicFileUpdate = obj;
	
		m_downLoader.ReadyForPatch( 1 );

		string		strURL = "http://dn.patch.example/Android" + m_objMusicFileUpdate.m_musicFile;
		m_downLoader.Download (strURL, null, 0);

		m_bDownloadMusic = false;
		m_musicDownloadRate = 0;
		SetState(PATCH_STATE.PS_UPDATING_MUSIC);		
	}
	
	void CheckUpdateMusicFile()
	{
        if (m_downLoader.m_wwwPatch[0].error != null)
        {
			// Music errors are reported through the loading screen, not the intro.
			ShowNWErrGameLoading();
			
			m_bDownloadMusic = false;
			m_downLoader.m_wwwPatch[0].Dispose();
			m_downLoader.m_wwwPatch[0] = null;
					
			return;
        }
        else if (m_downLoader.m_wwwPatch[0].isDone)
		{		
			if (IsLocalFileName(m_objMusicFileUpdate.m_musicFile))
			{
				string		strLocalPath = Tools.GetDefaultLocalPath() + m_objMusicFileUpdate.m_musicFile;

				using (FileStream	stream = Tools.SafeOpenFile(strLocalPath))
				{
					stream.Write(m_downLoader.m_wwwPatch[0].bytes, 0, m_downLoader.m_wwwPatch[0].bytes.Length);
					stream.Flush();
				}
			}
			
			m_bDownloadMusic = true;
			m_downLoader.m_wwwPatch[0].Dispose();
			m_downLoader.m_wwwPatch[0] = null;
			SetState( PATCH_STATE.PS_NONE );
		}
		else
			m_musicDownloadRate = m_downLoader.m_wwwPatch[0].progress;
		
	}
	/// <summary>
	/// Splits on both slash kinds and rejects null or any ".." segment. Example: "a/../b" returns
	/// false and "songs/x" returns true.
	/// </summary>
	private static bool IsLocalFileName(string fileName)
	{
		if (fileName == null)
			return false;
		foreach (string part in fileName.Split('/', '\\'))
		{
			if (part == "..")
				return false;
		}
		return true;
	}

	private void ShowNWErrGameLoading()
	{
		LoadingMgr		loadingMgr = (LoadingMgr)GameObject.Find( "Main Camera" ).GetComponent("LoadingMgr");
		if (loadingMgr != null)
			loadingMgr.ShowError(3);
				
		SetState( PATCH_STATE.PS_NONE );
	}
	
    /// <summary>
    /// Shows error 3 on the intro manager, if found, and stops the machine.
    /// </summary>
    private void ShowNWErrIntro()
    {
		HSPIntroMgr		introMgr = (HSPIntroMgr)GameObject.Find( "Main Camera" ).GetComponent("HSPIntroMgr");
		if (introMgr != null)
			introMgr.ShowError(3);
		SetState( PATCH_STATE.PS_NONE );
    }	
		
	public void OnUpdate()
	{
		Tools.exeQuit();
	}
}

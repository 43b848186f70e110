/*
 * Drives the option screen. Three toggles write the sound, vibration and shake settings to Config
 * and save them, and a batch download fetches every song the patcher reports as needing one, with
 * a progress gauge and text. OnDownLoad starts the Download coroutine, which collects those songs
 * over several frames, clears the patcher's m_bDownloadMusic flag and requests the first file.
 * From then on Update polls that flag every frame: when it is set, Update advances the counter and
 * requests the next file; otherwise it redraws the gauge from the finished count plus the
 * patcher's m_musicDownloadRate.
 */
using UnityEngine;
using System.Collections;

public class OptionMgr : MonoBehaviour
{
	public GameObject m_goOptionSound;

	public GameObject m_goOptionVib;

	public GameObject m_goOptionShake;
	
	public GameObject m_goDownloadMusic;

	public GameObject m_goGauge;

	public GameObject m_goTextDownloadRate;
	
	private UIStateToggleBtn m_optionSound;

	private UIStateToggleBtn m_optionVib;
	
	private UIStateToggleBtn m_optionShake;

	private SimpleSprite	m_spriteGauge;

	private SpriteText		m_textDownloadRate;

	private Config	m_config;
	
	private Patcher	m_objPatcher;
	
	private int		m_totalDownload = 0;
	
	private int		m_curDownload = 0;
	
	/// <summary>
	/// Holds the MusicData entries to fetch, in list order. m_curDownload indexes the entry in
	/// progress.
	/// </summary>
	private ArrayList	m_updateIdxList = new ArrayList();

	private bool	m_bDownLoading = false;
	
	/// <summary>
	/// The gauge's full size, pixel dimensions and lower-left pixel are captured in Awake, so each
	/// redraw scales from the full gauge and not from the last drawn width.
	/// </summary>
	Vector2		m_originSize;
	
	Vector2		m_originDimension;
	
	Vector2		m_originLowerLeftPixel;

	private LobbyMgr m_lobbyMgr;

	// Use this for initialization
	void Awake()
	{
		m_config = Config.instance;
		
		m_optionSound = (UIStateToggleBtn)m_goOptionSound.GetComponent("UIStateToggleBtn");
		m_optionVib = (UIStateToggleBtn)m_goOptionVib.GetComponent("UIStateToggleBtn");
		m_optionShake = (UIStateToggleBtn)m_goOptionShake.GetComponent("UIStateToggleBtn");
		
		m_spriteGauge = (SimpleSprite)m_goGauge.GetComponent("SimpleSprite");
		m_textDownloadRate = (SpriteText)m_goTextDownloadRate.GetComponent("SpriteText");
		
		m_objPatcher = Tools.GetPatcher();

		m_lobbyMgr = (LobbyMgr)(GameObject.Find("Main Camera").GetComponent("LobbyMgr"));
		
		m_originSize = new Vector2(m_spriteGauge.width, m_spriteGauge.height);
		
		m_originDimension = m_spriteGauge.pixelDimensions;
		
		m_originLowerLeftPixel = m_spriteGauge.lowerLeftPixel;
	}

	void Start ()
	{
		m_optionSound.SetToggleState(m_config.m_sound);
		m_optionShake.SetToggleState(m_config.m_shake);
		m_optionVib.SetToggleState(m_config.m_Vibration);

	}
	
	void Update ()
	{
		if(m_bDownLoading)
		{
			if(m_objPatcher.m_bDownloadMusic)
			{
				m_curDownload++;
				
				DownloadNext();
			}
			else
			{
				DrawDownloadGauge();
			}
		}
	}
	
	public void Prepare()
	{
		m_optionSound.SetToggleState(m_config.m_sound);
		m_optionVib.SetToggleState(m_config.m_Vibration);
		m_optionShake.SetToggleState(m_config.m_shake);

		// for download music
		m_curDownload = 0;

		// With both counts at 0, DrawDownloadGauge takes the zero-total branch and draws an empty
		// gauge with "0 of 0 (0%)".
		m_totalDownload = 0;
		
		DrawDownloadGauge();
	}
	
	private bool	NeedDownloadMusic()
	{
		MusicDataList list = GameDefine.g_musicList;
		
		int musicCount = list.m_list.Count;
		
		Patcher objPatcher = Tools.GetPatcher();
		
		int needCount = 0;
		
		for(int seq = 0; seq < musicCount; seq++)
		{
			MusicData music = list.GetAt(seq);
			
			if(objPatcher.NeedDownloadMusic(music))
			{
				needCount++;
			}
		}
		
		if(needCount > 0)
		{
			string str = "0 / " + needCount + " (0%)";
			
			m_textDownloadRate.Text = str;
			
			return true;
		}
		else
		{
			string str = "0 / " + needCount + " (100%)";
			
			m_textDownloadRate.Text = str;
			
			return false;
		}
	}
	
	public void OnSound()
	{
		// Each toggle copies its StateNum into Config and saves straight away.
		m_config.m_sound = m_optionSound.StateNum;
		
		m_config.Save();
	}
	
	public void OnVibration()
	{
		m_config.m_Vibration = m_optionVib.StateNum;
		
		m_config.Save();
	}
	
	public void OnShake()
	{
		m_config.m_shake = m_optionShake.StateNum;
		
		m_config.Save();
	}
	
	public void OnDownLoad()
	{
		if (!m_lobbyMgr.canClick(m_lobbyMgr.gameObject))
		{
			return;
		}

		StartCoroutine(Download());
	}
	
	IEnumerator Download()
	{
		 m_lobbyMgr.ShowWait();

		// The first yield gives the wait indicator a frame to appear. The per-song yield below
		// spreads the patcher checks over frames.
		yield return new WaitForSeconds(0.0f);
		
		MusicDataList list = GameDefine.g_musicList;
		
		int musicCount = list.m_list.Count;

		m_totalDownload = 0;
		
		m_curDownload = 0;
		
		m_updateIdxList.Clear();
		
		for(int seq = 0; seq < musicCount; seq++)
		{
			yield return new WaitForSeconds(0.0f);

			MusicData music = list.GetAt(seq);
			
			if(!m_objPatcher.NeedDownloadMusic(music))
			{
				continue;
			}
			
			m_updateIdxList.Add(music);
			
			m_totalDownload++;			
		}
		
		m_lobbyMgr.CloseWait();

		// When nothing needs downloading, polling is not started and the gauge is left as it was.
		if(m_totalDownload == 0)
		{
			yield return null;
		}
		else
		{
			// The flag is cleared before the first request, so Update does not count a finished
			// state left over from an earlier download.
			m_objPatcher.m_bDownloadMusic = false;
			
			m_bDownLoading = true;
			
			DownloadNext();
			
			yield return null;
		}
	}
	
	void DownloadNext()
	{
		// While files remain, requests the current one. After the last file, it shows "total /
		// total (100%)", fills the gauge and stops polling.
		if(m_curDownload < m_totalDownload)
		{
			MusicData objData = (MusicData)m_updateIdxList[m_curDownload];
			
			m_objPatcher.UpdateMusicFile(objData);
		}
		else
		{
			string str = m_totalDownload + " / " + m_totalDownload + " (100%)";
			
			m_textDownloadRate.Text = str;
			
			DrawDownloadGauge(true);
			
			m_bDownLoading = false;
		}
	}
	
	void DrawDownloadGauge(bool bFull = false)
	{
		float w;
		
		Vector2 dimension;
		
		if(bFull)
		{
			w = m_originSize.x;
			
			dimension = new Vector2(m_originDimension.x, m_originDimension.y);
			
			m_spriteGauge.Setup(w, m_originSize.y, m_originLowerLeftPixel, dimension);

			return;
		}
		
		float rate;
		
		if(m_totalDownload == 0)
		{
			rate = 0.0f;
		}
		else
		{
			// Finished files plus the current file's rate, divided by the total. For example, with
			// 4 songs, 1 done and a rate of 0.5: 1.5/4 = 0.375, which draws 37.5% of the width and
			// shows "1 of 4 (37%)".
			rate = ((float)m_curDownload + m_objPatcher.m_musicDownloadRate)/m_totalDownload;
		}
		
		w = m_originSize.x * rate;
		
		// The source pixel width is scaled by the same rate as the world width, while the height
		// stays full.
		dimension = new Vector2(m_originDimension.x * rate, m_originDimension.y);
		
		m_spriteGauge.Setup(w, m_originSize.y, m_originLowerLeftPixel, dimension);
			
		int percent = (int)(rate*100.0f);
		
		string str = m_curDownload + " of " + m_totalDownload + " (" + percent + "%)";
		
		m_textDownloadRate.Text = str;
	}
}

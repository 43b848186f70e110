/*
 * Parses one song record, a "##"-separated string, by fixed field positions into the name,
 * composer, genre, file names with their versions, and per-chart note file, version, difficulty
 * and favorite values, plus prices and charge and storage flags. The per-chart arrays are indexed
 * [mode, key, level] with a single mode.
 */
using UnityEngine;

public class MusicData {
	public bool m_bPreCalcedNeedUpdate = true;
	private string[] MUSIC_SPLITTER = { "##" };

	public int m_musicID;
	public string m_musicName;
	public string m_musicComposer;
	public string m_musicGenre;
	public string m_musicFile;
	public int m_verMusic;
	public int m_curVerMusic;
	public int m_musicType;

	public string[ , , ] m_noteFile = new string[1, GameDefine.MAX_GAME_KEY, GameDefine.MAX_GAME_LEVEL];
	public string m_listFile;
	public int m_verList;
	public int m_curVerList;
	public Texture2D m_listTexture;
	public string m_bgFile;
	public int m_verBG;
	public int m_curVerBG;

	public bool m_bListReady = false;
	
	public int [ , , ] m_verNote = new int[1, GameDefine.MAX_GAME_KEY, GameDefine.MAX_GAME_LEVEL];
	public int [, , ] m_curVerNote = new int[1, GameDefine.MAX_GAME_KEY, GameDefine.MAX_GAME_LEVEL];
	public int [, , ] m_difficulty = new int[1, GameDefine.MAX_GAME_KEY, GameDefine.MAX_GAME_LEVEL];
	public int [, , ] m_favorite = new int[1, GameDefine.MAX_GAME_KEY, GameDefine.MAX_GAME_LEVEL];
	
	public int m_isNew;
	public int m_storageType = GameDefine.ST_LOCAL;
	public int m_chargeType;

	public int[] m_payMetod = new int[GameDefine.MAX_PAYMETHOD];
	public int[] m_price = new int[GameDefine.MAX_PAYMETHOD];

	//각종 동적 DATA
	public string m_strData;
	public int m_originSeq;
	
	public MusicData() {
		
	}

	//readMusicList
	public void Set(string strMusic)
	{
		m_strData = strMusic;
		
		// StringSplitOptions.None keeps empty fields, so positions stay fixed; the record needs at
		// least 104 fields, since the highest index read is 99 + 2 * 2 = 103.
		string[] fields = strMusic.Split(MUSIC_SPLITTER, System.StringSplitOptions.None);
		m_musicName = fields[0];
		m_musicComposer = fields[4];
		
		m_musicID = Tools.GetIntVal(fields[8]);
		m_musicFile = fields[6];
		m_verMusic = Tools.GetIntVal(fields[7]);
		
		m_bgFile = fields[9];
		m_verBG = Tools.GetIntVal(fields[10]);
		
		m_listFile = fields[11];
		m_verList = Tools.GetIntVal(fields[12]);
		
		m_musicGenre = fields[3];
		
		m_musicType = Tools.GetIntVal(fields[2]);

		int index = 0;
			for(int mode = 0; mode < 1; mode++)
			{
				for(int lv = 0; lv < GameDefine.MAX_GAME_LEVEL; lv++)
				{
					// Price and pay method are stored in pairs from field 98; for example, level 1
					// reads its pay method from field 100 and its price from field 101.
					m_price[lv] = Tools.GetIntVal(fields[99 + lv * 2]);
					m_payMetod[lv] = Tools.GetIntVal(fields[98 + lv * 2]);

					for(int key = 0; key < GameDefine.MAX_GAME_KEY; key++)
					{
						// Each chart uses four consecutive fields starting at 19, counted in
						// level-major order: level 0 key 0 uses 19 to 22, key 1 uses 23 to 26, and
						// level 1 key 0 (index 3) uses 31 to 34.
						m_noteFile[mode, key, lv] = fields[19 + (index * 4)];
						m_verNote[mode, key, lv] = Tools.GetIntVal(fields[20 + (index * 4)]);
						m_difficulty[mode, key, lv] = Tools.GetIntVal(fields[21 + (index * 4)]);
						
						m_favorite[mode, key, lv] = Tools.GetIntVal(fields[22 + (index * 4)]);
						
						// A favorite value of zero is replaced by 10.
						if(m_favorite[mode, key, lv] == 0) m_favorite[mode, key, lv] = 10;

index++;
					}
				}
			}
			
		// The comparison uses ToUpper, so "n" also marks the song as charged; any other value
		// makes it free.
		if(fields[95].ToUpper() == "N")
			m_chargeType = GameDefine.CT_CHARGE;
		else
			m_chargeType = GameDefine.CT_FREE;
		
		m_isNew = Tools.GetIntVal(fields[96]);

		m_storageType = Tools.GetIntVal(fields[97]);
		// Local songs are marked as not needing an update; every other storage type is marked as
		// needing one.
		if(m_storageType == GameDefine.ST_LOCAL)
		{
			m_bPreCalcedNeedUpdate = false;
		}
		else
		{
			m_bPreCalcedNeedUpdate = true;
		}
	}

	public void Clear()
	{
		// Only the reference is dropped here; destroying the texture is handled by ListImageMgr.
		if(m_listTexture != null)
		{
			m_listTexture = null;
		}
	}
}

/*
 * Keeps per-song best scores and per-play results behind a lazily created shared instance. Init
 * resets every counter and loads the song's record file, which holds nine encrypted lines, one per
 * key-mode and difficulty pair. CalcRank tallies judgements from a loaded note list into a rank
 * from 0 to 11, and CheckScore compares the play's m_score with the stored best for the current
 * Config key and difficulty, saving the file at once on a new best. Init must run first, because
 * it fetches the Config and Des instances that the other methods use.
 */
using System;
using System.IO;
using UnityEngine;

public class GameRecord
{
	/// <summary>
	/// The property creates the instance on first access and returns the same one afterwards.
	/// </summary>
	static GameRecord m_instance = null;

	public static GameRecord instance { get { return m_instance = (m_instance == null) ? new GameRecord() : m_instance; } }



	// 점수를 계산해서 랭크(별) 를 계산한다.
	private int MAX_BUFFER_SIZE = 1024;
	/// <summary>
	/// The saved file name is prefixed with the song ID, so each song has its own record file in
	/// the local path.
	/// </summary>
	private string RECORD_FILE_NAME = "NEW_GAME_RECORD.TXT";

	private string m_strID;

	private Des m_encrypt;
	private Config m_config;

	public int [,] m_bestScore = new int[3, 3]; // [키][난이도]

	public int m_maxCombo;
	public int m_comboCount;
	public int m_Jam_0Count;
	public int m_Jam_1Count;
	public int m_MissCount;

	public int m_gemMoney;
	public int m_eventGemMoney;

	public int m_score;
	public float m_life;
	public int m_maxNoteCount;
	public int m_newRecord;
	public int m_perfect;
	public int m_maxKey;

	public int m_rank; // 0 ~ 10


	// Function
	public void Init(int musicID) {
		// These shared instances must be set here before SaveRecord, LoadRecord, GetBestScore or
		// CheckScore run.
		m_config = Config.instance;
		m_encrypt = Des.instance;

		m_maxCombo = 0;
		m_Jam_0Count = 0;
		m_Jam_1Count = 0;
		m_MissCount = 0;

		m_gemMoney = 0;
		m_eventGemMoney = 0;

		m_maxNoteCount = 0;
		m_score = 0;
		m_life = 0.0f;
		m_maxKey = 5;
		m_comboCount = 0;
		m_newRecord = 0;
		m_perfect = 0;


		for (int i = 0; i < 3; i++) {
			for (int j = 0; j < 3; j++) {
				m_bestScore[i, j] = 0;
			}
		}

		// The numeric song ID becomes part of the file name used by both SaveRecord and
		// LoadRecord.
		m_strID = Convert.ToString(musicID);
		LoadRecord();
	}

	public void SaveRecord() {
		string recordFile = Tools.GetDefaultLocalPath() + "/" + m_strID + "_" + RECORD_FILE_NAME;

		StreamWriter sw = new StreamWriter(recordFile);
		
		// Writes nine lines, key row first and then difficulty, which is the same order LoadRecord
		// reads them back in.
		for (int j = 0; j < 3; j++) {
			for (int i = 0; i < 3; i++) {
				string strLine = Convert.ToString(m_bestScore[j, i]);
				strLine = m_encrypt.Encrypt(strLine);
				sw.WriteLine(strLine);
			}
		}

		sw.Close();
	}

	/// <summary>
	/// Scores are zeroed first, so a missing or unreadable file leaves every best score at 0.
	/// </summary>
	public void LoadRecord() {
		for (int j = 0; j < 3; j++) {
			for (int i = 0; i < 3; i++) {
				m_bestScore[j, i] = 0;
			}
		}

		string recordFile = Tools.GetDefaultLocalPath() + "/" + m_strID + "_" + RECORD_FILE_NAME;
		if (File.Exists(recordFile) == false) {
			return;
		}
		
		StreamReader sr = new StreamReader(recordFile);

		try {
			for (int j = 0; j < 3; j++) {
				for (int i = 0; i < 3; i++) {
					string strLine = sr.ReadLine();
					// An empty line keeps that score at 0; a file with fewer than nine lines makes
					// ReadLine return null, and reading Length on null throws, which lands in the
					// catch below.
					if (strLine.Length > 0) {
						strLine = m_encrypt.Decrypt(strLine);
						m_bestScore[j, i] = Tools.GetIntVal(strLine);
					}
				}
			}
		}
		catch (Exception) {
			// Any failure while reading or decrypting resets all nine scores, so a partly read
			// file never leaves mixed values.
			for (int j = 0; j < 3; j++) {
				for (int i = 0; i < 3; i++) {
					m_bestScore[j, i] = 0;
				}
			}
		}
		
		sr.Close();
	}

	public void CalcJamMoney() {
	}

	/// <summary>
	/// Judge type 0 is worth 100 points and type 1 is worth 50; anything else counts as a miss, and
	/// the total is averaged over every slot in the list.
	/// </summary>
	public void CalcRank(FastNoteList list) {
		int maxNote = list.GetCount();
		
		int totalRecord = 0;
		
		m_Jam_0Count = 0;
		m_Jam_1Count = 0;
		m_MissCount = 0;
		
		for (int i = 0; i < maxNote; i++) {
			Note pNote = list.GetAt(i);

			// Null entries add no points and no count but still stay in the maxNote divisor.
			if (pNote == null) {
				continue;
			}

			switch (pNote.m_judgeType) {
			case GameDefine.JUDGE_JUDGE_0 : {
				totalRecord += 100;
				m_Jam_0Count++;
				break;
			}
			case GameDefine.JUDGE_JUDGE_1 : {
				totalRecord += 50;
				m_Jam_1Count++;
				break;
			}
			default : {
				m_MissCount++;
				break;
			}
			}
		}
		
		// This guard tests m_maxNoteCount, which Init sets to 0, so a nonzero value must be stored
		// there before this call for the average to be computed.
		if (m_maxNoteCount == 0) {
			m_rank = 11;
			return;
		}
		
		// Integer division: 10 notes with nine type-0 and one type-1 judgement give 950 / 10 = 95,
		// which yields rank 5.
		int avgRecord = totalRecord / maxNote;
		
		// Each point of average below 100 lowers the rank by one step, from 0 at 100 down to 10 at
		// 90; below 90 the rank is 11.
		if (avgRecord >= 100) {
			m_rank = 0;
		}
		else if (avgRecord >= 99) {
			m_rank = 1;
		}
		else if (avgRecord >= 98) {
			m_rank = 2;
		}
		else if (avgRecord >= 97) {
			m_rank = 3;
		}
		else if (avgRecord >= 96) {
			m_rank = 4;
		}
		else if (avgRecord >= 95) {
			m_rank = 5;
		}
		else if (avgRecord >= 94) {
			m_rank = 6;
		}
		else if (avgRecord >= 93) {
			m_rank = 7;
		}
		else if (avgRecord >= 92) {
			m_rank = 8;
		}
		else if (avgRecord >= 91) {
			m_rank = 9;
		}
		else if (avgRecord >= 90) {
			m_rank = 10;
		}
		else {
			m_rank = 11;
		}
		
		// m_perfect is only ever set to 1 here; it returns to 0 only through Init.
		if (m_Jam_0Count == maxNote) {
			m_perfect = 1;
		}
	}

	/// <summary>
	/// Both indices come from Config and must be in the range 0 to 2 for the 3 by 3 array.
	/// </summary>
	public int GetBestScore() {
		int key = m_config.m_gameKey;
		int level = m_config.m_gameDiffidulty;

		return m_bestScore[key, level];
	}

	public int GetBestScore(int key, int level) {
		return m_bestScore[key, level];
	}
	
	/// <summary>
	/// Only a strictly higher score counts; equal scores leave m_newRecord unchanged and do not
	/// write the file.
	/// </summary>
	public void CheckScore() {
		int key = m_config.m_gameKey;
		int level = m_config.m_gameDiffidulty;
		
		if (m_bestScore[key, level] < m_score) {
			m_newRecord = 1;
			m_bestScore[key, level] = m_score;
			
			SaveRecord();
		}
	}
}

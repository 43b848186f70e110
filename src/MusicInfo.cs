/*
 * Loads one song chart into a Unity component. LoadMusicData picks the note file from the song
 * data and the current Config key and difficulty, then the loading coroutine reads it either from
 * Resources or from a decrypted local copy. The text is read in a fixed order: the header fields
 * and effect lines, then the tune list, then the note list. After that every note's screen
 * positions are set from the header's key count and m_isReady is raised.
 */
using UnityEngine;
using System.IO;
using System.Collections;

public class MusicInfo : MonoBehaviour {

	// 상수
	const int MAX_EFFECT_COUNT = 20;

	// 변수
	public int m_index;
	public string m_strID;
	public string m_strTitle;
	public int m_standardBPM;
	public int m_standardDetail;
	public int m_tuneCount;
	public int m_level;
	public int m_maxKey;
	public int m_difficulty;
	public int m_effectCount;
	public int [] m_standardBeat = new int[2];
	/// <summary>
	/// Fixed at 20 slots, so a header declaring more effects than that cannot be stored.
	/// </summary>
	public Effect [] m_effect = new Effect[MAX_EFFECT_COUNT];
	public TuneList m_tuneList = new TuneList();
	public FastNoteList m_noteList = new FastNoteList();
	
	public bool m_isReady;

	string m_strFileName;



	private MusicData m_musicData;
	private Config m_config;

	// Function
	public MusicInfo() {
	}


	/// <summary>
	/// Unity runs a coroutine up to its first yield inside StartCoroutine, so all loading below has
	/// finished, and m_isReady is true, when this call returns.
	/// </summary>
	public void LoadMusicData(MusicData objMusic) {
		m_musicData = objMusic;
		m_config = Config.instance;

		StartCoroutine(ThreadLoading());
	}

	IEnumerator ThreadLoading() {
		string strNoteFile = "NOTE";
		StringReader reader;
		// Local songs come from Resources by a path without extension; others are decrypted from
		// the device's local path into a file that is read whole and then removed.
		if(m_musicData.m_storageType == GameDefine.ST_LOCAL) {
			m_strFileName = "Game/GameData/Note/"+ m_musicData.m_musicID +"/"+ m_musicData.m_noteFile[0, m_config.m_gameKey, m_config.m_gameDiffidulty];
			TextAsset noteAsset = (TextAsset)Resources.Load(m_strFileName, typeof(TextAsset));
			
			reader = new StringReader(noteAsset.text);
		}
		else {
			m_strFileName = Tools.GetDefaultLocalPath() + m_musicData.m_noteFile[0, m_config.m_gameKey, m_config.m_gameDiffidulty];
			strNoteFile = Tools.GetDecryptedNoteFile(m_strFileName);
			StreamReader stReader = new StreamReader(strNoteFile);
			string strBuffer = stReader.ReadToEnd();
			stReader.Close();

			reader = new StringReader(strBuffer);
		}
		// The order matters: header, tunes, and notes share one reader, and each part starts where
		// the previous one stopped.
		Load(ref reader);

		m_tuneList.Load(ref reader);
		m_noteList.Load(ref reader);
		
		// Uses the key count read from the header, not the one in Config.
		m_noteList.SetPosition(m_maxKey);
		m_isReady = true;
		
		// Deletes the path held in strNoteFile, which is the decrypted file in the non-local
		// branch.
		Tools.RemoveFile(strNoteFile);
		
		yield return null;
	}


	/// <summary>
	/// Reads twelve header lines in fixed order, each as one value, followed by one line for each
	/// declared effect.
	/// </summary>
	public void Load(ref StringReader reader) {
		string strLine = reader.ReadLine();
		m_index = Tools.GetIntVal(strLine);

		strLine = reader.ReadLine();
		m_strID = strLine;

		strLine = reader.ReadLine();
		m_strTitle = strLine;

		strLine = reader.ReadLine();
		m_standardBPM = Tools.GetIntVal(strLine);

		strLine = reader.ReadLine();
		m_standardBeat[0] = Tools.GetIntVal(strLine);

		strLine = reader.ReadLine();
		m_standardBeat[1] = Tools.GetIntVal(strLine);

		strLine = reader.ReadLine();
		m_standardDetail = Tools.GetIntVal(strLine);

		strLine = reader.ReadLine();
		m_level = Tools.GetIntVal(strLine);

		strLine = reader.ReadLine();
		m_maxKey = Tools.GetIntVal(strLine);

		strLine = reader.ReadLine();
		m_difficulty = Tools.GetIntVal(strLine);

		strLine = reader.ReadLine();
		m_effectCount = Tools.GetIntVal(strLine);

		strLine = reader.ReadLine();
		m_tuneCount = Tools.GetIntVal(strLine);

		// Each effect becomes a new Effect component on this GameObject and reads its own single
		// line.
		for (int i = 0; i < m_effectCount; i++) {
			m_effect[i] = (Effect)gameObject.AddComponent("Effect");
			m_effect[i].Load(ref reader);
		}

	}

}

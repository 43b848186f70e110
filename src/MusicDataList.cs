/*
 * Ordered list of MusicData records. Adding from a string parses the record and sets m_originSeq
 * to its position in the list, which the update sorters order by. GetAt returns null when the
 * index is out of range, and FindByID returns the first match or null.
 */
using System.Collections;

public class MusicDataList {
	public bool bReady = false;	// 데이터가 준비되었는지 아닌지를 판별한다.
	public int m_maxCount = 0;

	public ArrayList m_list = new ArrayList();
	public void Init()
	{
		for(int i = 0; i < m_list.Count; i++)
		{
			MusicData obj = (MusicData)m_list[i];
			obj.Clear();
			obj = null ;
		}
		m_list.Clear();
		bReady = false;
		m_maxCount = 0;
	}

	public void Add(MusicData objMusic)
	{
		m_list.Add(objMusic);
	}

	public void Add(string strMusic)
	{
		MusicData objMusic = new MusicData();
		objMusic.Set(strMusic);
		objMusic.m_originSeq = m_list.Count;
		m_list.Add(objMusic);
	}

	public MusicData GetAt(int seq)
	{
		if(seq < 0) return null;
		if(seq >= m_list.Count) return null;
		return (MusicData)m_list[seq];
	}

	public MusicData FindByID(int id)
	{
		for(int i = 0; i < m_list.Count; i++)
		{
			MusicData objMusic = (MusicData)m_list[i];
			if(objMusic.m_musicID == id) return objMusic;
		}
		
		return null;
	}

}

using System.Collections;
using UnityEngine;

public class MusicRandomList {
	private int m_curSeq;
	private int m_maxCount;
	private bool m_bInit = false;

	private ArrayList m_list = new ArrayList();

	public MusicRandomList()
	{
		
	}

	/// <summary>
	/// Steps through the shuffled list and wraps to the start after the last entry. The list is
	/// built on the first call; with no playable song the ID is -1, which names no song.
	/// </summary>
	public int GetNewRandomMusicID()
	{
		if(!m_bInit) MakeNewRandomList();
		if(m_maxCount == 0) return -1;

		m_curSeq++;
		m_curSeq = m_curSeq % m_maxCount;

		return (int)m_list[m_curSeq];
	}

	public void MakeNewRandomList()
	{
		m_list.Clear();
		PrepareRandom();

		m_curSeq = -1;
		m_bInit = true;
	}

	/// <summary>
	/// The pool holds every free song plus every paid song found in g_myItemList.
	/// </summary>
	void PrepareRandom()
	{
		int totCnt = GameDefine.g_musicList.m_list.Count;
		for(int i = 0; i < totCnt; i++)
		{
			MusicData obj = GameDefine.g_musicList.GetAt(i);
			if(obj == null) continue;
			if(obj.m_chargeType == GameDefine.CT_CHARGE)
			{
				if(GameDefine.g_myItemList.FindByID(obj.m_musicID) != null)
				{
					m_list.Add(obj.m_musicID);
				}
				continue;
			}
			m_list.Add(obj.m_musicID);
		}

		m_maxCount = m_list.Count;
	
		// Reseeds Unity's global random generator from the running time.
		Random.seed = (int)(Time.time*10000);
		
		// Swaps each position with a random one from it to the last.
		for(int i = 0; i < m_maxCount; i++)
		{
			int rand = Random.Range(i, m_maxCount);
			int tmp = (int)m_list[i];
			m_list[i] = m_list[rand];
			m_list[rand] = tmp;
		}
	}
}

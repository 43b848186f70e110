/*
 * Builds and searches a list of MusicItem parsed from one response string; each load clears the
 * list first.
 */
using UnityEngine;
using System.Collections;

public class MusicItemList
{
	public bool bReady;
	public ArrayList m_list = new ArrayList();
	public MusicItemList()
	{
	}
	
	public void Init()
	{
		m_list.Clear();
	}
	
	public void SetList(string strBuffer) {
		Init();
		string[] arrStr = strBuffer.Split(GameDefine.WEB_SPLITTER_0, System.StringSplitOptions.None);
		// The response is split by GameDefine.WEB_SPLITTER_0; element 2 is the item count and
		// records start at element 3, so a count of 2 reads elements 3 and 4.
		int nSize = Tools.GetIntVal(arrStr[2]);
		
		for(int i=0;i<nSize;i++) {
			MusicItem m = new MusicItem();
			m.Set(arrStr[3+i]);
			m_list.Add(m);
		}
	}
	
	public void SetMyItemList(string strBuffer) {
		Init();
		string[] arrStr = strBuffer.Split(GameDefine.WEB_SPLITTER_0, System.StringSplitOptions.None);
		int nSize = Tools.GetIntVal(arrStr[2]);
		
		for(int i=0;i<nSize;i++) {
			MusicItem m = new MusicItem();
			m.SetMyItem(arrStr[3+i]);
			m_list.Add(m);
		}
	}	
	
	/// <summary>
	/// Out-of-range indexes give null instead of throwing.
	/// </summary>
	public  MusicItem GetAt(int seq) {
		if(seq<0) return null;
		if(seq>=m_list.Count) return null;
		return (MusicItem)m_list[seq];
	}	
	
	/// <summary>
	/// Linear search returning the first item with that music ID, or null.
	/// </summary>
	public MusicItem FindByID(int id) {
		for(int i=0;i<m_list.Count;i++) {
			MusicItem m = (MusicItem)m_list[i];
			if(m.m_musicID==id)
				return m;
		}
		return null;
	}
}

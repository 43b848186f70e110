/*
 * Display list of SimpleMusicData copies that can be sorted by title, level or update order. Add
 * stores a new copy instead of the given object and does not copy m_favorite. When adding from a
 * MusicData, the difficulty is taken for the key layout and level currently set in
 * Config.instance.
 */
using UnityEngine;
using System.Collections;

public class SimpleMusicDataList {
	public ArrayList m_list = new ArrayList();
	public SimpleMusicDataList() {
	}
	public void Clear()
	{
		m_list.Clear();
		Tools.ClearMemory();
	}
	public void Add(SimpleMusicData obj)
	{
		Config cfg = Config.instance;
		
		SimpleMusicData newObj = new SimpleMusicData();
		newObj.m_musicID = obj.m_musicID;
		newObj.m_originSeq = obj.m_originSeq;
		newObj.m_difficulty = obj.m_difficulty;
		newObj.m_musicName = obj.m_musicName;
		m_list.Add(newObj);
	}
	
	public void Add(MusicData obj)
	{
		Config cfg = Config.instance;
		
		SimpleMusicData newObj = new SimpleMusicData();
		newObj.m_musicID = obj.m_musicID;
		newObj.m_originSeq = obj.m_originSeq;
		// For example, key layout 1 at level 2 reads m_difficulty[0, 1, 2].
		newObj.m_difficulty = obj.m_difficulty[0, cfg.m_gameKey, cfg.m_gameDiffidulty];
		newObj.m_musicName = obj.m_musicName;
		m_list.Add(newObj);
	}
	
	public SimpleMusicData GetAt(int seq)
	{
		if(seq < 0) return null;
		if(seq >= m_list.Count) return null;
		return (SimpleMusicData)m_list[seq];
	}
	
	public void SortByTitle(bool bAsc)
	{
		IComparer mySorter;
		if(bAsc) mySorter = new MusicSortByTitleASC();
		else mySorter = new MusicSortByTitleDESC();
		
		// Sorts in place, so later GetAt calls follow the new order.
		m_list.Sort(mySorter);
		Tools.ClearMemory();
	}
	
	public void SortByLevel(bool bAsc)
	{
		IComparer mySorter;
		if(bAsc) mySorter = new MusicSortByLevelASC();
		else mySorter = new MusicSortByLevelDESC();
		
		m_list.Sort(mySorter);
		Tools.ClearMemory();
	}
	
	public void SortByUpdate(bool bAsc)
	{
		IComparer mySorter;
		if(bAsc) mySorter = new MusicSortByUpdateASC();
		else mySorter = new MusicSortByUpdateDESC();
		
		m_list.Sort(mySorter);
		Tools.ClearMemory();
	}
}

/*
 * Ordered list of GameObjects in which GetLast returns the most recently added entry still
 * present, or null when the list is empty. Init must run before Add.
 */
using System.Collections;
using UnityEngine;

public class LayerList
{
	public ArrayList m_list;
	
	public LayerList () {
	
	}
	
	public void Init()
	{
		if(m_list == null)
		{
			m_list = new ArrayList();
		}
		else
		{
			m_list.Clear();
		}
	}
	
	public void Add(GameObject obj)
	{
		m_list.Add(obj);
	}
	
	/// <summary>
	/// Loops so that every copy of the object is removed, since ArrayList.Remove drops only the
	/// first match.
	/// </summary>
	public void Remove(GameObject obj)
	{
		while(m_list.IndexOf(obj) >= 0) m_list.Remove(obj);
	}
	
	public GameObject GetLast()
	{
		int cnt = m_list.Count;
		if(cnt == 0) return null;
		
		return (GameObject)m_list[cnt - 1];
	}
}

/*
 * Parses a member packet into DeviceMember objects kept in an ArrayList; Set replaces the whole
 * list and Add appends one entry.
 */
using UnityEngine;
using System.Collections;

public class DeviceMember
{
	public string m_strID;
	public bool m_bTransfer;
	public DeviceMember(string strID, bool bTransfer)
	{
		m_strID = strID;
		m_bTransfer = bTransfer;
	}
}

public class DeviceMemberList
{
	public string[] SPLITTER_0 = new string[1]{"^"};
	public string[] SPLITTER_1 = new string[1]{":"};
	public ArrayList m_list = new ArrayList();
	
	public DeviceMemberList()
	{
	}
	
	public int GetCount()
	{
		return m_list.Count;	
	}
	
	/// <summary>
	/// The packet holds entries joined by "^", each entry being "id:flag". An empty packet yields
	/// no entry.
	/// </summary>
	public void Set(string strPacket)
	{
		m_list.Clear();
		// Empty pieces are dropped, so "a:7^^b:0" still gives two members.
		string[] e = strPacket.Split(SPLITTER_0,System.StringSplitOptions.RemoveEmptyEntries);
		for(int i = 0; i < e.Length ; i++)
			Add(e[i]);
	}
	
	public void Add(string strSubPacket)
	{
		// Only the first two fields are read, so "a:7:x" gives id "a"; the transfer flag is set
		// only when the second field reads as 7.
		string[] e = strSubPacket.Split(SPLITTER_1,System.StringSplitOptions.None);
		DeviceMember member = new DeviceMember(e[0],Tools.GetIntVal(e[1]) == 7);
		m_list.Add(member);
	}
}

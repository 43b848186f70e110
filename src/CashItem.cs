using UnityEngine;

/// <summary>
/// Cash item record; fields are filled by the caller.
/// </summary>
public class CashItem
{
	public int		m_ID;
	public string	m_strTID;
	public string	m_strPID;
	public string	m_strName;
	public int		m_price;

	// Use this for initialization
	public CashItem () {	}
}

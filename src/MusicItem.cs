/*
 * Fills one music item from a record whose fields are separated by "##".
 */
using UnityEngine;

public class MusicItem
{	
	public string m_strItemID;
	public int m_musicID;
	public string m_strItemName;
	public int m_chargeType;
	public int m_price;
	public int m_itemType;
	public int m_quantity;
	public int m_originPrice;
	public int m_plIndex;

	private string[] MUSIC_SPLITTER = {"##"};
	
	public MusicItem()
	{
	}
	
	/// <summary>
	/// Expects at least nine fields in this order: item ID, music ID, name, item type, quantity,
	/// charge type, price, original price and index, which differs from the field declarations.
	/// </summary>
	public void Set(string strBuffer) {
		string[] fields = strBuffer.Split(MUSIC_SPLITTER, System.StringSplitOptions.None);

		m_strItemID = fields[0];
		m_musicID = Tools.GetIntVal(fields[1]);
		m_strItemName = fields[2];
		m_itemType = Tools.GetIntVal(fields[3]);
		m_quantity = Tools.GetIntVal(fields[4]);
		m_chargeType = Tools.GetIntVal(fields[5]);
		m_price = Tools.GetIntVal(fields[6]);
		m_originPrice = Tools.GetIntVal(fields[7]);
		m_plIndex = Tools.GetIntVal(fields[8]);
	}
	
	/// <summary>
	/// Reads only the item ID and music ID, leaving the other fields unchanged.
	/// </summary>
	public void SetMyItem(string strBuffer) {
		string[] fields = strBuffer.Split(MUSIC_SPLITTER, System.StringSplitOptions.None);
		
		m_strItemID = fields[0];
		m_musicID = Tools.GetIntVal(fields[1]);
	}	
}

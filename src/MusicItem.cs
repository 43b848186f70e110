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

	/// <summary>
	/// Item fields are separated by "##"; empty fields are kept so positions stay fixed.
	/// </summary>
	private string[] MUSIC_SPLITER = {"##"};
	
	public MusicItem()
	{
	}
	
	public void Set(string strBuffer) {
		// At least nine fields are required; fewer throws IndexOutOfRangeException. Note the
		// order: type and quantity come before charge type.
		string[] szTmp = strBuffer.Split(MUSIC_SPLITER, System.StringSplitOptions.None);

		m_strItemID = szTmp[0];
		m_musicID = Tools.GetIntVal(szTmp[1]);
		m_strItemName = szTmp[2];
		m_itemType = Tools.GetIntVal(szTmp[3]);
		m_quantity = Tools.GetIntVal(szTmp[4]);
		m_chargeType = Tools.GetIntVal(szTmp[5]);
		m_price = Tools.GetIntVal(szTmp[6]);
		m_originPrice = Tools.GetIntVal(szTmp[7]);
		m_plIndex = Tools.GetIntVal(szTmp[8]);
	}
	
	public void SetMyItem(string strBuffer) {
		// Owned items carry only an ID and a music ID, so only the first two fields are read.
		string[] szTmp = strBuffer.Split(MUSIC_SPLITER, System.StringSplitOptions.None);
		
		m_strItemID = szTmp[0];
		m_musicID = Tools.GetIntVal(szTmp[1]);
	}	
}

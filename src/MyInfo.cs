/*
 * Keeps the player's account data (join type, cash, gem and a string slot per ARG_VALUE) in one
 * lazily created instance, and stores part of it in a local file. The instance getter runs Init,
 * which puts the encrypted device UDID in slot 0, builds the file paths and clears the other
 * slots. Save writes the join type and then slots 1 to 6, one per line, encrypting each non-empty
 * value with Des. Load reads them back in the same order, and CanAutoLogin depends on Load to
 * decide whether an ID was stored.
 */
using System;
using System.IO;


public class MyInfo 
{
	public const int	JOIN_TYPE_NORMAL 			= 0;
	public const int	JOIN_TYPE_QUICK			= 1;
	
	public int m_joinType;

    public int m_cash;
    public int m_gem;
    public string m_HSPMemberNo = string.Empty;

    public enum ARG_VALUE : int
    {
		AV_UDID				= 0,
        AV_ID				= 1,
        /// <summary>
        /// AV_NICK shares index 1 with AV_ID, so the nickname and the ID read and write the same
        /// slot.
        /// </summary>
        AV_NICK				= AV_ID,
        AV_PW				= 2,
        AV_EMAIL			= 3,
        AV_FACE_BOOK		= 4,
        AV_TWITTER			= 5,
        AV_PW_CONF			= 6,
		AV_PW_OLD			= 7,
		MAX_ARG_VALUE		= 8,
    };

    /// <summary>
    /// Eight slots, one for each enum value below MAX_ARG_VALUE.
    /// </summary>
    public string[]	m_val = new string[(int)ARG_VALUE.MAX_ARG_VALUE];

	private	string				INFO_FILE;
	private	string				INFO_FILE_MOMO;
	private	Des					m_encrypt;
	private	static MyInfo       m_instance = null;

	
	public MyInfo()
	{}
	
	
	public static MyInfo instance
	{
		get 
		{
			// The first access creates the instance and runs Init, and later accesses return that
			// same object.
			if (m_instance == null)
			{
				m_instance = new MyInfo();
				m_instance.Init();
			}
			return m_instance;
		}
	}
		
	public void Init()
	{
		m_val[(int)ARG_VALUE.AV_UDID] =	Des.instance.Encrypt(Tools.GetUDID());

		INFO_FILE = Tools.GetDefaultLocalPath() + "/INFO.INF";				
		INFO_FILE_MOMO = Tools.GetDefaultLocalPath() + "/MOMOINFO.INF";		

		m_encrypt = Des.instance;
        InitData();
	}
	
	public string GetValue(ARG_VALUE seq)
	{
		return m_val[(int)seq];
	}

	public void SetValue(ARG_VALUE seq, string val)
	{
		m_val[(int)seq] = val;
	}

	public void InitData()
	{
		m_joinType = JOIN_TYPE_NORMAL;
		// The loop starts at 1 so that the encrypted UDID in slot 0 survives a reset.
		for (int i=1; i<(int)ARG_VALUE.MAX_ARG_VALUE; i++)
			m_val[i] = String.Empty;
	}
	
	public void InitPwd()
	{
		m_val[(int)ARG_VALUE.AV_PW] = String.Empty;
		m_val[(int)ARG_VALUE.AV_PW_CONF] = String.Empty;
		m_val[(int)ARG_VALUE.AV_PW_OLD] = String.Empty;
	}
	
	public void ClearFile()
	{						
		Tools.RemoveFile( INFO_FILE_MOMO );		
	}
	
	/// <summary>
	/// Returns true only when neither the current info file nor the older CONFIG.CFG exists.
	/// </summary>
	public bool IsNeedTransfer()
	{
		if (File.Exists(INFO_FILE_MOMO))
			return false;
		
		string	oldFile = Tools.GetDefaultLocalPath() + "/CONFIG.CFG";		
		if (File.Exists(oldFile))
			return false;
			
		return true;
	}
	
	public bool CanAutoLogin()
	{
		if (!File.Exists(INFO_FILE_MOMO))
			return false;
		
		// Load overwrites the in-memory fields from disk before the ID length check.
		Load();		
		if (m_val[(int)ARG_VALUE.AV_ID].Length <=0)
			return false;		
		
		return true;		
	}
	
	public void Save()
	{
		string strTemp;
		int	iSeq;

		StreamWriter w = new StreamWriter( INFO_FILE_MOMO );
		
		strTemp = Convert.ToString(m_joinType);
		strTemp = m_encrypt.Encrypt(strTemp);		
		w.WriteLine(strTemp);		
		
		// Covers indexes 1 through 6; UDID (0) and AV_PW_OLD (7) are never written. Empty values
		// are written as empty lines without encryption.
		for (iSeq=1; iSeq<(int)ARG_VALUE.AV_PW_OLD; iSeq++)
		{
			strTemp = m_val[iSeq];
			if (strTemp.Length > 0)
				strTemp = m_encrypt.Encrypt(strTemp);
			w.WriteLine(strTemp);
		}
		
		w.Close();	
	}

	public void Load()
	{
		if (!File.Exists(INFO_FILE_MOMO))
			return;
		
		string strTemp;
		int	iSeq;

		StreamReader r = new StreamReader( INFO_FILE_MOMO );
		
		strTemp = r.ReadLine();
		strTemp = m_encrypt.Decrypt(strTemp);
		try
		{
			m_joinType = Tools.GetIntVal(strTemp);
						
			// A missing line (null) or an empty line leaves that slot unchanged.
			for (iSeq=1; iSeq<(int)ARG_VALUE.AV_PW_OLD; iSeq++)
			{
				strTemp = r.ReadLine();
				if (strTemp == null)
					continue;
				if (strTemp.Length > 0)
					m_val[iSeq] = m_encrypt.Decrypt(strTemp);
			}
		}
		catch(Exception)
		{
			// A parse failure resets every slot except the UDID.
			InitData();
		}
		
		r.Close();	
	}
}

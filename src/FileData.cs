/// <summary>
/// A file to patch or load: its name under the local data path and a value (a version CRC or a
/// music ID).
/// </summary>
public class FileData
{
	public string	m_strFileName = string.Empty;
	public int		m_value;
	public bool		m_bPatched = false;

	public void Set(string strFileName, int value)
	{
		m_strFileName = strFileName;
		m_value = value;
		m_bPatched = false;
	}

	/// <summary>
	/// The server sends "null" for a slot with no file.
	/// </summary>
	public bool IsValid()
	{
		return m_strFileName != null && m_strFileName.Length > 0 && m_strFileName != "null";
	}
}

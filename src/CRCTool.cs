using System.IO;

/// <summary>
/// Checksum of a local file, compared with the version value the server sends for it.
/// </summary>
public class CRCTool
{
	public enum CRCCode
	{
		CRC_CCITT = 0,
	}

	int m_poly;
	int m_initValue;

	/// <summary>
	/// CRC-CCITT: polynomial 0x1021, start value 0xFFFF, no reflection.
	/// </summary>
	public void Init(CRCCode code)
	{
		m_poly = 0x1021;
		m_initValue = 0xFFFF;
	}

	/// <summary>
	/// A missing file gives -1, which no 16-bit CRC matches, so it always counts as out of date.
	/// </summary>
	public int GetCrcValue(string strPath)
	{
		if (!File.Exists(strPath))
			return -1;

		byte[] data = File.ReadAllBytes(strPath);
		int crc = m_initValue;

		for (int i = 0; i < data.Length; i++)
		{
			crc ^= data[i] << 8;

			for (int bit = 0; bit < 8; bit++)
			{
				crc = ((crc & 0x8000) != 0) ? ((crc << 1) ^ m_poly) : (crc << 1);
			}

			crc &= 0xFFFF;
		}

		return crc;
	}
}

using UnityEngine;

/// <summary>
/// Holds the web requests of its owner: m_www for a single request (index -1) and m_wwwPatch for a
/// numbered series of downloads. The owner polls them.
/// </summary>
public class DownLoader : MonoBehaviour
{
	public delegate void delResult(bool bSuccess, string strPacket);

	public WWW		m_www;
	public WWW[]	m_wwwPatch = new WWW[0];
	public int		m_curPatchSeq = -1;

	/// <summary>
	/// Sizes the series; m_curPatchSeq starts at -1 because callers increment it before each
	/// download.
	/// </summary>
	public void ReadyForPatch(int count)
	{
		m_wwwPatch = new WWW[count];
		m_curPatchSeq = -1;
	}

	/// <summary>
	/// A null form makes a GET. The request is stored at once, so the caller can poll it next frame.
	/// </summary>
	public void Download(string strURL, WWWForm form, int index)
	{
		WWW www = (form == null) ? new WWW(strURL) : new WWW(strURL, form);

		if (index < 0)
		{
			m_www = www;
		}
		else
		{
			m_wwwPatch[index] = www;
		}
	}
}

using System.Collections;

/// <summary>
/// Entries keep insertion order, and InitList empties the list before a new series.
/// </summary>
public class FileDataList
{
	ArrayList m_list = new ArrayList();

	public void InitList()
	{
		m_list.Clear();
	}

	public void Add(string strFileName, int value)
	{
		FileData data = new FileData();
		data.Set(strFileName, value);
		m_list.Add(data);
	}

	public int GetCount()
	{
		return m_list.Count;
	}

	/// <summary>
	/// Out-of-range positions return null instead of throwing.
	/// </summary>
	public FileData GetAt(int seq)
	{
		if (seq < 0 || seq >= m_list.Count)
			return null;

		return (FileData)m_list[seq];
	}
}

/*
 * Small copy of one song's ID, name, list position and one chart's difficulty, used for sorting.
 */
using UnityEngine;

public class SimpleMusicData {
	public int m_musicID;
	public int m_difficulty;
	public string m_musicName;
	public int m_originSeq;
	public int m_favorite;
}

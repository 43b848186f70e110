/*
 * Passes a music's data to the UIMusicList component that draws the cell.
 */
using UnityEngine;

public class MyMusicListCell : MonoBehaviour {
	public UIMusicList m_goBG;
	
	public void Set(MusicData obj) {
		m_goBG.Set(obj);
	}
}

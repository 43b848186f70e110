/*
 * One row of the genre picker, which shows the genre's name and reports clicks to its parent.
 */
using UnityEngine;

public class PopupSelectGenreCell : MonoBehaviour {
	public SimpleSprite		m_spriteSelected;
	public SpriteText		m_txtGenre;
	public PopupSelectGenre m_parent;
	public int				m_genre;

	void Awake () {
	}
	
	void Start () {
	}

	public void Set(PopupSelectGenre objParent,int genre) {
		m_parent		= objParent;
		m_genre			= genre;
		// genre indexes GameDefine.GENRE_TEXT, so it must be within that array.
		m_txtGenre.Text	= GameDefine.GENRE_TEXT[m_genre];
	}

	public void SetSelected(bool bSelected) {
		m_spriteSelected.Hide(!bSelected);
	}

	public void OnClick() {
		m_parent.OnSelectCell(m_genre);
	}
}

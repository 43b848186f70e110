/*
 * Drives a two-tab Hot/Genre selector that writes the chosen category and genre into Config and
 * asks MusicListMgr to refresh. The Genre tab only opens the popup. The list refreshes once the
 * popup calls back OnSelectGenre, which Awake registers.
 */
using UnityEngine;

public class GenreSelector : MonoBehaviour {
	
	public UIStateToggleBtn[]	m_btnTab = new UIStateToggleBtn[2];
	public SpriteText			m_txtGenre;
	public PopupSelectGenre		m_popup;
	
	public MusicListMgr			m_listMgr;
	
	Config						m_config;
	// Use this for initialization
	void Awake () {
		// The buttons call these methods by name, so renaming OnClickHot or OnClickGenre silently
		// breaks the tabs.
		m_btnTab[0].scriptWithMethodToInvoke = this;
		m_btnTab[1].scriptWithMethodToInvoke = this;
		m_btnTab[0].methodToInvoke = "OnClickHot";
		m_btnTab[1].methodToInvoke = "OnClickGenre";
		m_popup.ClosePopup();
		m_popup.pOnSelect = OnSelectGenre;
		m_config = Config.instance;
	}
	
	
	public void OnClickHot() {
		OnSelectTab(GameDefine.MUSIC_LIST_CAT_HOT);
	}
	public void OnClickGenre() {
		OnSelectTab(GameDefine.MUSIC_LIST_CAT_GENRE);
		m_popup.ShowPopup();
	}
	
	public void OnSelectTab( int tab ) {
		m_config.m_curMusicListCategory = tab;
		// The button index is compared with the category value, so the category constants must be
		// 0 and 1 for the right tab to light.
		for (int i=0; i<2; i++) {
			if ( i == tab )
				m_btnTab[i].SetToggleState(1);
			else
				m_btnTab[i].SetToggleState(0);
		}
		if ( tab == GameDefine.MUSIC_LIST_CAT_HOT ) {
			SetGenreText ( -1 );
			m_config.m_curMusicListCategory = GameDefine.MUSIC_LIST_CAT_HOT;
			m_config.m_curMusicListGenre = -1;
			m_listMgr.UpdateList();
		}
	}
	
	public void OnSelectGenre( int genre ) {
		SetGenreText ( genre );
		m_config.m_curMusicListGenre = genre;
		m_listMgr.UpdateList();
	}
	
	public void SetGenreText( int genre ) {
		// A genre of -1 means no genre chosen and shows a white placeholder. Any other value
		// indexes GENRE_TEXT.
		if ( genre == -1 ) {
			m_txtGenre.SetColor(new Color(1,1,1));
			m_txtGenre.Text = "Genre";
		} else {
			m_txtGenre.SetColor(new Color(215.0f/255.0f,162.0f/255.0f,0));
			m_txtGenre.Text = GameDefine.GENRE_TEXT[genre];
		}
	}
}

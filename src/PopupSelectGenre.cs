/*
 * Genre picker whose cells are built once in Awake, one per genre index from 0 to
 * GameDefine.MAX_GENRE_COUNT - 1. A cell's click calls OnSelectCell, which highlights only the
 * matching cell. OnSelect passes the chosen genre to pOnSelect and closes. The popup is hidden by
 * scaling it to zero as well as by deactivating it.
 */
using UnityEngine;

public class PopupSelectGenre : MonoBehaviour {
	public delegate void delOnSelect(int genre);
	public UIScrollList			m_genreList;
	public int					m_selectedGenre	= -1;
	PopupSelectGenreCell[]		m_objCell;
	const float					ANI_TIME		= 0.15f;
	public delOnSelect			pOnSelect;
	Vector3 MOVE_POS_SHOW = new Vector3(0.1f,0.54f,-0.2f);
	Vector3 MOVE_POS_HIDE = new Vector3(0.1f,2,-0.2f);

	// Use this for initialization
	public void Awake () {
 		m_objCell = new PopupSelectGenreCell[GameDefine.MAX_GENRE_COUNT];

 		GameObject PrefGenreCell = (GameObject)Resources.Load("SceneLobby/Prefabs/PopupSelectGenre/PrefGenreListCell");

		for(int i=0; i<GameDefine.MAX_GENRE_COUNT; i++) {
			UIListItem uiItem	= m_genreList.CreateItem(PrefGenreCell);
			m_objCell[i]		= uiItem.gameObject.GetComponent<PopupSelectGenreCell>();
			m_objCell[i].Set(this,i);
 			uiItem.scriptWithMethodToInvoke	= m_objCell[i];
 			uiItem.methodToInvoke			= "OnClick";
		}

		// -1 matches no cell, so all cells start unhighlighted.
		OnSelectCell(-1);
		transform.localScale = new Vector3(0,0,0);
	}

	void Start()	{
		m_genreList.ScrollListTo(1);
	}

	public void OnSelectCell(int genre) {
		m_selectedGenre	= genre;
		for(int i=0; i<GameDefine.MAX_GENRE_COUNT; ++i) {
			m_objCell[i].SetSelected(m_selectedGenre == m_objCell[i].m_genre);
		}
	}

	public void ClosePopup() {
		transform.localScale = new Vector3(0,0,0);
		Tools.Activate(transform,false);
	}

	public void ShowPopup() {
		transform.localScale = new Vector3(1,1,1);
		Tools.Activate(transform,true);
	}

	public void OnSelect() {
		if(pOnSelect != null)
			pOnSelect(m_selectedGenre);

		ClosePopup();
	}

}

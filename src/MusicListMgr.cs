/*
 * Manages the lobby's scrolling song list. It builds the list of songs to show through Config,
 * fills the scroll list with pre-made cells over several frames, and handles the three sort tabs,
 * the detail popup and random play. Awake registers the manager in GameDefine, links the tab
 * toggles, and builds and sorts the show list once. Start hides the list and passes the saved
 * category and genre to the genre selector. UpdateList is the refill path: it locks sorting, shows
 * the wait indicator, clears old items, rebuilds and sorts the show list, and then starts
 * UpdateListControl, which releases the lock and the wait indicator at its end.
 */
using UnityEngine;
using System.Collections;

public class MusicListMgr : MonoBehaviour
{
	public GameObject m_goList;
	
	private UIScrollList m_list;
	
	/// <summary>
	/// UpdateListControl checks this before each item and stops filling once it reads false.
	/// </summary>
	private bool m_bWorking;
	
	private Config m_config;
	
	public GenreSelector m_genreSelector;
	
	public GameObject m_unusingListGourp;

	public GameObject[] m_goTabTitle = new GameObject[3];

	private UIStateToggleBtn[] m_tabTitle = new UIStateToggleBtn[3];

	private int		m_tabMode;
	
	public bool		m_bCanSort = true;
	
	private LobbyMgr	m_lobbyMgr;
	
	public GameObject	m_goMusicDetail;
	
	private PopupMusicDetail m_popupMusicDetail;
	
	void Awake()
	{
		GameDefine.g_musicListMgr = this;
		
		m_config = Config.instance;
		
		m_lobbyMgr = (LobbyMgr)GameObject.Find("Main Camera").GetComponent("LobbyMgr");
		
		for(int i = 0 ; i < 3 ; i++)
		{
			m_tabTitle[i] = (UIStateToggleBtn)m_goTabTitle[i].GetComponent("UIStateToggleBtn");
		}
		
		// m_tabMode still holds its default of 0 here, so the first tab starts out shown as
		// selected.
		m_tabTitle[m_tabMode].SetToggleState(1);
		
		m_popupMusicDetail = (PopupMusicDetail)m_goMusicDetail.GetComponent("PopupMusicDetail");
		
		m_config.MakeShowMusicListCategory();
		
		m_config.SortShowMusicListCategory();
	}
	
	// Use this for initialization
	void Start ()
	{
		m_goList = gameObject;
		
		m_list = m_goList.GetComponent<UIScrollList>();
		
		Tools.Activate(m_list.transform, false);
		
		m_genreSelector.OnSelectTab(m_config.m_curMusicListCategory);
		
		m_genreSelector.OnSelectGenre(m_config.m_curMusicListGenre);
	}
	
	public void	MakeShowListData()
	{
		m_config.MakeShowMusicListCategory();
	}
	
	public void	SortShowListData()
	{
		m_config.SortShowMusicListCategory();
	}
	
	public void UpdateList()
	{
		// Unity cannot start a coroutine on an inactive object, so an inactive manager returns
		// before it changes the list or the sort lock.
		if(!gameObject.active)
		{
			return;
		}
		
		Tools.Activate(m_list.transform, true);
		
		m_lobbyMgr.PlaySound(LobbySoundManager.LobbySound.LS_SUB);
		
		m_bCanSort = false;
		m_lobbyMgr.ShowWait();
		
		Clear();
		m_bWorking = true;
		
		MakeShowListData();
		SortShowListData();
		
		StartCoroutine(UpdateListControl());
	}
	
	public void Clear()
	{
		// Items are removed from the last index down, so each removal leaves the lower indices
		// still to be visited unchanged.
		for(int i = m_list.Count - 1 ; i >= 0 ; i--)
		{
			Tools.Activate(m_list.GetItem(i).gameObject.transform, false);
			m_list.RemoveItem(i, false);
		}
		
		m_list.ClearList(false);
		
		ImageLoaderMgr.SetParent();
		
		Tools.ClearMemory();
	}
	
	IEnumerator UpdateListControl()
	{
		int	lastSelectedMusicID = -1;
		
		if(m_config.g_curMusicData != null)
		{
			lastSelectedMusicID = m_config.g_curMusicData.m_musicID;
		}
		
		SimpleMusicDataList musicList = GameDefine.g_showMusicList;
		
		int musicCount = musicList.m_list.Count;
		int lastSelectedSeq = 0;
		
		for(int seq = 0; seq < musicCount; seq++)
		{
			if(!m_bWorking)
			{
				break;
			}
			
			SimpleMusicData sObj = musicList.GetAt(seq);
			MusicData objData = GameDefine.g_musicList.FindByID(sObj.m_musicID);
			
			// Cell seq of the shared GameDefine.g_musicListCell pool is used for song seq. The
			// pool must hold at least as many cells as the show list has songs.
			m_list.AddItem(GameDefine.g_musicListCell[seq]);
			
			UIListItem listItem = GameDefine.g_musicListCell[seq].GetComponent<UIListItem>();
			
			MusicListCell objCell = GameDefine.g_musicListCell[seq].GetComponent<MusicListCell>();
			
			objCell.Set(objData, this);
			
			if(lastSelectedMusicID == objData.m_musicID)
			{
				lastSelectedSeq = seq;
			}
			
			listItem.scriptWithMethodToInvoke = objCell;
			// A click on the row calls OnClick on that row's MusicListCell.
			listItem.methodToInvoke = "OnClick";

			// Yields after items 0, 5, 10 and so on, so filling 12 songs pauses three times and
			// spreads across frames.
			if(seq % 5 == 0)
			{
				yield return new WaitForSeconds(0.0f);
			}
		}
		
		// Restores the position saved by RememberScollPosition, or 0 after a sort button reset it.
		m_list.ScrollListTo(m_config.m_lastListLocation);
		
		m_bWorking = false;
		m_lobbyMgr.CloseWait();
		// Sorting is locked from UpdateList until here, so a tab press during the fill is ignored.
		m_bCanSort = true;
		yield return null;
	}
	
	public void	RememberScollPosition()
	{
		m_config.m_lastListLocation = m_list.ScrollPosition;
	}
	
	public void ShowDetail(MusicData obj)
	{
		// The scroll position is saved before the popup opens, so the next fill can return to the
		// same place.
		RememberScollPosition();

		// The favorite value is read from the song's table indexed by game type, key and
		// difficulty, in that order.
		m_popupMusicDetail.ShowDetail(obj.m_musicID, m_config.m_gameDiffidulty, m_config.m_gameKey, m_config.m_gameType, obj.m_favorite[m_config.m_gameType, m_config.m_gameKey, m_config.m_gameDiffidulty]);
	}

	public void	SortByUpdate()
	{
		// The saved position is reset even when SetMode then returns early because sorting is
		// locked.
		m_config.m_lastListLocation = 0.0f;	
		
		SetMode(0);
	}

	public void	SortByLevel()
	{
		m_config.m_lastListLocation = 0.0f;	
		
		SetMode(1);
	}
	
	public void	SortByTitle()
	{
		m_config.m_lastListLocation = 0.0f;	
		
		SetMode(2);
	}
	
	private void SetMode(int mode)
	{
		if(!m_bCanSort)
		{
			return;
		}
		
		m_tabMode = mode;
		
		// Pressing the active tab again flips the direction between 0 and 1, while a different tab
		// starts at direction 0. For example, three presses on tab 1 give directions 0, 1, 0.
		if(m_config.m_curMusicSortTab == mode)
		{
			m_config.m_curMusicSortDir = 1 - m_config.m_curMusicSortDir;
		}
		else
		{
			m_config.m_curMusicSortDir = 0;
			
			m_config.m_curMusicSortTab = mode;
		}
		
		for(int i = 0 ; i < 3 ; i++)
		{
			if(i == m_tabMode)
			{
				m_tabTitle[i].SetToggleState(1);
			}
			else
			{
				m_tabTitle[i].SetToggleState(0);
			}
		}
		
		UpdateList();
	}
	
	/// <summary>
	/// Picks a random song and starts it. It returns quietly if the ID has no music data or the
	/// lobby refuses the click. Otherwise it stores the song as the current music before starting
	/// the game.
	/// </summary>
	public void	OnRandomPlay()
	{
		int musicID = GameDefine.g_randomPlayList.GetNewRandomMusicID();
		
		MusicData data = GameDefine.g_musicList.FindByID(musicID);
		
		if(data == null)
		{
			return;
		}

		GameObject go = GameObject.Find("BtnRandom");
	
		LobbyMgr lobby = (LobbyMgr)(GameObject.Find("Main Camera").GetComponent("LobbyMgr"));
	
		if(!lobby.canClick(lobby.gameObject))
		{
			return;
		}

		lobby.PlaySound(LobbySoundManager.LobbySound.LS_MAIN);

		lobby.ShowButtonEffect(go, 1.7f, 1.0f);

		m_config.g_curMusicData = data;

		Tools.StartGame(musicID);
	}
}

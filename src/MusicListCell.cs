using UnityEngine;

/// <summary>
/// One song in the Lobby's song list: its title, composer, genre, level and thumbnail. A tap opens
/// the song's detail.
/// </summary>
public class MusicListCell : MonoBehaviour
{
	public SpriteText	m_txtTitle;
	public SpriteText	m_txtComposer;
	public SpriteText	m_txtGenre;
	public SpriteText	m_txtLevel;
	public SimpleSprite	m_spriteThumbnail;

	MusicData		m_data;
	MusicListMgr	m_listMgr;

	/// <summary>
	/// The level is the song's difficulty for the key layout and level chosen in Config.
	/// </summary>
	public void Set(MusicData data, MusicListMgr listMgr)
	{
		Config config = Config.instance;

		m_data = data;
		m_listMgr = listMgr;

		m_txtTitle.Text = data.m_musicName;
		m_txtComposer.Text = data.m_musicComposer;
		m_txtGenre.Text = data.m_musicGenre;
		m_txtLevel.Text = "Lv." + data.m_difficulty[0, config.m_gameKey, config.m_gameDiffidulty];

		// The thumbnails were loaded by the patcher at the intro; a song without one shows none.
		Tools.LoadListImage(m_spriteThumbnail.gameObject, data.m_musicID);
	}

	public void OnClick()
	{
		LobbyMgr lobby = (LobbyMgr)GameObject.Find("Main Camera").GetComponent("LobbyMgr");

		if (!lobby.canClick(lobby.gameObject))
			return;

		lobby.PlaySound(LobbySoundManager.LobbySound.LS_SUB);

		m_listMgr.ShowDetail(m_data);
	}
}

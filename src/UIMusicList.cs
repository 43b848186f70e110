/*
 * Fills one music list row with a song's title, composer and thumbnail; Set and SetRealTime differ
 * only in how the thumbnail is loaded.
 */
using UnityEngine;

public class UIMusicList : MonoBehaviour {

    private MusicData m_objMusic;
	
	public SpriteText m_txtTitle;
    public SpriteText m_txtComposer;

    public SimpleSprite m_spriteThumbnail;

    public void Set(MusicData objMusic)
    {
        m_objMusic = objMusic;
        m_txtTitle.Text = m_objMusic.m_musicName;
        m_txtComposer.Text = m_objMusic.m_musicComposer;

        // The entry in the global music list decides the thumbnail source: without a cached list
        // texture the real-time loader is used, otherwise the regular list loader.
        MusicData listedMusic = GameDefine.g_musicList.FindByID(m_objMusic.m_musicID);

        // realtime list 로드한다.
        if (listedMusic.m_listTexture == null)
        {
            Tools.LoadRealTimeListImage(m_spriteThumbnail.gameObject, m_objMusic.m_musicID);
        }
        else
        {
            Tools.LoadListImage(m_spriteThumbnail.gameObject, m_objMusic.m_musicID);
            
        }
    }

    public void SetRealTime(MusicData objMusic)
    {
        m_objMusic = objMusic;
        m_txtTitle.Text = m_objMusic.m_musicName;
        m_txtComposer.Text = m_objMusic.m_musicComposer;

        // SetRealTime skips that lookup and always uses the real-time loader.
        Tools.LoadRealTimeListImage(m_spriteThumbnail.gameObject, m_objMusic.m_musicID);
    }
}

/*
 * Manager that survives scene loads and preloads the list texture of every song in
 * GameDefine.g_musicList, one at a time, with each coroutine starting the next. When the last one
 * finishes, it notifies the ImageLoaderMgr on the camera. Release and ReleaseAsync destroy those
 * textures and the list cell objects and mark the set for reloading; m_bNeedToLoad stops Load from
 * repeating a finished load.
 */
using UnityEngine;
using System.Collections;

public class ListImageMgr : MonoBehaviour {

	private const float WAIT_TIME = 0.01f;
	private int m_curSeq;
	private int m_totCount;
	private bool m_bLoadImage;
	private bool m_bNeedToLoad = true;
	public bool NeedToLoad()
	{
		return m_bNeedToLoad;
	}

	void Awake()
	{
		GameDefine.g_listImageMgr = this;
		DontDestroyOnLoad(gameObject);
	}
	
	void Update()
	{

	}

	public void Load()
	{
		// After a full load, further calls do nothing until a release sets the flag again.
		if(!m_bNeedToLoad) return;

		// Textures from the previous pass are destroyed before the new ones are created.
		Release();
		m_totCount = GameDefine.g_musicList.m_list.Count;
		// Starts at -1 so the first LoadNextListImage call increments it to 0.
		m_curSeq = -1;
		m_bLoadImage = true;
		LoadNextListImage();
	}

	public IEnumerator ReleaseAsync()
	{
		int totCount = GameDefine.g_musicList.m_list.Count;
		for(int seq = 0; seq < totCount; seq++)
		{
			MusicData obj = GameDefine.g_musicList.GetAt(seq);
			if(obj.m_listTexture == null) continue;

			DestroyImmediate(obj.m_listTexture, false);
			obj.m_listTexture = null;
			// The wait after each destroy spreads the work across frames; Release does the same
			// work in a single call.
			yield return new WaitForSeconds(WAIT_TIME);
		}

		totCount = GameDefine.g_musicListCell == null ? 0 : GameDefine.g_musicListCell.Length;
		for(int seq = 0; seq < totCount; seq++)
		{
			GameObject obj = GameDefine.g_musicListCell[seq];
			if(obj == null) continue;

			DestroyImmediate(obj, false);
			obj = null;
			yield return new WaitForSeconds(WAIT_TIME);
		}
		GameDefine.g_musicListCell = null;
		
		m_bNeedToLoad = true;
		Tools.ClearMemory();
	}

	public void Release()
	{

		int totCount = GameDefine.g_musicList.m_list.Count;
		for(int seq = 0; seq < totCount; seq++)
		{
			MusicData obj = GameDefine.g_musicList.GetAt(seq);
			if(obj.m_listTexture == null) continue;
			DestroyImmediate(obj.m_listTexture, false);
			obj.m_listTexture = null;
		}
		
		totCount = GameDefine.g_musicListCell == null ? 0 : GameDefine.g_musicListCell.Length;
		for(int seq = 0; seq < totCount; seq++)
		{
			GameObject obj = GameDefine.g_musicListCell[seq];
			if(obj == null) continue;
			DestroyImmediate(obj, false);
			obj = null;
		}
		GameDefine.g_musicListCell = null;

		m_bNeedToLoad = true;
		Tools.ClearMemory();
	}
	
	/// <summary>
	/// Returns false once the index passes m_totCount, which was captured in Load, so songs added
	/// to the list during loading are not picked up.
	/// </summary>
	bool LoadNextListImage()
	{
		m_curSeq++;
		if(m_curSeq >= m_totCount) return false;
		
		StartCoroutine(threadLoadList(m_curSeq));
		return true;
	}

	IEnumerator threadLoadList(int musicSeq)
	{
		MusicData obj = GameDefine.g_musicList.GetAt(musicSeq);
		if(obj == null) yield return null;
		else if(obj.m_storageType == GameDefine.ST_LOCAL)
		{
			obj.m_listTexture = (Texture2D)Resources.Load("SceneLobby/Textures/SelectMusic/List/" + obj.m_listFile, typeof(Texture2D));
			// The texture is marked so that it survives scene changes along with this manager.
			DontDestroyOnLoad(obj.m_listTexture);
			yield return null;
		}
		else
		{
			string strFile = Tools.GetLocalPath(obj.m_listFile);
			strFile = strFile.Replace("\\", "/");
			WWW www = new WWW(strFile);
			
			while(!www.isDone)
			{
				yield return new WaitForSeconds(WAIT_TIME);
			}
			
			obj.m_listTexture = Tools.GetTextureFromEncodedByte(www.bytes);
			www.Dispose();

			DontDestroyOnLoad(obj.m_listTexture);
		}
		
		yield return null;
		
		// The next song starts loading only after this one has finished; after the last song, the
		// flag is cleared and completion is reported.
		if(!LoadNextListImage())
		{
			m_bNeedToLoad = false;
			ImageLoaderMgr objImageLoaderMgr = (ImageLoaderMgr)GameObject.Find("Main Camera").GetComponent("ImageLoaderMgr");
			if(objImageLoaderMgr != null)
			{
				objImageLoaderMgr.OnImageLoadFinished();
			}
		}
	}
}

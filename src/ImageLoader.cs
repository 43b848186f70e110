/*
 * Puts a song's list or background texture on a GameObject's material, finding the song by ID in
 * GameDefine.g_musicList. LoadListImage reuses a texture already cached on the MusicData. The
 * coroutine loaders load local songs from Resources, or otherwise read and decode a downloaded
 * file, checking every WAIT_TIME seconds until the read is done.
 */
using UnityEngine;
using System.Collections;

public class ImageLoader : MonoBehaviour {

	private const float WAIT_TIME = 0.01f;
	public static float m_fWaitTime = 0.25f;

	public void Awake()
	{
		gameObject.name = "ImageLoader";
	}
	
	public void LoadListImage(GameObject go, int musicID)
	{
		MusicData musicData = GameDefine.g_musicList.FindByID(musicID);
		go.renderer.material.mainTexture = null;

		go.renderer.material.mainTexture = musicData.m_listTexture;
		go.transform.localScale = new Vector3(1f, 1f, 1f);
	}
	
	public void LoadRealTimeListImage(GameObject go, int musicID)
	{
		StartCoroutine(threadLoadList(go, musicID));
	}

	IEnumerator threadLoadList(GameObject go, int musicID)
	{
		MusicData musicData = GameDefine.g_musicList.FindByID(musicID);
		// When the ID is not in the list, the coroutine yields once and ends, leaving the material
		// as it was.
		if(musicData == null) yield return null;
		else if(musicData.m_storageType == GameDefine.ST_LOCAL)
		{
			Texture2D tex = (Texture2D)Resources.Load("SceneLobby/Textures/SelectMusic/List/" + musicData.m_listFile, typeof(Texture2D));
			go.renderer.material.mainTexture = tex;

			go.transform.localScale = new Vector3(1f, 1f, 1f);	// 크기가 틀어질 수 있으니 무조건 리셋 한다.
			yield return null;
		}
		else
		{
			string strFile = Tools.GetLocalPath(musicData.m_listFile);
			strFile = strFile.Replace("\\", "/");
			WWW www = new WWW(strFile);
			
			while(!www.isDone)
			{
				yield return new WaitForSeconds(WAIT_TIME);
			}
			
			Texture2D tex = Tools.GetTextureFromEncodedByte(www.bytes);
			// The decoded texture is cached on the MusicData so that a later LoadListImage can
			// reuse it without reading the file again.
			musicData.m_listTexture = tex;
			
			go.renderer.material.mainTexture = musicData.m_listTexture;
			go.transform.localScale = new Vector3(1f, 1f, 1f);	// 크기가 틀어질 수 있으니 무조건 리셋 한다.

			yield return null;
		}
	}
	
	public void LoadBGImage(GameObject go, int musicID)
	{
		StartCoroutine(threadLoadBG(go, musicID));
	}
	
	IEnumerator threadLoadBG(GameObject go, int musicID)
	{
		MusicData musicData = GameDefine.g_musicList.FindByID(musicID);
		if(musicData == null) yield return null;
		else if(musicData.m_storageType == GameDefine.ST_LOCAL)
		{
			// Local backgrounds use m_bgFile directly as the Resources path, while list images get
			// a folder prefix added.
			Texture2D tex = (Texture2D)Resources.Load(musicData.m_bgFile, typeof(Texture2D));
			go.renderer.material.mainTexture = tex;
			yield return null;
		}
		else
		{

			string strFile = Tools.GetLocalPath(musicData.m_bgFile);
			strFile = strFile.Replace("\\", "/");
			WWW www = new WWW(strFile);
			
			while(!www.isDone)
			{
				yield return new WaitForSeconds(WAIT_TIME);
			}
			
			Texture2D tex = Tools.GetTextureFromEncodedByte(www.bytes);
			// Unlike list images, the decoded background texture is not cached on the MusicData.
			go.renderer.material.mainTexture = tex;
		}
		yield return null;
	}
}

/*
 * Builds one hidden, scene-persistent music list cell per music entry under a "CellContainer"
 * object while a gauge fills, then loads the Lobby scene; the cells live in
 * GameDefine.g_musicListCell. SetParent reattaches them to that container and ReleaseListCell
 * destroys them, both finding the container by name.
 */
using UnityEngine;
using System.Collections;

public class ImageLoaderMgr : MonoBehaviour
{
	public SimpleSprite m_spriteLoadingGauge;
	/// <summary>
	/// Static, so ReleaseListCell can tell from any scene whether Start has run since the last
	/// release.
	/// </summary>
	static bool m_bSetted = false;
	
	void Start()
	{
		if (GameDefine.g_textureGameBG != null)
		{
			DestroyImmediate(GameDefine.g_textureGameBG, true);
			GameDefine.g_textureGameBG = null;
		}	
		
		m_spriteLoadingGauge.TruncateRight(0);
		Tools.ClearMemory();
			
		m_bSetted = true;
		
		StartCoroutine(CreateListCell());
	}

	public static void SetParent()
	{
		// Assumes the container still exists and the music list count still equals the cell array
		// length.
		Transform parent = GameObject.Find("CellContainer").transform;
		int count = GameDefine.g_musicList.m_list.Count;
		for (int i = 0; i < count ; ++i)
		{
			GameDefine.g_musicListCell[i].transform.parent = parent;
		}
	}
	
    IEnumerator CreateListCell()
	{
		GameObject goParent = new GameObject();
		goParent.name = "CellContainer";
		DontDestroyOnLoad(goParent);
		Transform transParent = goParent.transform;
		GameObject prefCell = (GameObject)Resources.Load("SceneLobby/Prefabs/SelectMusic/MusicList/PrefMusicListCell");
		
		int musicCount = GameDefine.g_musicList.m_list.Count;
		GameDefine.g_musicListCell = new GameObject[musicCount];

		float fRate = 0;
		for (int i = 0; i < musicCount; ++i)
		{
			GameDefine.g_musicListCell[i] = (GameObject)Instantiate(prefCell);
			GameDefine.g_musicListCell[i].transform.parent = transParent;
			Tools.Activate(GameDefine.g_musicListCell[i].transform, false);
			DontDestroyOnLoad(GameDefine.g_musicListCell[i]);
			// Yields on every even index, so a frame passes about every second cell.
			if ((i % 2) == 0)
			{
				yield return new WaitForSeconds(0.001f);	
			}
			// With 4 entries the gauge reads 0, 0.25, 0.5 and 0.75, then 1 after the loop; with no
			// entries it jumps straight to 1.
			fRate = (float)i / (float)( musicCount);
			SetGauge(fRate);
		}
		SetGauge(1);
		OnImageLoadFinished();
		yield return null;
	}
	
    public static void ReleaseListCell()
	{
		if (!m_bSetted)
		{
			return;
		}
		int count = GameDefine.g_musicList.m_list.Count;
		for (int i = 0; i < count ; ++i)
		{
			if(GameDefine.g_musicListCell[i])
			{
				GameDefine.g_musicListCell[i].transform.parent = null;
				DestroyImmediate (GameDefine.g_musicListCell[i]);
				GameDefine.g_musicListCell[i] = null;
			}
		}
		GameObject goParent =  GameObject.Find("CellContainer");
		DestroyImmediate(goParent);
		Tools.ClearMemory();
		m_bSetted = false;
	}
	
	public void OnImageLoadFinished()
	{
		Application.LoadLevel("Lobby");
	}
	
	void SetGauge(float rate)
	{
		m_spriteLoadingGauge.TruncateRight(rate);
	}
}

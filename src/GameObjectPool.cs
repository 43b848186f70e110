/*
 * A fixed-capacity pool of GameObjects: Init sizes the slot arrays, Add fills slots in order and
 * deactivates each object, Pop hands out the first free object and activates it, and Release puts
 * an object back into the first slot not marked free and deactivates it.
 */
using UnityEngine;

public class GameObjectPool {

	/// <summary>
	/// Slot storage; a slot is free for Pop only while the matching m_bCanUse entry is true.
	/// </summary>
	private GameObject [] m_data;
	private bool[] m_bCanUse;
	private int m_maxCount;
	private int m_count;



	// Function
	public GameObjectPool() {
	}
	
	/// <summary>
	/// Returns the capacity set by Init, not how many objects are currently free.
	/// </summary>
	public int GetCount() {
		return m_maxCount;
	}
	
	public void Init(int maxCount) {
		m_maxCount = maxCount;
		m_count = 0;
		m_data = new GameObject[m_maxCount];
		m_bCanUse = new bool[m_maxCount];
		
		for (int i = 0; i < m_maxCount; i++) {
			m_bCanUse[i] = false;
		}
	}
	
	/// <summary>
	/// Adds are ignored once m_count reaches capacity, so a pool of 3 keeps only the first 3
	/// objects.
	/// </summary>
	public void Add(GameObject obj) {
		if (m_count >= m_maxCount) {
			return;
		}

		m_data[m_count] = obj;
		m_data[m_count].SetActive(false);
		m_bCanUse[m_count] = true;
		m_count++;
	}
	
	/// <summary>
	/// Scans from slot 0 and returns null when no slot is marked free.
	/// </summary>
	public GameObject Pop() {
		for (int i = 0; i < m_maxCount; i++) {
			if (m_bCanUse[i] == true) {
				m_bCanUse[i] = false;
				m_count--;
				m_data[i].SetActive(true);

				return m_data[i];
			}
		}
		
		return null;
	}
	
	/// <summary>
	/// The object goes into the first slot not marked free, so it may land in a different slot than
	/// the one it was popped from.
	/// </summary>
	public void Release(GameObject obj) {
		for (int i = 0; i < m_maxCount; i++) {
			if (m_bCanUse[i] == false) {
				m_bCanUse[i] = true;
				m_data[i] = obj;
				m_count++;
				m_data[i].SetActive(false);
				break;
			}
		}
	}
	
	public void Destroy(bool bDestroyAsset) {
		for (int i = 0; i < m_maxCount; i++) {
		}
	}
}

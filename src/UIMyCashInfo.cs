/*
 * Draws the player's cash and gem totals as rows of eight digit sprites created in Awake.
 * UpdateMyCash compares MyInfo against the last drawn values and redraws a row only when its value
 * has changed.
 */
using UnityEngine;

public class UIMyCashInfo : MonoBehaviour {
	MyInfo			m_myInfo;
	const int		MAX_CIPHER	= 8;
	GameObject[]	m_goNumGem 	= new GameObject[MAX_CIPHER];
	GameObject[]	m_goNumCash	= new GameObject[MAX_CIPHER];
	PackedSprite[]	m_numGem	= new PackedSprite[MAX_CIPHER];
	PackedSprite[]	m_numCash	= new PackedSprite[MAX_CIPHER];
	/// <summary>
	/// Starting at -1 makes the first UpdateMyCash draw both rows unless MyInfo holds -1.
	/// </summary>
	int				m_cash		= -1;
	int				m_gem		= -1;
	// Use this for initialization
	void Awake () {
		InitUI();
		m_myInfo	= MyInfo.instance;
	}

	void InitUI() {
		float startPosX = 0.48f;
		float gap		= 0.055f;
		for(int i=0; i<MAX_CIPHER; i++) {
			m_goNumGem[i]	= (GameObject)Instantiate(Resources.Load("Common/PrefNumCurrencyS"));
			m_goNumGem[i].transform.parent = gameObject.transform;
			// Index 0 sits rightmost at x 0.48 and each next index moves 0.055 left, so index 7
			// lands at 0.095. Gems sit above cash in y.
			m_goNumGem[i].transform.localPosition = new Vector3(startPosX - i * gap, 0.08f - 0.005f,  -0.1f);
			m_numGem[i]	= (PackedSprite)m_goNumGem[i].GetComponent("PackedSprite");

			
			m_goNumCash[i]	= (GameObject)Instantiate(Resources.Load("Common/PrefNumCurrencyS"));
			m_goNumCash[i].transform.parent = gameObject.transform;
			m_goNumCash[i].transform.localPosition = new Vector3(startPosX - i * gap,- 0.08f, -0.1f);
			m_numCash[i]	= (PackedSprite)m_goNumCash[i].GetComponent("PackedSprite");
		}
	}

	public void UpdateMyCash() {
		if(m_cash != m_myInfo.m_cash) {
			m_cash		 = m_myInfo.m_cash;
			DrawCash(m_myInfo.m_cash);
		}

		if(m_gem != m_myInfo.m_gem) {
			m_gem		 = m_myInfo.m_gem;
			DrawGem(m_myInfo.m_gem);
		}		
	}

	void DrawCash(int val) {
		int maxCipher 	= Tools.GetMaxCipher(val);
		int digit			= 0;
		for(int i=0; i<MAX_CIPHER; i++) {
			digit					= Tools.GetCipherNum(val,i);
			m_numCash[i].PlayAnim(2,digit);
			// Every index is given a digit frame, but only those up to the value from
			// Tools.GetMaxCipher stay visible.
			if(maxCipher >= i) {
				m_numCash[i].Hide(false);
			} else {
				m_numCash[i].Hide(true);
			}
		}
	}

	void DrawGem(int val) {
		int maxCipher 	= Tools.GetMaxCipher(val);
		int digit			= 0;
		for(int i=0; i<MAX_CIPHER; i++) {
			digit					= Tools.GetCipherNum(val,i);
			m_numGem[i].PlayAnim(1,digit);
			if(maxCipher >= i) {
				m_numGem[i].Hide(false);
			} else {
				m_numGem[i].Hide(true);
			}
		}		
	}
}

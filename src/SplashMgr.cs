/*
 * Plays a timed splash sequence and then loads the Intro scene. Update dispatches on m_state
 * through READY, GALVAVO, PAUSE and MOMO. Each step measures elapsed Time.time against ANI_TIME
 * and resets m_startTime when it moves on; NONE does nothing.
 */
using UnityEngine;

public class SplashMgr : MonoBehaviour {
	
	public GameObject m_goLogoGALVAVO;
	public GameObject m_goLogoMOMO;
	public GameObject m_goFilter;
	
	enum S_STATE {
		S_STATE_NONE = 0,
		S_STATE_READY,
		S_STATE_GALVAVO,
		S_STATE_PAUSE,
		S_STATE_MOMO,
	}
	
	float m_startTime;
	float ANI_TIME = 2.0f;
	
	float fTimeRate = 2.5f;
	
	S_STATE m_state = S_STATE.S_STATE_READY;
	
	// Use this for initialization
	void Start () {
		m_startTime = Time.time;
	}
	
	// Update is called once per frame
	void Update () {
		
		switch(m_state) {
		case S_STATE.S_STATE_READY:
			ProcessReady();
			break;
		case S_STATE.S_STATE_GALVAVO:
			ProcessGALVAVO();
			break;
		case S_STATE.S_STATE_PAUSE:
			ProcessPause();
			break;
		case S_STATE.S_STATE_MOMO:
			ProcessMOMO();
			break;
		}
	}
	
	void ProcessReady() {
		float fTime = Time.time;
		float fRate = (fTime - m_startTime) / ANI_TIME;
		
		if(fRate > 1.0f) {
			m_startTime = Time.time;
			
			m_state = S_STATE.S_STATE_GALVAVO;
			
			return;
		}
	}
	
	void ProcessGALVAVO() {
		float fTime = Time.time;
		float fRate = (fTime - m_startTime) / ANI_TIME;
		
		if(fRate > 1.0f) {
			m_startTime = Time.time;
			Tools.Activate(m_goLogoMOMO.transform, false);
			// The filter is left fully opaque for the pause.
			m_goFilter.renderer.material.color = new Color(0.5f, 0.5f, 0.5f, 1.0f);
			
			m_state = S_STATE.S_STATE_PAUSE;
			return;
		}
		
		// Alpha dips to zero and back as fRate runs from 0 to 1. At fRate 0.5 the raw value is 1 -
		// 2.5 = -1.5, clamped to 0, and it stays 0 wherever the sine is at least 0.4, roughly
		// fRate 0.13 to 0.87.
		float fAlpha = 1.0f - fTimeRate * Mathf.Sin(fRate * Mathf.PI);
		if(fAlpha > 1.0f) fAlpha = 1.0f;
		if(fAlpha < 0.0f) fAlpha = 0.0f;
		
		Color cColor = new Color(0.5f, 0.5f, 0.5f, fAlpha);
		m_goFilter.renderer.material.color = cColor;
		
	}
	
	void ProcessPause() {
		float fTime = Time.time;
		float fRate = (fTime - m_startTime) / ANI_TIME;
		
		// The pause ends at half of ANI_TIME, which is 1 second with the default 2.0.
		if(fRate > 0.5f) {
			m_startTime = Time.time;
			Tools.Activate(m_goLogoMOMO.transform, true);
			
			m_state = S_STATE.S_STATE_MOMO;
			return;
		}
	}
	
	void ProcessMOMO() {
		float fTime = Time.time;
		float fRate = (fTime - m_startTime) / ANI_TIME;
		
		if(fRate > 1.0f) {
			m_startTime = Time.time;
			Tools.Activate(m_goLogoGALVAVO.transform, false);
			
			m_state = S_STATE.S_STATE_NONE;
			Application.LoadLevel("Intro");
			return;
		}
		
		float fAlpha = 1.0f - fTimeRate * Mathf.Sin(fRate * Mathf.PI);
		if(fAlpha > 1.0f) fAlpha = 1.0f;
		if(fAlpha < 0.0f) fAlpha = 0.0f;
		
		Color cColor = new Color(0.5f, 0.5f, 0.5f, fAlpha);
		m_goFilter.renderer.material.color = cColor;
	}
}

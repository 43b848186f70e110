/*
 * Shows the current key and mode from Config as PackedSprite animations. Each animation is picked
 * by index and started at frame 0 whenever UpdateInfo is called.
 */
using UnityEngine;

public class InfoMgr : MonoBehaviour {

	public GameObject		m_goInfoKey;
	public GameObject		m_goInfoMode;
	
	PackedSprite			m_spriteKey;
	PackedSprite			m_spriteMode;
	
	Config					m_config;
	// Use this for initialization
	void Awake () {
		GameDefine.Init();
		m_config = Config.instance;
		
		m_spriteKey = m_goInfoKey.GetComponent("PackedSprite") as PackedSprite;
		m_spriteMode = m_goInfoMode.GetComponent("PackedSprite") as PackedSprite;
	}
	
	
	public void UpdateInfo() {
		m_spriteKey.PlayAnim(m_config.m_gameKey,0);
		m_spriteMode.PlayAnim(m_config.m_gameMode,0);
	}
}

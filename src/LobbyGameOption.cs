/*
 * Keeps a speed sprite in step with Config.m_speed by checking it every frame, and replays the
 * animation indexed by the speed only when the value changes.
 */
using UnityEngine;

public class LobbyGameOption : MonoBehaviour {

	public GameObject	m_goSpeed;
	PackedSprite		m_speed;
	
	int m_curSpeed;
	Config m_config;
	
	void Start () {
		m_config = Config.instance;
		
		m_speed = m_goSpeed.GetComponent("PackedSprite") as PackedSprite;
		
		m_curSpeed = m_config.m_speed;
		m_speed.PlayAnim(m_curSpeed,0);
	}
	
	// Update is called once per frame
	void Update () {
		if ( m_curSpeed != m_config.m_speed ) {
			m_speed.PlayAnim(m_config.m_speed,0);
			m_curSpeed = m_config.m_speed;
		}
	}
}

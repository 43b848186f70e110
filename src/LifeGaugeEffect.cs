/*
 * Eases a horizontal life bar toward a target value set from outside, and swaps the background
 * sprite when life runs low. Init starts the bar at zero with the target at maximum, so it fills
 * up on its own. Set moves the target, and Update animates only while the shown value differs from
 * it.
 */
using UnityEngine;

public class LifeGaugeEffect : MonoBehaviour {
	bool m_bInit = false;
	float m_maxLife;
	float m_curLife;
	float m_curTargetLife;

	SimpleSprite[] m_sprite = new SimpleSprite[2];

	PackedSprite m_spriteBG;
	int m_bgSeq;

	// Update is called once per frame
	void Update () {
		if(!m_bInit) {
			return;
		}

		if(m_curTargetLife == m_curLife) {
			return;
		}

		DrawGauge ();
	}

	public void Init(SimpleSprite sprite_0, SimpleSprite sprite_1, float maxLife, PackedSprite spriteBG)
	{
		m_sprite [0] = sprite_0;
		m_sprite [1] = sprite_1;

		m_maxLife = maxLife; 
		m_curTargetLife = m_maxLife;
		m_curLife = 0;
		m_bgSeq = 0;

		m_spriteBG = spriteBG;

		m_bInit = true;

		m_sprite [0].Hide (false);
		m_sprite [1].gameObject.active = false;
	}

	public void Set(float life)
	{
		m_curTargetLife = life;
	}

	void DrawGauge()
	{
		// Each frame covers a tenth of the remaining gap: going from 0 toward 100, it shows 10,
		// then 19, then 27.1, and snaps to the target once it is within 1.
		m_curLife = (m_curTargetLife - m_curLife) / 10.0f + m_curLife;
		if (m_curLife > m_maxLife) {
			m_curLife = m_maxLife;
		}

		if (m_curLife < 0) {
			m_curLife = 0;
		}

		float gap = m_curLife - m_curTargetLife;
		if (-1.0f < gap && gap < 1.0f) {
			m_curLife = m_curTargetLife;
		}

		float rate = m_curLife / m_maxLife;
		if (rate > 1) {
			rate = 1;
		}

		if (rate < 0) {
			rate = 0;
		}

		int img_num = 0;
		// At 20% of max life or less, the background switches to sequence 1.
		if(rate > 0.2f ) {
			img_num = 0;
		} else {
			img_num = 1;
		}

		m_sprite[0].TruncateRight(rate);

		if(m_bgSeq != img_num) {
			m_bgSeq = img_num;
			m_spriteBG.PlayAnim (m_bgSeq, 0);
		}
	}
}

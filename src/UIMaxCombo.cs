/*
 * Shows a count as four digit sprites that Init creates under a given parent. Set clamps negative
 * counts to 0 and writes each place's digit to its group right away.
 */
using UnityEngine;

public class UIMaxCombo : MonoBehaviour {
	bool m_bInit = false;
	SpriteGroup[] m_sprite = new SpriteGroup[4];

	int m_curCombo;
	int m_curTargetCombo;

	public void Init(GameObject goParent, int maxNoteCount)
	{
		Material mtr = Resources.Load("Game/Materials/UI/mtrNumScore") as Material; 
		for (int i = 0; i < 4; i++) {
			m_sprite [i] = new SpriteGroup();
			// The groups sit 0.1 apart in x, from 2.0 for index 0 down to 1.7 for index 3.
			m_sprite[i].Create( mtr, new Vector2( 11.5f, 13 ), 1, 10, new Vector3( 2.0f-0.1f*i, 1.123609f, -10.0f), goParent, "ComboNum_" + i );
		}

		m_curCombo = 0;
		m_curTargetCombo = 0;

		m_bInit = true;

		Set (0);
	}
	
	public void Set(int comboCount)
	{
		m_curTargetCombo = comboCount;
		if (m_curTargetCombo < 0) {
			m_curTargetCombo = 0;
		}

		for(int i=0; i < 4; ++i) {
			int digit = Tools.GetCipherNum(m_curTargetCombo, i);
			m_sprite[i].SetFrame (0, digit);
		}
	}

	void DrawCombo()
	{
		int speed = 1;
		if (m_curTargetCombo < m_curCombo) {
			speed = -10;
		}

		m_curCombo += speed;

		if (m_curCombo < 0) {
			m_curCombo = 0;
		}

		for(int i=0; i < 4; ++i) {
			int digit = Tools.GetCipherNum(m_curCombo, i);
			m_sprite[i].SetFrame (0, digit);
		}
	}
}

/*
 * Steps a SpriteGroup built from mtrJudgeNum through frames driven by the clock.
 */
using UnityEngine;

public class TestScene : MonoBehaviour {
	public SpriteGroup m_num;
	// Use this for initialization
	void Start () {
		m_num = new SpriteGroup();
		
		Vector3 vOffset = new Vector3(0, 0, 0);
		Material mtl = Resources.Load("Game/Materials/UI/mtrJudgeNum") as Material;
		m_num.Create(mtl, new Vector2(32, 40), 3, 10, vOffset, null, "Name");
	}
	
	// Update is called once per frame
	void Update () {
		float fTime = Time.time;
		// Whole seconds pick x and tens of seconds pick y, e.g. at 23.4 seconds x is 3 and y is 2.
		int x = (int)fTime % 10;
		int y = (int)(fTime / 10) % 3;
		if(m_num.m_curFrame != x) {
			m_num.SetFrame(y, x);
		}
	}
}

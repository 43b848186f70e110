/*
 * Animates one judgement sprite group after StartAni: judge type 0 slides down, and any other type
 * pops from 1.3x to normal size. Both animations run for one second of GameMgr music time and then
 * hide the sprite. SetPos sets the base position that the slide offsets from, and callers set it
 * after StartAni.
 */
using UnityEngine;

public class UIJudgeEffect : MonoBehaviour {
	public enum AniType
	{
		ANI_TYPE_MOVE = 0,
		ANI_TYPE_SCALE,
		ANI_TYPE_ROTATE
	};

	const float JAM_ANI_TIME = 1.0f;
	const float MAX_SCALE = 1.3f;
	const float MOVE_GAP_Y = -0.15f;
	const float ROTATE_DEGREE = 15.0f;

	AniType m_aniType;
	float m_aniStartTime;

	Vector3 m_standardPos;
	GameMgr m_gameMgr;
	SpriteGroup m_sprite;
	Vector2 m_size;
	bool m_bAni = false;

	public int m_judgeType;
	public int m_judgeSeq;

	void Awake()
	{
		m_gameMgr = (GameMgr)GameObject.Find ("Main Camera").GetComponent ("GameMgr");
	}

	public void Init( SpriteGroup sprite )
	{
		m_sprite = sprite;
	}

	public void StartAni( int judgeType, int aniSeq )
	{
		m_judgeType = judgeType;
		m_judgeSeq = aniSeq;
		m_aniStartTime = m_gameMgr.m_fMusicTime;
		m_bAni = true;

		switch (m_judgeType) {
		case 0:
			m_aniType = AniType.ANI_TYPE_ROTATE;
			break;
		default:
			m_aniType = AniType.ANI_TYPE_SCALE;
			break;
		}

		// A negative aniSeq selects frame (0, judgeType), as used for the text; otherwise it
		// selects frame (judgeType, aniSeq), as used for a digit.
		if (aniSeq < 0) {
			m_sprite.SetFrame (0, m_judgeType);
		} else {
			m_sprite.SetFrame (m_judgeType, m_judgeSeq);
		}

		m_size = new Vector2 (m_sprite.m_size.x, m_sprite.m_size.y);
		// m_size is divided by 100 here and in scaleAni, so a scale of 1 matches this starting
		// size.
		m_sprite.m_activeSprite.SetSize (m_size.x / 100.0f, m_size.y / 100.0f);
	}

	void Update()
	{
		if(!m_bAni) {
			return;
		}

		switch( m_aniType ) {
		case AniType.ANI_TYPE_SCALE:
			scaleAni();
			break;
		case AniType.ANI_TYPE_ROTATE:
			rotateFadeAni();
			break;
		}
	}

	public void SetPos(Vector3 pos)
	{
		m_standardPos = pos;
		m_sprite.SetPos (pos);
	}

	public void Hide()
	{
		m_sprite.Hide ();
		m_bAni = false;
	}

	/// <summary>
	/// Moves the sprite down from m_standardPos in proportion to elapsed time: at ratio 0.5 the y
	/// offset is 0.5 * -0.15 = -0.075.
	/// </summary>
	void rotateFadeAni()
	{
		if (m_sprite.m_activeSprite == null) {
			return;
		}

		float curTime = m_gameMgr.m_fMusicTime;
		float gapTime = curTime - m_aniStartTime;
		float ratio = gapTime / JAM_ANI_TIME;
		if (ratio > 1) {
			Hide();
			return;
		}

		float yOffset = 0;
		yOffset = ratio * MOVE_GAP_Y;

		m_sprite.SetPos (new Vector3 (m_standardPos.x, m_standardPos.y + yOffset, UIJudge.UI_JUDGE_Z));
	}

	void scaleAni()
	{
		if (m_sprite.m_activeSprite == null) {
			return;
		}

		float curTime = m_gameMgr.m_fMusicTime;
		float gapTime = curTime - m_aniStartTime;
		float ratio = gapTime / JAM_ANI_TIME;
		if (ratio > 1) {
			Hide();
			return;
		}

		if (ratio < 0) {
			ratio = 0;
		}

		float scale = 1;
		// For the first 0.1 s the scale falls from 1.3 by 3 per unit of ratio, giving 1.15 at 0.05
		// s and about 1.0 at 0.1 s; after that it holds at 1.
		if (ratio < 0.1f) {
			scale = MAX_SCALE - 3.0f*ratio;
			if(scale > MAX_SCALE) {
				scale = MAX_SCALE;
			}
		} else if (ratio < 1.0f) {
			scale = 1.0f;
		}

		m_sprite.m_activeSprite.SetSize (m_size.x*scale / 100.0f, m_size.y*scale / 100.0f);
	}
}

/*
 * Draws a single note head as a PackedSprite sized for its key. Init selects the animation and
 * size once. Set binds a note, marks it as having a GameObject, and parks the object off-screen.
 * Each Update copies the note's current position and m_sScale while music time is inside the show
 * window, and zeroes the scale once the note is judged. After the note's end plus JUDGE_TIME_1,
 * Update returns the object to the pool and clears m_bCreateGO.
 */
using Datas.Music;

public class NoteObject:UnityEngine.MonoBehaviour {
	
	public Note	m_objNote;			// 노트 정보
	PackedSprite m_sprite;
	float m_z;
	float m_fadeRate;
	GameObjectPool m_pool;
	UnityEngine.Vector2 m_originSize;
	UnityEngine.Transform	m_transform;
	GameMgr	m_gameMgr;
	
	public void Init(GameObjectPool pool, PackedSprite sprite, int maxKeySeq, int keySeq){
		
		m_pool = pool;
		m_sprite = sprite;
		m_sprite.PlayAnim(0, keySeq);
		
		m_originSize = new UnityEngine.Vector2(GameDefine.NOTE_SIZE[maxKeySeq, keySeq].x, GameDefine.NOTE_SIZE[maxKeySeq, keySeq].y);
		m_sprite.SetSize(GameDefine.NOTE_SIZE[maxKeySeq, keySeq].x, GameDefine.NOTE_SIZE[maxKeySeq, keySeq].y);
	}
	
	public void Set(Note note, GameMgr gameMgr){
		m_objNote = note;
		m_objNote.m_bCreateGO = true;
		
		m_transform = transform;
		m_gameMgr = gameMgr;
		
		m_z = m_gameMgr.NOTE_LAYER_Z[note.m_keySeq];
		m_fadeRate = 0.18f;
		// Long notes get 0.175; every other type keeps 0.18.
		if(m_objNote.m_noteType == GameMgr.NOTE_TYPE_LONG){
			m_fadeRate = 0.175f;
		}
		m_transform.position = new UnityEngine.Vector3(-1000.0f, -1000.0f, -100.0f);
	}
	
	void Update () {
		if(m_objNote == null) { return; }
		// A zero m_fAniTime stops all updates, including the release check, so the object stays
		// where Set parked it.
		if(m_objNote.m_fAniTime == 0.0f) { return; }
		
		float time = m_gameMgr.m_fMusicTime;
		if(time > m_objNote.m_fBeatEndTime + m_gameMgr.JUDGE_TIME_1) {
			m_objNote.m_bCreateGO = false;
			m_transform.position = new UnityEngine.Vector3(-1000.0f, -1000.0f, -100.0f);
			m_pool.Release(gameObject);
			m_objNote = null;
			return;
		}

		// A judged note is hidden through the Note's own m_sScale, and it stays in place until the
		// release time.
		if(m_objNote.m_judged){
			m_objNote.m_sScale.x = 0.0f;
			m_objNote.m_sScale.y = 0.0f;
		}
		
		// The window runs from m_fShowStartTime to 0.3 seconds past the end time; outside it, the
		// transform is left untouched.
		if(time >= m_objNote.m_fShowStartTime && time < m_objNote.m_fBeatEndTime + 0.3f){
			UnityEngine.Vector3 v = new UnityEngine.Vector3(m_objNote.m_vCurPos.x, m_objNote.m_vCurPos.y, m_z);
			m_transform.localScale = m_objNote.m_sScale;
			m_transform.position = v;
		}
	}
}

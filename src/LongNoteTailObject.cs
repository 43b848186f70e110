/*
 * Shows the end cap of a long note as a PackedSprite that follows the note's current end position.
 * Init is called once to choose the key's animation and size. Set binds a note, zeroes the scale
 * and parks the object off-screen. Update then copies the note's end position and m_eScale each
 * frame. It returns the object to the pool once music time passes the note's end plus
 * JUDGE_TIME_1.
 */
using Datas.Music;

public class LongNoteTailObject:UnityEngine.MonoBehaviour {

	bool m_bInit = false;
	public Note	m_objNote;			// 노트 정보
	PackedSprite m_sprite;
	float m_z;
	GameObjectPool m_pool;
	GameMgr m_gameMgr;
	UnityEngine.Vector2 m_originSize;
	UnityEngine.Transform	m_transform;
	
	public void Init(GameObjectPool pool, PackedSprite sprite, int maxKeySeq, int keySeq){
		
		m_pool = pool;
		m_sprite = sprite;
		m_sprite.PlayAnim(0, keySeq);
		
		// Size comes from GameDefine.NOTE_SIZE, indexed by the key count first and the key second.
		m_originSize = new UnityEngine.Vector2(GameDefine.NOTE_SIZE[maxKeySeq, keySeq].x, GameDefine.NOTE_SIZE[maxKeySeq, keySeq].y);
		m_sprite.SetSize(GameDefine.NOTE_SIZE[maxKeySeq, keySeq].x, GameDefine.NOTE_SIZE[maxKeySeq, keySeq].y);
	}

	public void Set(Note obj, GameMgr gameMgr){
		m_transform = transform;
		m_gameMgr = gameMgr;
		
		m_objNote = obj;
		m_bInit = true;
		
		// A zero x/y scale keeps the tail invisible until an Update with m_fCurRateEnd >= 0 copies
		// the note's scale.
		m_transform.localScale = new UnityEngine.Vector3(0.0f, 0.0f, -10.0f);
		
		m_z = m_gameMgr.NOTE_LAYER_Z[obj.m_keySeq];
		m_transform.position = new UnityEngine.Vector3(-1000.0f, -1000.0f, -100.0f);
	}
	
	void Update () {
		if(m_objNote == null) { return; }
		// m_bInit stops Update before Set and after the object is released.
		if(!m_bInit) { return; }
		
		float time = m_gameMgr.m_fMusicTime;
		if(time > m_objNote.m_fBeatEndTime + m_gameMgr.JUDGE_TIME_1) {
			m_objNote.m_bCreateGO = false;
			m_transform.position = new UnityEngine.Vector3(-1000.0f, -1000.0f, -100.0f);
			m_pool.Release(gameObject);
			m_bInit = false;
			m_objNote = null;
			return;
		}
		
		// The tail is hidden by zeroing the Note's own m_eScale, so the zero scale stays on the
		// note itself.
		if(m_objNote.m_fCurRateEnd < 0.175f ||
				m_objNote.m_bHideTail) {
			m_objNote.m_eScale.x = 0.0f;
			m_objNote.m_eScale.y = 0.0f;
		}
		
		// While m_fCurRateEnd is negative, the object stays at the parked position set in Set.
		if(m_objNote.m_fCurRateEnd >= 0.0f) {
			UnityEngine.Vector3 v = new UnityEngine.Vector3(m_objNote.m_vCurEndPos.x, m_objNote.m_vCurEndPos.y, m_z);
			m_transform.position = v;
			m_transform.localScale = m_objNote.m_eScale;
		}
	}
}

/// <summary>
/// Draws the stretchable middle of a long note: a SimpleSprite whose height and texture window
/// follow the note's head and tail y positions, both clamped to [-3, 3]. Set stores the pool, note,
/// sprite and GameMgr. The first time it sees a non-normal note, Set also records the sprite's
/// original size, pixel window and position, and works out the draw depth; it then collapses the
/// sprite to zero height. Each frame, Update rebuilds the sprite from the note's current positions.
/// Once music time passes the note's end time plus JUDGE_TIME_1, Update clears the note and hands
/// the GameObject back to the pool.
/// </summary>
public class LongNoteBodyObject:UnityEngine.MonoBehaviour {

	SimpleSprite m_sprite;
	public Note	m_objNote;			// 노트 정보
	float m_originHeight;
	float m_originWidth;
	UnityEngine.Vector2 m_originDimension = new UnityEngine.Vector2();
	UnityEngine.Vector2 m_originLowerLeftPixel = new UnityEngine.Vector2();
	UnityEngine.Vector3 m_originTrans = new UnityEngine.Vector3();
	public float m_startY;
	public float m_endY;
	float m_z;
	const float MIN_Y = -3.0f;
	const float MAX_Y = 3.0f;
	GameObjectPool m_pool;
	bool m_bInit = false;
	UnityEngine.Transform	m_transform;
	UnityEngine.GameObject	m_gameObject;

	float m_fLastHeightRate = 0.0f;
	GameMgr	m_gameMgr;
	
	public void Set(GameObjectPool pool, Note obj, SimpleSprite sprite, GameMgr gameMgr){
		
		m_objNote = obj;
		m_transform = transform;
		m_sprite = sprite;
		m_pool = pool;
		m_gameMgr = gameMgr;
		
		// For a normal note only the references above are stored; the sprite is left as it is.
		if(obj.m_noteType == GameMgr.NOTE_TYPE_NORMAL) { return; }
		
		// The original measurements are captured once per component, because every later Setup
		// call overwrites the sprite's size and pixel window.
		if(!m_bInit){
			m_originTrans = m_transform.position;
			m_originDimension = m_sprite.pixelDimensions;
			m_originLowerLeftPixel = m_sprite.lowerLeftPixel;
			m_originHeight = m_sprite.height;
			m_originWidth = m_sprite.width;
			
			m_sprite.height = 0.0f;
			
			// Long-note bodies sit at the key's note depth offset by NOTE_LONG_LAYER, so they
			// layer apart from the heads and tails drawn at the plain key depth.
			m_z = m_gameMgr.NOTE_LAYER_Z[obj.m_keySeq] + m_gameMgr.NOTE_LONG_LAYER;
			
			m_bInit = true;
		}
		
		UnityEngine.Vector2 v = new UnityEngine.Vector2(0.0f, 0.0f);
		UnityEngine.Vector2 pixel = new UnityEngine.Vector2(0.0f, 0.0f);
		// Shows nothing until the first Update sizes the sprite.
		m_sprite.Setup(m_originWidth, 0.0f, pixel, v);
		
		m_gameObject = gameObject;
	}
	
	/// <summary>
	/// Clamps y into [-3, 3], e.g. 4.2 becomes 3.
	/// </summary>
	public float CheckLimit(float y){
		float r = y;
		
		if(r > MAX_Y){ r = MAX_Y; }
		if(r < MIN_Y){ r = MIN_Y; }
		
		return r;
	}

	void Update () {
		if(m_objNote == null) { return; }

		float time = m_gameMgr.m_fMusicTime;
		// After release, m_objNote is null, so later Updates return at once until Set binds a new
		// note.
		if(time > m_objNote.m_fBeatEndTime + m_gameMgr.JUDGE_TIME_1) {
			m_objNote.m_bCreateGO = false;
			m_objNote = null;
			m_pool.Release(m_gameObject);
			return;
		}
		
		float startY = CheckLimit(m_objNote.m_vCurPos.y);
		float endY = CheckLimit(m_objNote.m_vCurEndPos.y);
		m_startY = startY;
		m_endY = endY;
		float height = endY - startY;
		// Example: startY -1, endY 2 and m_originHeight 6 give height 3 and rate 0.5, half the
		// original texture height.
		float rate = height / m_originHeight;
		// This is how far the head has moved down from its spawn y. It shifts the texture window
		// so the image scrolls with the head instead of stretching.
		float scrolledY = m_objNote.m_vStart.y - startY;
		// A tail at or below the head gives an empty body rather than a negative size.
		if(height <= 0.0f) {
			height = 0.0f;
			rate = 0.0f;
		}
		// Skips the sprite rebuild while the visible length and the head's place are unchanged.
		if(m_fLastHeightRate == rate && m_transform.position.y == startY) { return; }
		m_fLastHeightRate = rate;
		
		UnityEngine.Vector2 scale = new UnityEngine.Vector2(m_originDimension.x, m_originDimension.y * rate);
		// The window's y offset is scaled from world units to pixels. Example: m_originDimension.y
		// 256, scrolledY 1.5 and m_originHeight 6 give 64 pixels.
		UnityEngine.Vector2 pixel = new UnityEngine.Vector2(m_originLowerLeftPixel.x, (m_originDimension.y * scrolledY) / m_originHeight);
		m_sprite.Setup(m_originWidth, height, pixel, scale);
		
		// The body is anchored at the head's clamped y, at the fixed depth m_z.
		UnityEngine.Vector3 v = new UnityEngine.Vector3(m_originTrans.x, startY, m_z);
		m_transform.position = v;
	}
}

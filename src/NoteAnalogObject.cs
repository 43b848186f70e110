/*
 * Holds the parts of an analog note: child "Head" and "Tail" sprites, a LineRenderer body on the
 * root object, and a Spline. Init finds the children and components once and hides both sprites.
 * Set binds a note, clears the line, reactivates and shows the sprites, and parks the object
 * off-screen. Update is empty, so nothing here moves the object or releases it to the pool.
 */
using System.Collections;
using Datas.Music;

public class NoteAnalogObject:UnityEngine.MonoBehaviour {

	public Note	m_objNote;			// 노트 정보
	public Spline m_spline = new Spline();
	float m_z;
	float m_fadeRate;
	GameObjectPool m_pool;
	
	UnityEngine.GameObject m_goHead;
	UnityEngine.GameObject m_goBody;
	UnityEngine.GameObject m_goTail;
	
	SimpleSprite m_spriteHead;
	public UnityEngine.LineRenderer m_lineBody;
	SimpleSprite m_spriteTail;
	
	ArrayList m_analogPos;
	
	Config m_config;
	
	public void Init(GameObjectPool pool){
		m_config = Config.instance;
		
		m_pool = pool;
		m_goBody = gameObject;
		
		// FindChild returns null for a missing child, so reading .gameObject then throws; the
		// prefab needs children named exactly "Head" and "Tail".
		m_goHead = m_goBody.transform.FindChild("Head").gameObject;
		m_goTail = m_goBody.transform.FindChild("Tail").gameObject;
		
		m_lineBody = (UnityEngine.LineRenderer)m_goBody.GetComponent("LineRenderer");
		m_spriteHead = (SimpleSprite)m_goHead.GetComponent("SimpleSprite");
		m_spriteTail = (SimpleSprite)m_goTail.GetComponent("SimpleSprite");
		
		m_spriteHead.Hide(true);
		m_spriteTail.Hide(true);
		
		m_spline.Precision = 0.009f;
	}

	public void Set(Note obj, GameMgr objGameMgr){
		// Zero vertices removes any line left from the object's previous use out of the pool.
		m_lineBody.SetVertexCount(0);
		m_goHead.active = true;
        m_goTail.active = true;

		m_objNote = obj;
		m_objNote.m_bCreateGO = true;
		m_z = objGameMgr.NOTE_LAYER_Z[obj.m_keySeq];
		
		// Normal notes get 0.18 × 0.7 = 0.126; other types keep 0.18.
		m_fadeRate = 0.18f;
		if(m_objNote.m_noteType == GameMgr.NOTE_TYPE_NORMAL){
			m_fadeRate = m_fadeRate * 0.7f;
		}

		// The object is parked far off-screen until something positions it.
		transform.position = new UnityEngine.Vector3(-1000.0f, -1000.0f, -100.0f);
		
		m_spriteHead.Hide(false);
		m_spriteTail.Hide(false);
	}
	
	void Update () {
	}
}

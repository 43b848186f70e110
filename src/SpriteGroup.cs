/// <summary>
/// Cuts one texture into a grid of sprites, with one GameObject per (type, frame) cell, all
/// parented under a new group object. It shows at most one cell at a time by moving it between
/// m_pos and a hidden copy at z = -1000. Create must run before SetFrame, because the grids are
/// built there. SetFrame hides the current cell and moves the requested one to m_pos. Hide parks it
/// again. m_curType and m_curFrame are -1 while nothing is shown.
/// </summary>
public class SpriteGroup {
	const int HIDE_Z = -1000;
	public int m_curType = -1;
	public int m_curFrame = -1;
	
	public UnityEngine.GameObject m_activeGo;
	public SimpleSprite m_activeSprite;
	
	public UnityEngine.GameObject[,] m_go;
	public SimpleSprite[,] m_sprite;
	
	public int m_maxFrame;
	public int m_maxType;
	public UnityEngine.Vector2 m_size;

	public UnityEngine.Material m_mtr;
	
	public UnityEngine.Vector3 m_pos;
	public UnityEngine.Vector3 m_posHide;
	public UnityEngine.GameObject m_parent;
	
	public UnityEngine.GameObject m_goGroup;
	public string m_strName;
	
	public void Create(UnityEngine.Material mtr, UnityEngine.Vector2 imageSize, int type, int maxFrame, UnityEngine.Vector3 pos, UnityEngine.GameObject parent, string strName){
		
		m_mtr = mtr;
		m_size = imageSize;
		m_maxType = type;
		m_maxFrame = maxFrame;
		m_pos = pos;
		m_posHide = pos;
		// The hidden position differs from the visible one only in depth.
		m_posHide.z = HIDE_Z;
		m_parent = parent;
		m_strName = strName;
		
		Create();
	}
	
	void Create(){
		
		m_goGroup = new UnityEngine.GameObject();
		m_goGroup.transform.localPosition = new UnityEngine.Vector3(0.0f, 0.0f, 0.0f);
		m_goGroup.name = m_strName;
		
		if(m_parent != null){
			m_goGroup.transform.parent = m_parent.transform;
		}
		
		// Columns are frames and rows are types; for example, a 512-pixel-wide texture with 8
		// frames gives cells 64 pixels wide.
		float xGap = (float)m_mtr.mainTexture.width / (float)m_maxFrame;
		float yGap = (float)m_mtr.mainTexture.height / (float)m_maxType;
		
		m_go = new UnityEngine.GameObject[m_maxType, m_maxFrame];
		m_sprite = new SimpleSprite[m_maxType, m_maxFrame];
		
		for(int j = 0 ; j < m_maxType ; j ++){
		for(int i = 0 ; i < m_maxFrame ; i ++){
			m_go[j, i] = new UnityEngine.GameObject();
			m_go[j, i].name = j + "_" + i;
			m_go[j, i].transform.parent = m_goGroup.transform;
			
			m_sprite[j, i] = m_go[j, i].AddComponent<SimpleSprite>();
			
			UnityEngine.Vector2 size = new UnityEngine.Vector2(xGap, yGap);
			// Cell (j, i) starts at x = xGap·i, and its lower-left y is the last pixel row of row
			// j. Example: yGap 64 and j 0 give y 63.
			UnityEngine.Vector2 lLeft = new UnityEngine.Vector2(xGap * i, yGap * (j+1) - 1.0f);
			
			m_go[j, i].transform.localPosition = m_pos;
			
			m_sprite[j, i].renderer.material = m_mtr;
			m_sprite[j, i].anchor = SpriteRoot.ANCHOR_METHOD.MIDDLE_CENTER;
			// World size is the image size in pixels × 0.01, so a 128-pixel image is 1.28 units
			// wide.
			m_sprite[j, i].Setup(m_size.x * 0.01f, m_size.y * 0.01f, lLeft, size);
			
			// Every cell starts at the hidden depth, so nothing shows until SetFrame.
			m_go[j, i].transform.localPosition = m_posHide;
		}
		}
	}

	/// <summary>
	/// Only the active cell moves at once; hidden cells pick up the new m_pos the next time
	/// SetFrame shows them.
	/// </summary>
	public void SetPos(UnityEngine.Vector3 pos){
		m_pos = pos;
		m_posHide = pos;
		m_posHide.z = HIDE_Z;		
		
		if(m_activeGo == null) { return; }
		
		m_activeGo.transform.localPosition = m_pos;
	}

	public void SetFrame(int type, int frame){
		
		// Asking again for the cell already shown does nothing, which avoids a hide and re-show.
		if(m_curFrame == frame && m_curType == type) {return;}
		// Hide runs before the range checks, so an out-of-range request such as (-1, -1) just
		// hides the current cell.
		Hide();
		if(type < 0 || type >= m_maxType) {return;}
		if(frame < 0 || frame >= m_maxFrame) {return;}
		
		m_activeGo = m_go[type, frame];
		m_activeSprite = m_sprite[type, frame];
		
		m_activeGo.transform.localPosition = m_pos;
		
		m_curType = type;
		m_curFrame = frame;
	}
	
	/// <summary>
	/// Resetting m_curType and m_curFrame to -1 lets the next SetFrame for the same cell show it
	/// again instead of skipping.
	/// </summary>
	public void Hide(){
		if(m_activeGo == null) { return; }
		
		m_activeGo.transform.localPosition = m_posHide;
		m_activeGo = null;
		m_activeSprite = null;
		
		m_curType = -1;
		m_curFrame = -1;
	}
}

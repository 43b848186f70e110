/// <summary>
/// Quit-confirmation popup that can sit in the game, the lobby or the result scene. Awake looks up
/// GameMgr and LobbyMgr on "Main Camera"; in a given scene either may be missing and so left null.
/// While shown, Update keeps the popup 0.5 units in front of the camera's local position. Opening
/// takes lobby focus. Closing notifies whichever of GameMgr, the ResultScript given to Set, and
/// LobbyMgr are present, then plays the close animation and deactivates.
/// </summary>
public class PopupQuit:UnityEngine.MonoBehaviour {

	const float ANI_TIME = 0.15f;

	private enum AniType { ANI_NONE, ANI_OPEN, ANI_CLOSE }
	
	AniType	m_aniType;
	float m_aniStartTime;
	GameMgr	m_gameMgr;
	
	ResultScript m_result;
	LobbyMgr m_lobbyMgr;
	
	UnityEngine.GameObject m_mainCamera;
	
	public bool m_bShow;
	
	void Awake () {
		transform.localScale = new UnityEngine.Vector3(0.0f, 0.5f, 0.5f);
		m_aniType = AniType.ANI_NONE;
		
		// GetComponent returns null when the camera lacks that component, which is why every use
		// below checks for null.
		m_gameMgr = (GameMgr)UnityEngine.GameObject.Find("Main Camera").GetComponent("GameMgr");
		m_lobbyMgr = (LobbyMgr)UnityEngine.GameObject.Find("Main Camera").GetComponent("LobbyMgr");
		m_mainCamera = UnityEngine.GameObject.Find("Main Camera");
		
		Tools.Activate(transform, false);
	}

	void Start () {
	}

	public void Set(ResultScript result){
		m_result = result;
	}
	
	void Update () {
		ShowAni();
		
		if(m_bShow){
			// Updating the position each frame keeps the popup with the camera if the camera
			// moves.
			UnityEngine.Vector3 v = m_mainCamera.transform.localPosition;
			transform.localPosition = new UnityEngine.Vector3(v.x, v.y, v.z + 0.5f);
		}
	}
	
	public void ShowPopup(){
		// A second ShowPopup while the popup is open does nothing, so the animation is not
		// restarted.
		if(m_bShow) { return; }
		
		Tools.Activate(transform, true);
		
		m_aniType = AniType.ANI_OPEN;
		m_aniStartTime = UnityEngine.Time.time;
		UnityEngine.Vector3 v = m_mainCamera.transform.localPosition;
		// The popup is positioned at once so its first frame is not drawn at a stale place.
		transform.localPosition = new UnityEngine.Vector3(v.x, v.y, v.z + 0.5f);
		
		m_bShow = true;
		
		if(m_lobbyMgr != null){
			m_lobbyMgr.SetFocus(gameObject);
		}
	}
	
	public void ClosePopup(){
		if(!m_bShow) {return;}
		
		m_aniType = AniType.ANI_CLOSE;
		m_aniStartTime = UnityEngine.Time.time;
		
		// m_bShow is cleared before notifying the owners, so QuitGame and a repeated ClosePopup
		// are ignored from this point on.
		m_bShow = false;
		
		if(m_gameMgr != null){
			m_gameMgr.CloseQuitPopup();
		}

		// m_result is set only through Set, so it stays null unless a result scene registered
		// itself.
		if(m_result != null){
			m_result.CloseQuitPopup();
		}
		
		if(m_lobbyMgr != null){
			m_lobbyMgr.ReleaseFocus(gameObject);
		}
	}

	public void QuitGame(){
		if(!m_bShow) {return;}
		
		// Quitting only works while the popup is shown; a click during the close animation is
		// ignored.
		Tools.exeQuit();
	}
	
	void ShowAni(){
		if(m_aniType == AniType.ANI_NONE) { return; }
		
		float cur = UnityEngine.Time.time;
		float rate = (cur - m_aniStartTime) / ANI_TIME;
		
		UnityEngine.Vector3 v = new UnityEngine.Vector3(0.0f, 0.5f, 0.5f);
		// When the animation finishes, the scale snaps to its end value, and a close deactivates
		// the popup.
		if(rate > 1.0f){
			switch(m_aniType){
				case AniType.ANI_OPEN:
				v = new UnityEngine.Vector3(0.5f, 0.5f, 0.5f);
				break;
				
				case AniType.ANI_CLOSE:
				v = new UnityEngine.Vector3(0.0f, 0.5f, 0.5f);
				Tools.Activate(transform, false);
				break;
			}
			
			transform.localScale = v;
			m_aniType = AniType.ANI_NONE;
			return;
		}
		
		// Halving maps progress onto an x scale of 0–0.5.
		rate *= 0.5f;
		
		switch(m_aniType){
		case AniType.ANI_OPEN:
			v = new UnityEngine.Vector3(rate, 0.5f, 0.5f);
			break;
		case AniType.ANI_CLOSE:
			v = new UnityEngine.Vector3(0.5f - rate, 0.5f, 0.5f);
			break;
		}
		transform.localScale = v;
	}
}

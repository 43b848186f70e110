/// <summary>
/// Pause popup. The panel scales open and shut horizontally. It shows the current scroll-speed step
/// as a PackedSprite animation, and it routes resume, retry, speed up, speed down and retire to
/// GameMgr. Awake finds GameMgr on "Main Camera" and the speed sprite, then deactivates the popup.
/// m_bShow guards every button handler, so clicks are ignored while the popup is hidden or closing.
/// ClosePopup clears the flag at once and starts a 0.15-second close animation, and the popup is
/// deactivated when that animation ends.
/// </summary>
public class PopupPause:UnityEngine.MonoBehaviour {
	
	const float ANI_TIME = 0.15f;
	/// <summary>
	/// Enable walks all five entries, so each needs a UIButton component.
	/// </summary>
	const int MAX_BUTTON_COUNT = 5;

	private enum AniType { ANI_NONE, ANI_OPEN, ANI_CLOSE }
	AniType	m_aniType;
	float m_aniStartTime;
	
	GameMgr	m_gameMgr;
	public UnityEngine.GameObject[] m_btn = new UnityEngine.GameObject[MAX_BUTTON_COUNT];
	public UnityEngine.GameObject m_uiSpeed;
	PackedSprite m_spriteSpeed;
	int m_speedStep;

	public bool m_bShow;

	public void Enable(bool bEnable){
		UIButton.CONTROL_STATE cs = UIButton.CONTROL_STATE.DISABLED;
		if(bEnable){ cs = UIButton.CONTROL_STATE.NORMAL; }
			
		for(int i = 0 ; i < MAX_BUTTON_COUNT ; i++){
			UIButton uiButton = (UIButton)m_btn[i].GetComponent("UIButton");
			uiButton.SetControlState(cs);
		}
	}

	void Awake () {
		transform.localScale = new UnityEngine.Vector3(0.0f, 0.5f, 0.5f);
		m_aniType = AniType.ANI_NONE;
		
		UnityEngine.GameObject go = UnityEngine.GameObject.Find("Main Camera");
		m_gameMgr = (GameMgr)go.GetComponent("GameMgr");

		m_spriteSpeed = (PackedSprite)m_uiSpeed.GetComponent("PackedSprite");
		
		Tools.Activate(transform, false);
	}

	void Update () {
		ShowAni();
	}
	
	public void ShowPopup(){
		Tools.Activate(transform, true);
		
		m_aniType = AniType.ANI_OPEN;
		m_aniStartTime = UnityEngine.Time.time;
		
		// The step is read from GameMgr on every open, so the display matches any change made
		// elsewhere.
		m_speedStep = m_gameMgr.m_speedStep;
		ShowSpeed();

		m_bShow = true;
	}
	
	void ShowSpeed(){
		// The speed step selects the animation, always at frame 0.
		m_spriteSpeed.PlayAnim(m_speedStep, 0);
	}
	
	public void ClosePopup(){		
		if(!m_bShow) { return; }
		m_aniType = AniType.ANI_CLOSE;
		m_aniStartTime = UnityEngine.Time.time;
		m_bShow = false;
	}
	
	public void Resume(){
		if(!m_bShow) { return; }
		
		m_gameMgr.PlaySound(AudioManager.GameSound.GS_BUTTON);
		m_gameMgr.ResumeGame();
		// The game is resumed before the close animation starts; the panel shrinks while play
		// continues.
		ClosePopup();
	}
	
	public void RetryGame(){
		if(!m_bShow) { return; }
		
		m_gameMgr.PlaySound(AudioManager.GameSound.GS_BUTTON);
		m_gameMgr.RetryGame();
		ClosePopup();
	}
	
	public void SpeedUp(){
		if(!m_bShow) { return; }
		
		m_gameMgr.PlaySound(AudioManager.GameSound.GS_BUTTON);
		// The displayed step comes from ChangeSpeed's return value, so any limit applied there is
		// what the sprite shows.
		m_speedStep = m_gameMgr.ChangeSpeed(1); 
		ShowSpeed();
	}
	
	public void SpeedDown(){
		if(!m_bShow) { return; }
		
		m_gameMgr.PlaySound(AudioManager.GameSound.GS_BUTTON);
		m_speedStep = m_gameMgr.ChangeSpeed(-1);
		ShowSpeed();
	}
	
	public void Retire(){
		if(!m_bShow) { return; }
		
		m_gameMgr.PlaySound(AudioManager.GameSound.GS_BUTTON);
		
		// Retire flattens the panel instantly, without the animation, and leaves m_bShow set.
		transform.localScale = new UnityEngine.Vector3(0.0f, 0.0f, 0.0f);
		m_gameMgr.Retire();
	}

	void ShowAni(){
		if(m_aniType == AniType.ANI_NONE) { return; }
		
		float cur = UnityEngine.Time.time;
		float rate = (cur - m_aniStartTime) / ANI_TIME;
		
		UnityEngine.Vector3 v = new UnityEngine.Vector3(0.0f, 0.5f, 0.5f);
		
		// When the animation finishes, the scale snaps to its end value. A close also deactivates
		// the popup, and the animation state resets to none.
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
		
		// Progress 0–1 becomes an x scale of 0–0.5; for a close it runs from 0.5 down to 0.
		rate = 0.5f * rate; 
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

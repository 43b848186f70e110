/// <summary>
/// Runs the game-over popup. The panel opens with a horizontal scale animation, then a "game over"
/// text shrinks into place with a sound, and the buttons appear after a delay. Start finds GameMgr
/// on "Main Camera", zeroes the text's scale and deactivates the popup. ShowPopup reactivates it,
/// hides the button container, stamps m_aniStartTime and arms the sound and button flags. Each
/// frame, Update drives three independent animations from Time.time relative to that stamp.
/// ClosePopup and Retire collapse the panel at once, without animating.
/// </summary>
public class PopupGameOver:UnityEngine.MonoBehaviour {

	/// <summary>
	/// Each animation phase lasts 0.15 seconds.
	/// </summary>
	const float ANI_TIME = 0.15f;
	const float SHOW_BUTTON_TIME = 2.0f;
	const int MAX_BUTTON_COUNT = 2;

	private enum AniType { ANI_NONE, ANI_OPEN, ANI_CLOSE }
	AniType	m_aniType;
	float m_aniStartTime;
	/// <summary>
	/// The text starts at 20 times its size and shrinks to 1.
	/// </summary>
	float MAX_SCALE = 20.0f;
		
	GameMgr	m_gameMgr;
	public UnityEngine.GameObject[] m_btn = new UnityEngine.GameObject[MAX_BUTTON_COUNT];
	public UnityEngine.GameObject m_uiButton;
	public UnityEngine.GameObject m_txtGameOver;
	
	bool m_bNeedSoundEffect;
	bool m_bNeedShowButton;
	
	public bool m_bShow;
	
	/// <summary>
	/// Enable loops over both buttons, so each m_btn entry needs a UIButton component.
	/// </summary>
	public void Enable(bool bEnable){
		UIButton.CONTROL_STATE cs = UIButton.CONTROL_STATE.DISABLED;
		if(bEnable){ cs = UIButton.CONTROL_STATE.NORMAL; }
			
		for(int i = 0 ; i < MAX_BUTTON_COUNT ; i++){
			UIButton uiButton = (UIButton)m_btn[i].GetComponent("UIButton");
			uiButton.SetControlState(cs);
		}
	}

	void Start () {
		// Zero x scale keeps the panel flat until the open animation runs.
		transform.localScale = new UnityEngine.Vector3(0.0f, 0.5f, 0.5f);
		m_aniType = AniType.ANI_NONE;
		
		UnityEngine.GameObject go = UnityEngine.GameObject.Find("Main Camera");
		m_gameMgr = (GameMgr)go.GetComponent("GameMgr");
		
		m_txtGameOver.transform.localScale = new UnityEngine.Vector3(0.0f, 0.0f, 0.0f);
		
		Tools.Activate(transform, false);
	}

	void Update () {
		ShowBGAni();
		ShowTxtAni();
		ShowButtonAni();
	}
	
	public void ShowPopup(){
		Tools.Activate(transform, true);
		// The buttons stay hidden until ShowButtonAni reveals them.
		Tools.Activate(m_uiButton.transform, false);
		
		m_aniType = AniType.ANI_OPEN;
		m_aniStartTime = UnityEngine.Time.time;
		
		// These flags make the sound and the button reveal each happen once per ShowPopup.
		m_bNeedSoundEffect = true;
		m_bNeedShowButton = true;

		m_bShow = true;
	}
	
	public void ClosePopup(){
		// The panel closes instantly here and game UI input is turned back on.
		transform.localScale = new UnityEngine.Vector3(0.0f, 1.0f, 1.0f);
		Tools.Activate(transform, false);
		
		m_gameMgr.EnableUI(true);
		
		m_bShow = false;
	}
	
	public void RetryGame(){
		m_gameMgr.RetryGame();
	}
	
	public void Retire(){
		// Retire flattens the panel but leaves it active.
		transform.localScale = new UnityEngine.Vector3(0.0f, 1.0f, 1.0f);
		
		m_gameMgr.PlaySound(AudioManager.GameSound.GS_BUTTON);
		m_gameMgr.Retire();
	}
	
	void ShowButtonAni(){
		if(!m_bNeedShowButton) {return;}
		
		float cur = UnityEngine.Time.time;
		float time = cur - m_aniStartTime;

		// The buttons appear 2 seconds after ShowPopup.
		if(time < SHOW_BUTTON_TIME) {return;}
		
		Tools.Activate(m_uiButton.transform, true);
		m_bNeedShowButton = false;
	}
	
	void ShowTxtAni(){
		float cur = UnityEngine.Time.time;
		// The text animation starts once the panel finishes: rate is 0 at 0.15 s after ShowPopup
		// and 1 at 0.3 s.
		float rate = (cur - m_aniStartTime - ANI_TIME) / ANI_TIME;
		
		if(rate < 0.0f){ return; }
		
		// The game-over sound plays on the first frame the text animation starts.
		if(m_bNeedSoundEffect) {
			m_gameMgr.PlaySound(AudioManager.GameSound.GS_GAME_OVER);
			m_bNeedSoundEffect = false;
		}
		
		if(rate > 1.0f){
			m_txtGameOver.transform.localScale = new UnityEngine.Vector3(1.0f, 1.0f, 1.0f);
			return;
		}
		
		// Linear shrink; at rate 0.5 the scale is 20 - 0.5 × 19 = 10.5.
		float scale = MAX_SCALE - rate * (MAX_SCALE - 1.0f);
		
		m_txtGameOver.transform.localScale = new UnityEngine.Vector3(scale, scale, 1.0f);
	}
	
	void ShowBGAni(){
		
		if(m_aniType == AniType.ANI_NONE) { return; }
		
		float cur = UnityEngine.Time.time;
		float rate = (cur - m_aniStartTime) / ANI_TIME;
		
		UnityEngine.Vector3 v = new UnityEngine.Vector3(0.0f, 1.0f, 1.0f);
		
		// Past the end, the scale snaps to its final value and the animation stops, so later
		// frames return early.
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
		
		// Halving maps the 0–1 progress onto an x scale of 0–0.5. Example: 0.075 s in gives rate
		// 0.5, so x is 0.25.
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

/*
 * Runs the in-game option popup that changes play speed, with a horizontal open and close
 * animation driven by Update. ShowPopup places the popup in front of the main camera, shows the
 * current speed and takes focus through LobbyMgr. ClosePopup releases focus and starts the closing
 * animation. Both record the animation type and start time, and ShowAni scales the x axis between
 * 0 and 1 over ANI_TIME seconds.
 */
using UnityEngine;

public class PopupGameOption : MonoBehaviour
{
	private const float		ANI_TIME = 0.15f;

	/// <summary>
	/// Counts SpeedUp presses since the last SpeedDown or ClosePopup.
	/// </summary>
	private int				pressCount = 0;
	
	private enum AniType
	{
		ANI_NONE,
		ANI_OPEN,
		ANI_CLOSE,
	}

	private AniType			m_aniType;
	
	private float			m_aniStartTime;
	
	private GameObject		m_mainCamera;
	
	public	GameObject m_goSpeed;
	
	private PackedSprite	m_speed;
	
	public	bool			m_bShow = false;
	
	private Config			m_config;
	
	private LobbyMgr		m_lobbyMgr;
	
	// Use this for initialization
	void Awake ()
	{	
		m_config = Config.instance;

		// The x scale starts at 0, so the popup is collapsed until ShowPopup opens it.
		transform.localScale = new Vector3(0, 1.0f, 1.0f);
		
		m_aniType = AniType.ANI_NONE;
		
		m_mainCamera = GameObject.Find("Main Camera");
		
		m_speed = (PackedSprite)m_goSpeed.GetComponent("PackedSprite");

		m_lobbyMgr = (LobbyMgr)(GameObject.Find("Main Camera").GetComponent("LobbyMgr"));
	}
	
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
		ShowAni();
	}
	
	public void SpeedUp()
	{
		pressCount++;

		// The count rises before the click check, so refused presses also count toward the 7 that
		// turn speed mode on.
		if(pressCount >= 7)
		{
			m_config.m_speedMode = true;
		}
		
		if (!m_lobbyMgr.canClick(gameObject))
		{
			return;
		}
		
		ChangeSpeed(1);
	}
	
	public void SpeedDown()
	{
		pressCount = 0;

		if (!m_lobbyMgr.canClick(gameObject))
		{
			return;
		}
		
		ChangeSpeed(-1);
	}
	
	void ChangeSpeed(int val)
	{
		m_lobbyMgr.PlaySound(LobbySoundManager.LobbySound.LS_SUB);
		
		m_config.ChangeSpeed(val);
	
		m_speed.PlayAnim(m_config.m_speed);
	}
	
	public void ShowPopup()
	{
		m_aniType = AniType.ANI_OPEN;
		
		m_aniStartTime = Time.time;
		
		Vector3 cameraPos = m_mainCamera.transform.localPosition;
		
		transform.position = new Vector3(cameraPos.x, cameraPos.y, cameraPos.z + 1.0f);
		
		m_speed.PlayAnim(m_config.m_speed);
		
		m_bShow = true;

		m_lobbyMgr.SetFocus(gameObject);
	}
	
	public void ClosePopup()
	{
		pressCount = 0;
		
		m_lobbyMgr.PlaySound(LobbySoundManager.LobbySound.LS_CLOSE);
		
		m_aniType = AniType.ANI_CLOSE;
		
		m_aniStartTime = Time.time;
		
		m_bShow = false;

		m_lobbyMgr.ReleaseFocus(gameObject);
	}
	
	void ShowAni()
	{
		if(m_aniType == AniType.ANI_NONE)
		{
			return;
		}
		
		float curTime = Time.time;	
		// Progress as a fraction of ANI_TIME. For example, 0.06 s after the start gives 0.4, so
		// opening draws x scale 0.4 and closing draws 0.6.
		float moveTime = (curTime - m_aniStartTime) / ANI_TIME;
		
		Vector3 scale = new Vector3(0.0f, 1.0f, 1.0f);
		
		// Past the end, the scale snaps to its final value and the type returns to ANI_NONE, which
		// stops further updates.
		if(moveTime > 1.0f)
		{
			switch(m_aniType)
			{
			case AniType.ANI_OPEN:
				scale = new Vector3(1.0f, 1.0f, 1.0f);
				break;
			case AniType.ANI_CLOSE:
				scale = new Vector3(0.0f, 1.0f, 1.0f);
				break;
			}
		
			transform.localScale = scale;
			
			m_aniType = AniType.ANI_NONE;
		}
		else
		{
			moveTime *= 1.0f;
			
			switch(m_aniType)
			{
			case AniType.ANI_OPEN:
				scale = new Vector3(moveTime, 1.0f, 1.0f);
				break;
			case AniType.ANI_CLOSE:
				scale = new Vector3(1.0f - moveTime, 1.0f, 1.0f);
				break;
			}

			transform.localScale = scale;
		}
	}
}

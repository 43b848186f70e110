/*
 * Shows one of eight canned error messages and, on OK, asks whichever screen manager is present to
 * retry. Awake fills the text tables, looks up the managers on the main camera and wires the OK
 * button, then hides. m_bShow tracks visibility so that OK acts only while the popup is shown.
 */
using UnityEngine;

public class PopupError : MonoBehaviour
{
	public GameObject m_goErrMSG;
	public GameObject m_goBtnOK;
	public PackedSprite m_spriteIcon;
	private HSPIntroMgr m_IntroMgr;
	private LobbyMgr m_lobbyMgr;
	private LoadingMgr m_loadingMgr;
	private ResultScript m_resultMgr;
	
	public SpriteText m_uiTitle;
	public SpriteText m_uiContent;

	/// <summary>
	/// True between Show and Hide; gates OnOK and prevents a repeated lobby SetFocus.
	/// </summary>
	private bool m_bShow;

	public string[] m_txtTitles = new string[8];
	public string[] m_txtContents = new string[8];

	void Awake()
	{
		Init();

		InitControl();
		Hide();
	}

	private void InitControl()
	{
		// Each lookup yields null when the camera lacks that component; later null checks use this
		// to choose the retry path.
		m_IntroMgr = GameObject.Find("Main Camera").GetComponent("HSPIntroMgr") as HSPIntroMgr;
		m_lobbyMgr = GameObject.Find("Main Camera").GetComponent("LobbyMgr") as LobbyMgr;
		m_loadingMgr = GameObject.Find("Main Camera").GetComponent("LoadingMgr") as LoadingMgr;
		m_resultMgr = GameObject.Find("Main Camera").GetComponent("ResultScript") as ResultScript;

		UIButton btn = (UIButton)m_goBtnOK.GetComponent("UIButton");
		btn.scriptWithMethodToInvoke = this;
		btn.methodToInvoke = "OnOK";
	}

	public void Show()
	{
		transform.localScale = new Vector3(1, 1, 1);

		Vector3 v = GameObject.Find("Main Camera").transform.position;
		// The popup goes to the camera's z - 1 when a loading manager exists, and to z + 1
		// otherwise.
		if (m_loadingMgr == null)
		{
			transform.position = new Vector3(v.x, v.y, v.z + 1);

		}
		else
		{
			transform.position = new Vector3(v.x, v.y, v.z - 1);
		}

		if (m_lobbyMgr != null)
		{
			// Focus is taken only on the hidden-to-shown transition, matching the single
			// ReleaseFocus in OnOK.
			if (m_bShow == false)
			{
				m_lobbyMgr.SetFocus(gameObject);
			}
			m_bShow = true;
		}
		else
		{
			m_bShow = true;
		}
	}

	public void Hide()
	{
		transform.localScale = new Vector3(0, 1, 1);
		m_bShow = false;
	}

	public void ShowErrorMsg(int errMsg, int scale = 1)
	{
		transform.localScale = new Vector3(scale, scale, scale);

		// errMsg must be 0 to 7; any other value throws IndexOutOfRangeException.
		m_uiTitle.Text = m_txtTitles[errMsg];
		m_uiContent.Text = m_txtContents[errMsg];

		Show();
	}

	public void OnOK()
	{
		if (m_bShow == false)
		{
			return;
		}

		Hide();

		// Retry goes to the first manager found, in the order intro, lobby, loading, result.
		if (m_IntroMgr != null)
		{
			m_IntroMgr.Retry();
		}
		else if (m_lobbyMgr != null)
		{
			m_lobbyMgr.Retry();
			m_lobbyMgr.ReleaseFocus(gameObject);
		}
		else if (m_loadingMgr != null)
		{
			m_loadingMgr.Retry();
		}
		else if (m_resultMgr != null)
		{
			m_resultMgr.RetrySendResult();
		}
	}

	private void Init()
	{
		// 0
		m_txtTitles[0] = "중복";
		m_txtContents[0] = "이메일 정보가 중복되었습니다.\n다른 계정으로 입력하시거나\n기존 계정으로 로그인을 해주세요.";
		
		// 1
		m_txtTitles[1] = "중복";
		m_txtContents[1] = "닉네임 정보가 중복되었습니다.\n다른 계정으로 입력하시거나\n기존 계정으로 로그인을 해주세요.";
		
		// 2
		m_txtTitles[2] = "로그인 실패";
		m_txtContents[2] = "이메일, 암호를 잘못 입력하셨거나\n존재하지 않은 계정입니다.";

		// 3
		m_txtTitles[3] = "네트워크 에러";
		m_txtContents[3] = "네트워크 연결 상태가\n원활하지 않습니다.\nWIFI 및 3G망을 확인하시고\n잠시 후에 다시 시도해 주세요.";
		
		// 4
		m_txtTitles[4] = "구매완료";
		m_txtContents[4] = "구매완료 되었습니다.";
		
		// 5
		m_txtTitles[5] = "등록 안된 이메일";
		m_txtContents[5] = "등록이 안된 이메일입니다.\n다시 확인하시고 접속해 주세요";

		// 7
		m_txtTitles[7] = "이관 실패";
		m_txtContents[7] = "기존 정보를 잘못 입력하셨거나\n존재하지 않은 계정입니다.";

		// 6
		m_txtTitles[6] = "시스템 에러";
		m_txtContents[6] = "예기치 못한 시스템 장애가\n발생했습니다.\n잠시 후에 다시 시도해 주세요.";
	}
}

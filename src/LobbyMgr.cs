using UnityEngine;
using System.Collections;

/// <summary>
/// The Lobby scene's manager on "Main Camera": its popups, the focus that decides which control
/// may take a tap, the button sounds and effect, and the switch between the song list and the Shop.
/// </summary>
public class LobbyMgr : MonoBehaviour
{
	public PopupBuyItem		m_popupBuyItem;
	public GameObject		m_goBG;

	public MusicListMgr		m_musicListMgr;
	public ShopMgr			m_shopMgr;

	public PopupWait		m_popupWait;
	public PopupNotice		m_popupNotice;
	public PopupMoveToShop	m_popupMoveToShop;
	public PopupLogout		m_popupLogout;
	public EffectController	m_effect;
	public LobbySoundManager	m_sound;

	/// <summary>
	/// The popups holding focus, the newest last. With none, the Lobby itself has it.
	/// </summary>
	LayerList		m_focus = new LayerList();

	/// <summary>
	/// The error shown last, so Retry knows what failed.
	/// </summary>
	int				m_lastError = -1;

	void Awake()
	{
		m_focus.Init();
	}

	/// <summary>
	/// The welcome and the banner slide-in show only on the first visit after the intro.
	/// </summary>
	void OnDestroy()
	{
		Config.instance.m_bFirst = false;
	}

	public bool canClick(GameObject go)
	{
		GameObject goTop = m_focus.GetLast();

		if (goTop == null)
			return go == gameObject;

		return goTop == go;
	}

	public void SetFocus(GameObject go)
	{
		m_focus.Remove(go);
		m_focus.Add(go);
	}

	public void ReleaseFocus(GameObject go)
	{
		m_focus.Remove(go);
	}

	public void ShowWait()
	{
		m_popupWait.ShowDlg();
	}

	public void CloseWait()
	{
		m_popupWait.Close();
	}

	public void ShowNotice(string strText)
	{
		m_popupNotice.Show(strText);
	}

	public void ShowError(int errMsg)
	{
		m_lastError = errMsg;

		PopupError popupError = Tools.GetPopupError();
		popupError.ShowErrorMsg(errMsg, 1);
	}

	/// <summary>
	/// Called by PopupError's OK. The Lobby's network error (3) comes from the check-play request,
	/// so that request is sent again; other errors need nothing repeated.
	/// </summary>
	public void Retry()
	{
		int lastError = m_lastError;
		m_lastError = -1;

		if (lastError == GameDefine.ERM_NETWORK)
		{
			Tools.GetPopupStartGame().ShowDlg();
		}
	}

	/// <summary>
	/// 5018 is too few gems and 5019 too little cash: both offer to move to the Shop.
	/// </summary>
	public void ShowNotEnoughMoney(int errCode)
	{
		m_popupMoveToShop.Show();
	}

	public void PlaySound(LobbySoundManager.LobbySound soundID)
	{
		m_sound.PlaySound(soundID);
	}

	public void ShowButtonEffect(GameObject go, float rateX, float rateY)
	{
		m_effect.ani_on(go.transform.position, rateX, rateY);
	}

	/// <summary>
	/// Shows the song list in place of the Shop, refilled for the key just chosen.
	/// </summary>
	public void ShowSelectMusic()
	{
		Tools.Activate(m_shopMgr.transform, false);
		Tools.Activate(m_musicListMgr.transform, true);

		StartCoroutine(UpdateMusicList());
	}

	/// <summary>
	/// Waits a frame so the key popup that called has closed and given the focus back first.
	/// </summary>
	IEnumerator UpdateMusicList()
	{
		yield return null;

		m_musicListMgr.UpdateList();
	}

	public void MoveToShop()
	{
		Tools.Activate(m_musicListMgr.transform, false);
		Tools.Activate(m_shopMgr.transform, true);

		StartCoroutine(ShowShop());
	}

	/// <summary>
	/// Waits a frame so a Shop woken just now has run its Start.
	/// </summary>
	IEnumerator ShowShop()
	{
		yield return null;

		m_shopMgr.ShowShop();
	}

	public void OnLogOut()
	{
		m_popupLogout.Show();
		SetFocus(m_popupLogout.gameObject);
	}
}

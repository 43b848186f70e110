/*
 * Shows the player's current gem and cash balances from MyInfo as two rows of eight digit sprites.
 * The popup is shown and hidden by scaling it between 1 and 0 rather than by deactivating it, so
 * the sprites built in Awake persist. Each ShowPopup call redraws the digits from MyInfo at that
 * moment.
 */
using UnityEngine;
public class PopupRechargeResult : MonoBehaviour 
{
	const int MAX_CIPHER = 8;

	PackedSprite[]				m_numGem = new PackedSprite[MAX_CIPHER];
	PackedSprite[]				m_numCash = new PackedSprite[MAX_CIPHER];
	
	void Awake()
	{
		InitUI();
		Close();
	}

	private void InitUI()
	{
		GameObject	obj;
		GameObject	pref	= (GameObject)Resources.Load("Common/PrefNumDetailSmall", typeof(GameObject));

		for (int i=0; i<MAX_CIPHER; i++)
		{
			obj = (GameObject)Instantiate(pref);
			obj.transform.parent = transform;
			obj.transform.localPosition = new Vector3(0.8f  - 0.09f * i, 0.038f, -0.1f);
			m_numGem[i] = (PackedSprite)obj.GetComponent("PackedSprite");
			// Animation 1 is used for the gem row and 2 for the cash row, the same numbers
			// PopupPlay uses for those currencies.
			m_numGem[i].PlayAnim(1, 0);
			
			obj = (GameObject)Instantiate(pref);
			obj.transform.parent = transform;
			obj.transform.localPosition = new Vector3(0.8f - 0.09f * i, -0.21f, -0.1f);
			m_numCash[i] = (PackedSprite)obj.GetComponent("PackedSprite");
			m_numCash[i].PlayAnim(2, 0);
		}
	}

	private void DrawMyInfo()
	{
		int	cipherMax;
		int	cipherNum;

		MyInfo	myInfo = MyInfo.instance;
		
		cipherMax = Tools.GetMaxCipher(myInfo.m_gem);
		for (int i=0; i<MAX_CIPHER; i++)
		{
			cipherNum = Tools.GetCipherNum(myInfo.m_gem, i);
			m_numGem[i].PlayAnim(1, cipherNum);
			// Digits above GetMaxCipher's index are hidden, so only the balance's used places
			// show.
			if (cipherMax >= i)
				m_numGem[i].Hide(false);
			else
				m_numGem[i].Hide(true);
		}

		cipherMax = Tools.GetMaxCipher(myInfo.m_cash);
		for (int i=0; i<MAX_CIPHER; i++)
		{
			cipherNum = Tools.GetCipherNum(myInfo.m_cash, i);
			m_numCash[i].PlayAnim(2, cipherNum);
			if (cipherMax >= i)
				m_numCash[i].Hide(false);
			else
				m_numCash[i].Hide(true);
		}				
	}	
	
	public void ShowPopup()
	{
		transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
		Vector3	camPos = GameObject.Find( "Main Camera" ).transform.position;
		// z is fixed at -5 rather than taken from the camera.
		transform.position = new Vector3( camPos.x, camPos.y , -5.0f );

		DrawMyInfo();
		
	}
	
	public void OnOK()
	{
		Close();
	}

	private void Close()
	{
		// Zero scale hides the popup while keeping it active.
		transform.localScale = new Vector3(0, 0, 0);
	}
}

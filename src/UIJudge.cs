/*
 * Shows the judgement text and the combo-count digits for each hit. Awake builds one text sprite
 * group and four digit groups under UIGroup, each driven by a UIJudgeEffect that animates and
 * later hides it. ShowJudge restarts the text effect and, except on a miss, lays out the digits of
 * the combo count from left to right without leading zeros.
 */
using UnityEngine;

public class UIJudge : MonoBehaviour {
	const int MAX_CIPHER = 4;
	public const float UI_JUDGE_Z = -10;

	GameObject m_goJudgeTxt;
	UIJudgeEffect m_judgeTxtEffect;
	SpriteGroup m_spJudgeText;

	/// <summary>
	/// ShowJudge walks these from index 3 down to 0.
	/// </summary>
	GameObject[] m_goJudgeNum = new GameObject[MAX_CIPHER];
	UIJudgeEffect[] m_judgeNumEffect = new UIJudgeEffect[MAX_CIPHER];
	SpriteGroup[] m_spJudgeNum = new SpriteGroup[MAX_CIPHER];

	void Awake()
	{
		InitUI ();
	}

	void InitUI()
	{
		Vector3 pos = new Vector3 (0, 0.6f, UI_JUDGE_Z);
		GameObject uiGroup = GameObject.Find ("UIGroup");
		Material mtr = Resources.Load ("Game/Materials/GameEffect/mtrJudgeText") as Material;

		m_spJudgeText = new SpriteGroup ();
		m_spJudgeText.Create (mtr, new Vector2 (126, 40), 1, 3, pos, uiGroup, "JudgeText");

		m_judgeTxtEffect = m_spJudgeText.m_goGroup.AddComponent<UIJudgeEffect> ();
		m_judgeTxtEffect.Init (m_spJudgeText);
		m_judgeTxtEffect.SetPos (pos);

		mtr = Resources.Load ("Game/Materials/GameEffect/mtrJudgeNum") as Material;

		for( int i=0; i < MAX_CIPHER; ++i ) {
			m_spJudgeNum[i] = new SpriteGroup();
			m_spJudgeNum[i].Create( mtr, new Vector2(32, 40), 3, 10, new Vector3( 2.0f - 0.1f*i, 1.123609f, UI_JUDGE_Z), uiGroup, "JudgeNum_" + i );

			m_judgeNumEffect[i] = m_spJudgeNum[i].m_goGroup.AddComponent<UIJudgeEffect>();
			m_judgeNumEffect[i].Init(m_spJudgeNum[i]);
		}
		ClearJudge();
	}

	public void ClearJudge()
	{
		m_spJudgeText.Hide();
		ClearNum ();
	}

	void ClearNum()
	{
		for(int i=0; i < MAX_CIPHER; ++i) {
			m_spJudgeNum[i].Hide();
		}
	}

	public void ShowJudge( int judge, int comboCount )
	{
		switch (judge) {
		case GameDefine.JUDGE_MISS:
			ClearNum ();
			break;
		case GameDefine.JUDGE_JUDGE_0:
		case GameDefine.JUDGE_JUDGE_1:
			break;
		}

		m_judgeTxtEffect.StartAni (judge, -1);
		m_judgeTxtEffect.SetPos (new Vector3(0, 0.6f, UI_JUDGE_Z));

		// A miss shows only the text; ClearNum has already hidden the digits above.
		if(judge == GameDefine.JUDGE_MISS) {
			return;
		}

		int cipher = Tools.GetMaxCipher (comboCount);
		float standardX = 0;

		float margin_x = 0;
		Vector3 pos;

		// Visible digits start at x = -0.1505 * cipher and step 0.31 to the right: with cipher 2
		// they land at -0.301 and 0.009.
		standardX = -0.1505f * cipher;
		bool bVisible = false;
		for(int i=(MAX_CIPHER-1); i >= 0; --i) {
			int digit = Tools.GetCipherNum( comboCount, i );
			// Digits stay hidden until the first non-zero one, so leading zeros never show; if
			// every returned digit is zero, all four stay hidden.
			if(digit != 0) {
				bVisible = true;
			}
			if(!bVisible) {
				m_spJudgeNum[i].Hide();
			} else {
				pos = new Vector3( standardX + margin_x, 0.265f, UI_JUDGE_Z );
				m_judgeNumEffect[i].StartAni(judge, digit);
				m_judgeNumEffect[i].SetPos( pos );
				margin_x += 0.31f;
			}
		}
	}

	void Update()
	{
	}

}

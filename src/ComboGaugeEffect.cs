/*
 * Drives the combo display: four stacked gauge quads whose texture x-offset shows how full each
 * combo step is, plus a step-number sprite, a pop-in multiplier sprite and a tilt banner. Start
 * caches the sprite components and hidden positions. Init must then be called to bind a Combo
 * object and build the gauges; until then Update does nothing. Each frame, Update runs the
 * multiplier pop, times out the tilt banner, and then either plays the reduce animation or redraws
 * the gauges from the combo state. The multiplier pop is timed with Time.time, while the tilt and
 * reduce timers use GameMgr's music time.
 */
using UnityEngine;

public class ComboGaugeEffect : MonoBehaviour {
	const float IMG_W = 2.24f;
	const float IMG_H = 1.51f;

	bool m_bInit = false;
	Combo m_combo;
	PackedSprite m_uiComboSprite;

	public GameObject m_uiComboGaugeBG;
	int m_lastCombo;
	int m_lastComboStep;

	public GameObject m_uiComboStep;
	PackedSprite m_spriteComboStep;

	public GameObject m_uiTilt;
	PackedSprite m_spriteTilt;
	Vector3 m_posTilt;
	Vector3 m_posTiltHide;

	public GameObject m_uiJamComboMulti;
	PackedSprite m_spriteJamComboMulti;

	public GameObject[] m_uiComboGauge3D = new GameObject[4];

	Color[] COLOR_BG = new Color[4];

	bool m_bShowComboAni;
	float m_comboAniStartTime;
	float COMBO_MULTI_ANI_TIME = 1.0f;
	float MAX_COMBO_ANI_SCALE = 1.8f;

	float m_comboReduceAniTime;
	float m_comboReduceAniStartTime;
	bool m_bReduceAni;
	float m_tiltAniStartTime;
	float m_tiltAniTime = 4;
	bool m_bTiltAni;

	GameMgr m_gameMgr;

	// Use this for initialization
	void Start () {
		COLOR_BG [0] = new Color (1.0f, 70.0f / 255.0f, 0, 1.0f);
		COLOR_BG [1] = new Color (248.0f / 255.0f, 0, 1.0f, 1.0f);
		COLOR_BG [2] = new Color (0, 110.0f / 255.0f, 1.0f, 1.0f);
		COLOR_BG [3] = new Color (0, 225.0f / 255.0f, 40.0f / 255.0f, 1.0f);

		m_uiComboSprite = (PackedSprite)m_uiComboGaugeBG.GetComponent( "PackedSprite" );
		m_spriteComboStep = (PackedSprite)m_uiComboStep.GetComponent( "PackedSprite" );
		m_spriteJamComboMulti = (PackedSprite)m_uiJamComboMulti.GetComponent( "PackedSprite" );
		// Zero scale keeps the multiplier sprite invisible until ShowComboMulti starts its pop.
		m_uiJamComboMulti.transform.localScale = new Vector3 (0, 0, 0);
		m_spriteTilt = (PackedSprite)m_uiTilt.GetComponent( "PackedSprite" );
		m_posTilt = m_uiTilt.transform.localPosition;
		// The hide position is the same spot pushed to z -5000, so the banner is hidden by moving
		// it rather than by deactivating it.
		m_posTiltHide = m_posTilt;
		m_posTiltHide.z = -5000;
		m_spriteTilt.PlayAnim (0);

		m_bShowComboAni = false;
		m_bReduceAni = false;
		m_gameMgr = (GameMgr)GameObject.Find ("Main Camera").GetComponent ("GameMgr");
	}
	
	// Update is called once per frame
	void Update () {
		if(!m_bInit) {
			return;
		}

		DrawComboMulti ();
		CheckTiltAni ();

		if(m_bReduceAni) {
			DrawGaugeReducing ();
		} else {
			DrawGauge();
		}
	}

	public void Init( Combo objCombo, PackedSprite spriteBG)
	{
		m_combo = objCombo;
		// -1 makes the first DrawGauge pass redraw, since DrawGauge returns early while the combo
		// count equals m_lastCombo.
		m_lastCombo = -1;
		m_bInit = true;

		// Relies on Start having already cached m_uiComboSprite.
		m_uiComboSprite.PlayAnim (1);
		m_uiComboSprite.PlayAnim (0);

		float offset = GetOffset (0);

		GameObject uiComboGauge;

		for (int i = 0; i < 4; i++) {
			uiComboGauge = (GameObject)Resources.Load ("Game/ComboGauge/Gage_0" + (i+1), typeof(GameObject));
			m_uiComboGauge3D[i] = (GameObject)Instantiate (uiComboGauge);
			m_uiComboGauge3D[i].name = "ComgoGauge_" + i;
			// Each step gets its own prefab, Gage_01 to Gage_04. All four sit at the same x and y,
			// with z stepping from -0.5 to -0.8 to separate the layers.
			m_uiComboGauge3D [i].transform.position = new Vector3 (-1.914574f, 0.8945576f, -0.5f - i * 0.1f);
			// Both assignments give 0.25, the empty-gauge offset, so every gauge starts empty.
			m_uiComboGauge3D[i].renderer.material.mainTextureOffset = new Vector2( 0.25f, 0);
			m_uiComboGauge3D[i].renderer.material.mainTextureOffset = new Vector2 (offset, 0);
		}

		EndTiltAni ();
	}

	/// <summary>
	/// Maps a fill rate to a texture x-offset. The rate is clamped to 0..1; then 0 gives 0.25
	/// (empty), 1 gives -0.26 (full) and 0.5 gives -0.005. Every gauge draw in this class goes
	/// through it.
	/// </summary>
	float GetOffset(float fRate)
	{
		if(0 > fRate) {
			fRate = 0;
		}

		if(1 < fRate) {
			fRate = 1;
		}

		return 0.25f - 0.51f * fRate;
	}

	public void ShowComboMulti(int multi)
	{
		// Multipliers start at 2, so a multi of 2 plays sequence 0, a multi of 3 plays sequence 1,
		// and so on.
		int seq = multi - 2;

		m_spriteJamComboMulti.PlayAnim (seq, 0);

		m_comboAniStartTime = Time.time;
		// Starts squashed flat and 6 wide; DrawComboMulti then eases it to normal size.
		m_uiJamComboMulti.transform.localScale = new Vector3 (6.0f, 0, 1);
		m_bShowComboAni = true;

	}

	void DrawComboMulti()
	{
		if (!m_bShowComboAni) {
			return;
		}

		// The pop lasts one second. In the first 10% x shrinks from 6 and y grows from 0, so at
		// 0.05 s the scale is (3.5, 0.5) and at 0.1 s it reaches (1, 1). It then holds until the
		// second is up and drops to zero scale.
		float curRatio = (Time.time - m_comboAniStartTime) / COMBO_MULTI_ANI_TIME;
		if (curRatio > 1.0f) {
			m_bShowComboAni = false;
			m_uiJamComboMulti.transform.localScale = new Vector3 (0, 0, 0);
			return;
		} else if (curRatio < 0.1f) {
			m_uiJamComboMulti.transform.localScale = new Vector3 (6.0f - 50.0f*curRatio, 10.0f*curRatio, 1);
		} else {
			m_uiJamComboMulti.transform.localScale = new Vector3 (1, 1, 1);
		}
	}

	/// <summary>
	/// Starts draining the current step's gauge over aniTime seconds of music time. Every gauge is
	/// first set empty and the tilt banner hidden; while m_bReduceAni holds, Update skips
	/// DrawGauge.
	/// </summary>
	public void ReduceComboGauge(float aniTime)
	{
		m_comboReduceAniStartTime = m_gameMgr.m_fMusicTime;
		m_comboReduceAniTime = aniTime;
		m_bReduceAni = true;

		m_uiComboSprite.PlayAnim (0);
		float offset = GetOffset (0);

		for (int i = 0; i < 4; i++) {
			m_uiComboGauge3D[i].renderer.material.mainTextureOffset = new Vector2 (offset, 0);
		}

		m_uiComboSprite.PlayAnim (0);
		EndTiltAni ();
	}

	void DrawGaugeReducing()
	{
		float curTime = m_gameMgr.m_fMusicTime;
		// The ratio is flipped so the gauge runs from full to empty. With aniTime 2, after 0.5 s
		// the ratio 0.25 becomes 0.75 and the offset becomes 0.25 - 0.51*0.75 = -0.1325. Only the
		// gauge at index m_comboStep - 1 is drawn.
		float curRatio = (curTime - m_comboReduceAniStartTime) / m_comboReduceAniTime;
		if (curRatio > 1.0f) {
			// Once the drain ends, control returns to DrawGauge, which redraws only when the combo
			// count next differs from m_lastCombo.
			m_bReduceAni = false;
			return;
		}

		curRatio = 1 - curRatio;
		float offset = GetOffset (curRatio);

		m_uiComboGauge3D[m_combo.m_comboStep - 1].renderer.material.mainTextureOffset = new Vector2 (offset, 0);
	}

	public void ShowTiltAni()
	{
		// Moves the banner back to its visible spot and restarts its music-time timer.
		m_bTiltAni = true;
		m_tiltAniStartTime = m_gameMgr.m_fMusicTime;
		m_uiTilt.transform.localPosition = m_posTilt;
	}

	public void EndTiltAni()
	{
		m_bTiltAni = false;
		m_uiTilt.transform.localPosition = m_posTiltHide;
	}

	void CheckTiltAni()
	{
		if(!m_bTiltAni) {
			return;
		}

		float curTime = m_gameMgr.m_fMusicTime;
		// The banner hides once m_tiltAniTime (4) seconds of music time have passed since
		// ShowTiltAni.
		float curRatio = (curTime - m_tiltAniStartTime) / m_tiltAniTime;

		if(curRatio > 1.0f) {
			EndTiltAni();
		}
	}

	/// <summary>
	/// Redraws the gauges only when the combo count has changed since the last pass. Steps below
	/// m_comboStep are drawn full and those from it upward empty, then the gauge at m_comboStep
	/// gets its partial rate from Combo.GetComboRate.
	/// </summary>
	void DrawGauge()
	{
		if (m_lastCombo == m_combo.m_combo) {
			return;
		}

		if (m_lastComboStep != m_combo.m_comboStep) {
			// The step sprite's sequence number is the step value itself.
			m_spriteComboStep.PlayAnim (m_combo.m_comboStep, 0);
		}

		float offset = 0;
		offset = GetOffset (1);

		for(int i=0; i < m_combo.m_comboStep; ++i) {
			m_uiComboGauge3D[i].renderer.material.SetTextureOffset( "_MainTex", new Vector2( offset, 0) );
		}

		offset = GetOffset (0);

		for(int i=m_combo.m_comboStep; i < 4; ++i) {
			m_uiComboGauge3D[i].renderer.material.mainTextureOffset = new Vector2 (offset, 0);
		}

		offset = GetOffset(m_combo.GetComboRate (m_combo.m_comboStep));
		m_uiComboGauge3D[m_combo.m_comboStep].renderer.material.mainTextureOffset = new Vector2 (offset, 0);
	
		// Only a rise to a higher step shows the tilt banner; an equal or lower step does not.
		if (m_lastComboStep < m_combo.m_comboStep) {
			ShowTiltAni();
		}

		if (m_combo.m_comboStep == 3) {
			// Step 3 switches the background sprite to sequence 1; Init and ReduceComboGauge set
			// it back to 0.
			m_uiComboSprite.PlayAnim (1);
		}

		// Recording both values here is what lets the early return and the step checks above
		// compare against this pass.
		m_lastCombo = m_combo.m_combo;
		m_lastComboStep = m_combo.m_comboStep;
	}

	/// <summary>
	/// Removes the four gauge instances made in Init immediately rather than at the end of the
	/// frame.
	/// </summary>
	public void Destroy()
	{
		for(int i=0; i < 4; i++) {
			DestroyImmediate(m_uiComboGauge3D[i], false);
		}
	}
}

/*
 * Controls touch feedback for one key lane. The lane's own sprite is shown or hidden by moving it,
 * and Set spawns two effect sprites under GroupEffect. The note effect is sized and placed by key
 * count and lane index, while the empty-touch effect is parked at z -1000 until StartEffect moves
 * it to the touch point. Set must run first, since it caches the transform and positions that
 * StartEffect and EndRailEffect use.
 */
using UnityEngine;

public class RailLightEffect : MonoBehaviour {
	enum AnimationType {
		AT_NONE = 0,
		AT_INCREASE,
		AT_DECREASE
	};

	const float INCREASE_TIME = 0.5f;
	const float DECREASE_TIME = 0.3f;
	const float EFFECT_LAYER_Z = -7.0f;

	float m_aniStartTime = 0;
	GameObject m_effectObj;
	PackedSprite m_effectSprite;
	GameObject m_effectDObj;
	PackedSprite m_effectDSprite;

	Vector3 m_posEffect_0;
	Vector3 m_posEffect_1 = new Vector3 (0, 0, -100);
	bool m_bInit = false;
	SimpleSprite m_sprite;

	Vector3 m_posTouched;

	float m_fEffectScale;
	Transform m_transform;
	public bool m_bOn;
	Vector3 m_pos;
	Vector3 m_posHide;

	public void Set(SimpleSprite sprite, int maxKey, int keySeq)
	{
		m_sprite = sprite;
		m_bInit = true;

		m_transform = transform;

		GameObject effObj;
		// Both spawned effects are parented to the scene's GroupEffect object.
		GameObject groupEff = GameObject.Find ("GroupEffect");

		effObj = (GameObject)Resources.Load ("Note_FX/Note_FX_v5", typeof(GameObject));
		m_effectObj = (GameObject)Instantiate (effObj);
		m_effectObj.transform.position = new Vector3 (0, 0, EFFECT_LAYER_Z);
		m_effectObj.name = "NoteEffect_" + keySeq;
		m_effectObj.transform.parent = groupEff.transform;
		m_effectSprite = (PackedSprite)m_effectObj.GetComponent ("PackedSprite");

		effObj = (GameObject)Resources.Load ("Game/Prefabs/Effect/PrefNoteEmptyEffect", typeof(GameObject));
		m_effectDObj = (GameObject)Instantiate (effObj);
		m_effectDObj.name = "NoteEffect_d_" + keySeq;
		m_effectDObj.transform.parent = groupEff.transform;
		m_effectDObj.transform.position = new Vector3( 0, 0, -1000);
		m_effectDSprite = (PackedSprite)m_effectDObj.GetComponent( "PackedSprite" );

		m_fEffectScale = 2;

		// Two keys use a scale of 2, and four or five keys use 1.55; any other key count keeps the
		// default of 2.
		switch( maxKey ) {
		case 2:
			m_fEffectScale = 2.0f;
			break;
		case 4:
			m_fEffectScale = 1.55f;
			break;
		case 5:
			m_fEffectScale = 1.55f;
			break;
		}

		m_effectSprite.SetSize (m_effectSprite.width * m_fEffectScale, m_effectSprite.height * m_fEffectScale);

		// Lane x positions mirror around 0, all at y -1.1209. A keySeq with no case for the key
		// count leaves m_posEffect_0 at (0, 0, 0).
		switch (maxKey) {
		case 2:
			switch (keySeq) {
			case 0:
				m_posEffect_0 = new Vector3 (-1.2556f, -1.1209f, EFFECT_LAYER_Z);
				break;
			case 1:
				m_posEffect_0 = new Vector3 (1.2556f, -1.1209f, EFFECT_LAYER_Z);
				break;
			}
			break;
		case 4:
			switch (keySeq) {
			case 0:
				m_posEffect_0 = new Vector3 (-1.831f, -1.1209f, EFFECT_LAYER_Z);
				break;
			case 1:
				m_posEffect_0 = new Vector3 (-0.6225f, -1.1209f, EFFECT_LAYER_Z);
				break;
			case 2:
				m_posEffect_0 = new Vector3 (0.6225f, -1.1209f, EFFECT_LAYER_Z);
				break;
			case 3:	
				m_posEffect_0 = new Vector3 (1.831f, -1.1209f, EFFECT_LAYER_Z);
				break;
			}
			break;
		case 5:
			switch (keySeq) {
			case 0:
				m_posEffect_0 = new Vector3 (-1.96f, -1.1209f, EFFECT_LAYER_Z);
				break;
			case 1:
				m_posEffect_0 = new Vector3 (-0.991f, -1.1209f, EFFECT_LAYER_Z);
				break;
			case 2:
				m_posEffect_0 = new Vector3 (0, -1.1209f, EFFECT_LAYER_Z);
				break;
			case 3:	
				m_posEffect_0 = new Vector3 (0.991f, -1.1209f, EFFECT_LAYER_Z);
				break;
			case 4:
				m_posEffect_0 = new Vector3 (1.96f, -1.1209f, EFFECT_LAYER_Z);
				break;
			}
			break;
		}

		m_posEffect_1 = new Vector3 (m_posEffect_0.x, m_posEffect_0.y, EFFECT_LAYER_Z);
		// Uses localPosition, so these lane coordinates are relative to GroupEffect.
		m_effectObj.transform.localPosition = m_posEffect_1;

		m_pos = transform.localPosition;
		m_posHide = m_pos;
		// A hidden lane keeps its x and y and only moves to z -5000.
		m_posHide.z = -5000;

		// m_bOn is set true first so that EndRailEffect's guard passes and the lane actually
		// starts hidden.
		m_bOn = true;
		EndRailEffect();
		m_effectSprite.PlayAnim (0);
		m_effectDSprite.PlayAnim (0);
	}

	/// <summary>
	/// Shows the lane again. With bEffect, the note effect replays from sequence 0 where it is;
	/// otherwise the empty effect jumps to EventHandler.m_pos at the effect layer depth and replays
	/// there.
	/// </summary>
	public void StartEffect(int noteType, bool bEffect)
	{
		m_transform.localPosition = m_pos;
		m_bOn = true;

		if (bEffect) {
			if(noteType == 0) {
				m_effectSprite.PlayAnim( 0);
			} else {
				m_effectSprite.PlayAnim( 0);
			}
		} else {
			m_posTouched = new Vector3(EventHandler.m_pos.x, EventHandler.m_pos.y, EFFECT_LAYER_Z);
			m_effectDObj.transform.position = m_posTouched;
			m_effectDSprite.PlayAnim( 0);
		}
	}

	/// <summary>
	/// The m_bOn check means only the first call moves the lane away; repeated calls do nothing.
	/// </summary>
	public void EndRailEffect()
	{
		if (m_bOn) {
			m_bOn = false;
			m_transform.localPosition = m_posHide;
		}
	}
}

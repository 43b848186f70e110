/*
 * Slides a welcome banner down, holds it and slides it back up, then destroys it. When
 * Config.m_bFirst is false, the banner is destroyed at once in Awake. Update runs one step of a
 * state machine each frame, and SetState restarts the timer that each step measures its progress
 * against.
 */
using UnityEngine;

public class WelcomeMgr : MonoBehaviour {
	enum ANI_STATE {
		AS_NONE		= -1,
		AS_DOWN		=  0,
		AS_STAY		=  1,
		AS_UP		=  2,
		AS_FINISH	=  3};
	MyInfo		m_myInfo;
	float 		m_startTime;
	ANI_STATE	m_state;
	Config		m_config;
	float		ANI_MOVE_TIME	=  1.0f;
	float		ANI_STAY_TIME	=  2.0f;
	float		UPPER_Y			=  1.85f;
	float		LOWER_Y			=  1.32f;
	
	void Awake() {
		m_config		= Config.instance;

		if(!m_config.m_bFirst) {
			Finish();
		}
	}


	// Use this for initialization
	void Start () {
		m_myInfo		= MyInfo.instance;
		m_startTime		= 0.0f;
		m_state			= ANI_STATE.AS_NONE;
		ShowWelcome();
	}
	
	// Update is called once per frame
	void Update () {
		float curTime = Time.time;

		if(m_state == ANI_STATE.AS_NONE)
			return;
		
		switch(m_state) {
		case ANI_STATE.AS_DOWN:		AniDown	(curTime);	break;
		case ANI_STATE.AS_STAY:		AniStay	(curTime);	break;
		case ANI_STATE.AS_UP:		AniUp	(curTime);	break;
		case ANI_STATE.AS_FINISH:	Finish	();			break;				
		}
	}

	void ShowWelcome() {
		Component[] comps = gameObject.transform.GetComponentsInChildren(typeof(SpriteText),false);
		// Only the first SpriteText found among the children gets the greeting, and with none the
		// text step is skipped.
		if(comps.Length  > 0) {
			SpriteText txt		= (SpriteText)comps[0];
			txt.Text			= m_myInfo.m_val[1] + " 님 환영합니다.";
		}

		SetState(ANI_STATE.AS_DOWN);
	}
		
	void SetState(ANI_STATE state) {
		m_state			= state;
		m_startTime		= Time.time;
	}

	void AniDown(float curTime) {
		// Example: half a second in, rate is 0.5 and y is 1.85 + (1.32 - 1.85) * 0.5 = 1.585.
		float rate			= (curTime - m_startTime) / ANI_MOVE_TIME;
		// Snaps to LOWER_Y, since the last frame's rate can pass 1.
		if(rate > 1) {
			SetState(ANI_STATE.AS_STAY);
			transform.localPosition = new Vector3(0,LOWER_Y,-20);
			return;
		}
		float curPos		= UPPER_Y + (LOWER_Y - UPPER_Y) * rate;
		transform.localPosition = new Vector3(0,curPos,-20);
	}

	/// <summary>
	/// The banner does not move here, and after two seconds the upward slide starts.
	/// </summary>
	void AniStay(float curTime) {
		float rate			= (curTime - m_startTime) / ANI_STAY_TIME;
		if(rate > 1) {
			SetState(ANI_STATE.AS_UP);
			return;
		}
	}

	void AniUp(float curTime) {
		float rate			= (curTime - m_startTime) / ANI_MOVE_TIME;
		// No final snap is needed, since the next frame destroys the object in Finish.
		if(rate > 1) {
			SetState(ANI_STATE.AS_FINISH);
			return;
		}
		float curPos		= LOWER_Y + (UPPER_Y - LOWER_Y) * rate;
		transform.localPosition = new Vector3(0,curPos,-20);
	}

	void Finish() {

		DestroyImmediate(gameObject);
	}
}

/*
 * Shows banner textures from the shared GameDefine.g_textureBanner array on an ad object, and on a
 * first run slides the object in from the left. NextBanner, PrevBanner and ChangeBanner move
 * m_curBannerSeq around the array with wraparound, skipping null slots, then rebind the texture
 * and resize the sprite. Update polls Ani every frame, which reads the timing that StartAni
 * stores.
 */
using UnityEngine;

public class ADMgr : MonoBehaviour {
	
	public GameObject		m_goAD;
	public SimpleSprite		m_spriteAD;

	/// <summary>
	/// The slide lasts ANI_TIME seconds and moves along x only, from POS_START to POS_END in local
	/// space.
	/// </summary>
	float					ANI_TIME = 0.25f;
	Vector3					POS_START = new Vector3( -6.5f, 0, 0 );
	Vector3					POS_END = new Vector3( -3.39f, 0, 0 );

	Config					m_config;
	float					m_aniStartTime;
	bool					m_bAni;
	int						m_curBannerSeq;
	// Use this for initialization
	void Start () {
		m_config = Config.instance;
		
		// The first banner loaded is shown (ChangeBanner steps from -1 past missing slots).
		m_curBannerSeq = -1;
		ChangeBanner();
		if ( m_config.m_bFirst )
			StartAni();
	}
	
	// Update is called once per frame
	void Update () {
		Ani();
	}
	void StartAni() {
		transform.localPosition = POS_START;
		// The slide is held for half a second, because Ani returns early until Time.time reaches
		// this start.
		m_aniStartTime = Time.time + 0.5f;
		m_bAni = true;
	}
	
	void Ani() {
		if ( !m_bAni )
			return;
		float now = Time.time;
		if ( m_aniStartTime > now )
			return;
		// Once the slide time has passed, the position is set exactly to POS_END and the animation
		// stops.
		if ( m_aniStartTime + ANI_TIME < now ) {
			m_bAni = false;
			transform.localPosition = POS_END;
			return;
		}
		
		// The blend is linear: 0.125 s into the slide, aniDelta is 0.5 and x is -6.5*0.5 +
		// -3.39*0.5 = -4.945.
		float aniDelta = (now-m_aniStartTime)/ANI_TIME;
		transform.localPosition = POS_START * (1-aniDelta)  + POS_END * (aniDelta);
	}
	
	
	public void NextBanner() {
		// The loop wraps at MAX_BANNER_COUNT and skips null slots; with every slot null there is nothing to show.
		if ( System.Array.TrueForAll( GameDefine.g_textureBanner, t => t == null ) ) return;
		do {
			m_curBannerSeq++;
			if ( m_curBannerSeq == GameDefine.MAX_BANNER_COUNT )
				m_curBannerSeq = 0;
		} while ( GameDefine.g_textureBanner[m_curBannerSeq] == null );
		
		
		m_goAD.renderer.material.mainTexture = GameDefine.g_textureBanner[m_curBannerSeq];
		// The sprite region spans the full texture width, from row height-1 to height, and is set
		// up at a fixed 2.59 by 2.52 size.
		Vector2 top_left = new Vector2( 0, GameDefine.g_textureBanner[m_curBannerSeq].height-1 );
		Vector2 bottom_right = new Vector2( GameDefine.g_textureBanner[m_curBannerSeq].width, GameDefine.g_textureBanner[m_curBannerSeq].height );
		m_spriteAD.Setup(2.59f, 2.52f, top_left, bottom_right );
	}
	
	public void PrevBanner() {
		// This walks backwards and wraps to the last slot, skipping null slots as NextBanner does.
		if ( System.Array.TrueForAll( GameDefine.g_textureBanner, t => t == null ) ) return;
		do {
			m_curBannerSeq--;
			if ( m_curBannerSeq < 0 )
				m_curBannerSeq = GameDefine.MAX_BANNER_COUNT-1;
		} while ( GameDefine.g_textureBanner[m_curBannerSeq] == null );
		
		
		m_goAD.renderer.material.mainTexture = GameDefine.g_textureBanner[m_curBannerSeq];
		Vector2 top_left = new Vector2( 0, GameDefine.g_textureBanner[m_curBannerSeq].height-1 );
		Vector2 bottom_right = new Vector2( GameDefine.g_textureBanner[m_curBannerSeq].width, GameDefine.g_textureBanner[m_curBannerSeq].height );
		m_spriteAD.Setup(2.59f, 2.52f, top_left, bottom_right );
	}
	
	public void ChangeBanner() {
		if ( System.Array.TrueForAll( GameDefine.g_textureBanner, t => t == null ) ) return;
		// This steps forward like NextBanner. From the -1 set in Start, the first pass lands on
		// slot 0 or the next non-null slot.
		do {
			m_curBannerSeq++;
			if ( m_curBannerSeq == GameDefine.MAX_BANNER_COUNT )
				m_curBannerSeq = 0;
		} while ( GameDefine.g_textureBanner[m_curBannerSeq] == null );
		
		m_goAD.renderer.material.mainTexture = GameDefine.g_textureBanner[m_curBannerSeq];
		Vector2 top_left = new Vector2( 0, GameDefine.g_textureBanner[m_curBannerSeq].height-1 );
		Vector2 bottom_right = new Vector2( GameDefine.g_textureBanner[m_curBannerSeq].width, GameDefine.g_textureBanner[m_curBannerSeq].height );
		m_spriteAD.Setup(2.59f, 2.52f, top_left, bottom_right );
	}
}

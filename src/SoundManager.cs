/*
 * Loads a fixed set of game sounds on Awake and plays clips through temporary GameObjects that
 * each carry one AudioSource. PlaySound looks up a clip by its GameSound value and plays it at a
 * fixed point. The Play overloads fill in a volume and pitch of 1 and end in one of two workers:
 * one follows a Transform, the other stays at a world point. Each sound object is destroyed after
 * the clip's length.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour {
	public enum GameSound {
		GS_BUTTON = 0,
		GS_COMBO_0,
		GS_COMBO_1,
		GS_COMBO_2,
		GS_COMBO_ACTIVE,
		GS_GAME_OVER,
		GS_RESULT_SCORE,
		GS_RESULT_RANK,
		MAX_GAME_SOUND
	};

	/// <summary>
	/// Indexed directly by GameSound values, so the load order in InitSound must match the enum
	/// order.
	/// </summary>
	AudioClip[] m_soundClip = new AudioClip[(int)GameSound.MAX_GAME_SOUND];
	Vector3 m_emitter = new Vector3(0, 0, -10 );

	public void Awake()
	{
		InitSound();
	}

	void InitSound()
	{
		m_soundClip [0] = new AudioClip ();
		m_soundClip [0] = Resources.Load ("Sound/button") as AudioClip;

		// Slots 1 to 3 hold combo_1 to combo_3, which line up with GS_COMBO_0 to GS_COMBO_2.
		m_soundClip [1] = new AudioClip ();
		m_soundClip [1] = Resources.Load ("Sound/combo_1") as AudioClip;

		m_soundClip [2] = new AudioClip ();
		m_soundClip [2] = Resources.Load ("Sound/combo_2") as AudioClip;

		m_soundClip [3] = new AudioClip ();
		m_soundClip [3] = Resources.Load ("Sound/combo_3") as AudioClip;

		m_soundClip [4] = new AudioClip ();
		m_soundClip [4] = Resources.Load ("Sound/combo_active") as AudioClip;

		m_soundClip [5] = new AudioClip ();
		m_soundClip [5] = Resources.Load ("Sound/gameover") as AudioClip;

		m_soundClip [6] = new AudioClip ();
		m_soundClip [6] = Resources.Load ("Sound/result_score") as AudioClip;

		m_soundClip [7] = new AudioClip ();
		m_soundClip [7] = Resources.Load ("Sound/result_rank") as AudioClip;
	}

	public void PlaySound( GameSound soundID )
	{
		// Always plays from the fixed emitter point (0, 0, -10) at full volume and normal pitch.
		Play ( m_soundClip[(int)soundID], m_emitter );
	}

	public AudioSource Play(AudioClip clip, Transform emitter)
	{
		return Play(clip, emitter, 1.0f, 1.0f);
	}

	public AudioSource Play(AudioClip clip, Transform emitter, float volume)
	{
		return Play(clip, emitter, volume, 1.0f);
	}

	public AudioSource Play(AudioClip clip, Transform emitter, float volume, float pitch)
	{
		// 오디오 소스 인스턴스를 만들고, 그 오브젝트가 언제든지 파괴될 수 있도록 셋업
		GameObject soundGameObject = new GameObject("Audio: " + clip.name);
		soundGameObject.transform.position = emitter.position;
		// Parenting makes the sound follow the emitter, and the sound object goes away with the
		// emitter if the emitter is destroyed first.
		soundGameObject.transform.parent = emitter;
		AudioSource aSource = soundGameObject.AddComponent<AudioSource>();
		aSource.clip = clip;
		aSource.volume = volume;
		aSource.pitch = pitch;
		aSource.Play();
		// Timed by clip.length alone; the returned AudioSource stays usable only until then.
		Destroy(soundGameObject, clip.length);
		
		return aSource;
	}

	public AudioSource Play(AudioClip clip, Vector3 point)
	{
		return Play (clip, point, 1.0f, 1.0f);
	}

	public AudioSource Play(AudioClip clip, Vector3 point, float volume)
	{
		return Play (clip, point, volume, 1.0f);
	}

	public AudioSource Play(AudioClip clip, Vector3 point, float volume, float pitch)
	{
		// 오디오 소스 인스턴스를 만들고, 그 오브젝트가 언제든지 파괴될 수 있도록 셋업
		GameObject soundGameObject = new GameObject("Audio: " + clip.name);
		soundGameObject.transform.position = point;
		AudioSource aSource = soundGameObject.AddComponent<AudioSource>();
		aSource.clip = clip;
		aSource.volume = volume;
		aSource.pitch = pitch;
		aSource.Play();
		Destroy(soundGameObject, clip.length);
		
		return aSource;
	}
}

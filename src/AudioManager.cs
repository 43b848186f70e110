/*
 * Plays the game's sound effects through Unity AudioSource components. Awake loads each GameSound
 * clip from Resources into an array indexed by the enum, then creates one shared "Audio" object
 * with a single source. PlaySound looks up a clip by ID and passes it to the Vector3 overloads.
 * Those overloads reuse the shared source, so a new sound cuts off the one still playing. The
 * Transform overloads instead build a temporary child object with its own source that destroys
 * itself when the clip ends, so those sounds can overlap.
 */
using UnityEngine;


public class AudioManager : MonoBehaviour 
{
    /// <summary>
    /// MAX_GAME_SOUND is a count, not a sound: it sizes the clip array, so new sounds have to be
    /// added before it.
    /// </summary>
    public enum GameSound { GS_BUTTON = 0, GS_COMBO_0, GS_COMBO_1, GS_COMBO_2, GS_COMBO_ACTIVE, GS_GAME_OVER, GS_RESULT_SCORE, GS_RESULT_RANK, MAX_GAME_SOUND };

    private GameObject m_go;
    private AudioSource m_audioSource;

    AudioClip[] m_gameSoundClip = new AudioClip[(int)GameSound.MAX_GAME_SOUND];

    /// <summary>
    /// PlaySound always plays at this fixed point through the shared source.
    /// </summary>
    Vector3 m_emitter = new Vector3(0, 0, -10);

    public void Awake()
    {
        InitSound();

        m_go = new GameObject("Audio");
        m_audioSource = m_go.AddComponent<AudioSource>();
    }

	// Update is called once per frame
	void Update ()
    {
    }

    private void InitSound()
    {
        m_gameSoundClip[(int)GameSound.GS_BUTTON] = new AudioClip();
        // Resources paths are relative to a Resources folder and carry no file extension.
        m_gameSoundClip[(int)GameSound.GS_BUTTON] = Resources.Load("Sound/button") as AudioClip;

        m_gameSoundClip[(int)GameSound.GS_COMBO_0] = new AudioClip();
        m_gameSoundClip[(int)GameSound.GS_COMBO_0] = Resources.Load("Sound/combo_1") as AudioClip;

        m_gameSoundClip[(int)GameSound.GS_COMBO_1] = new AudioClip();
        m_gameSoundClip[(int)GameSound.GS_COMBO_1] = Resources.Load("Sound/combo_2") as AudioClip;

        m_gameSoundClip[(int)GameSound.GS_COMBO_2] = new AudioClip();
        m_gameSoundClip[(int)GameSound.GS_COMBO_2] = Resources.Load("Sound/combo_3") as AudioClip;

        m_gameSoundClip[(int)GameSound.GS_COMBO_ACTIVE] = new AudioClip();
        m_gameSoundClip[(int)GameSound.GS_COMBO_ACTIVE] = Resources.Load("Sound/combo_active") as AudioClip;

        m_gameSoundClip[(int)GameSound.GS_GAME_OVER] = new AudioClip();
        m_gameSoundClip[(int)GameSound.GS_GAME_OVER] = Resources.Load("Sound/gameover") as AudioClip;

        m_gameSoundClip[(int)GameSound.GS_RESULT_SCORE] = new AudioClip();
        m_gameSoundClip[(int)GameSound.GS_RESULT_SCORE] = Resources.Load("Sound/result_score") as AudioClip;

        m_gameSoundClip[(int)GameSound.GS_RESULT_RANK] = new AudioClip();
        m_gameSoundClip[(int)GameSound.GS_RESULT_RANK] = Resources.Load("Sound/result_rank") as AudioClip;
    }

    public void PlaySound(GameSound soundID) 
	{
		Play(m_gameSoundClip[(int)soundID], m_emitter);
    }

    public AudioSource Play(AudioClip clip, Transform emitter)
    {
        return Play(clip, emitter, 1f, 1f);
    }

    public AudioSource Play(AudioClip clip, Transform emitter, float volume)
    {
        return Play(clip, emitter, volume, 1f);
    }

    public AudioSource Play(AudioClip clip, Transform emitter, float volume, float pitch)
    {
        // The object is named after the clip and parented to the emitter, so it follows the
        // emitter while it plays.
        GameObject go = new GameObject("Audio: " + clip.name);
        go.transform.position = emitter.position;
        go.transform.parent = emitter;
        AudioSource source = go.AddComponent<AudioSource>();

        source.clip = clip;
        source.volume = volume;
        source.pitch = pitch;
        source.Play();
        // The object is removed after clip.length seconds, so the returned source is only usable
        // until then.
        Object.Destroy(go, clip.length);
        return source;
    }

    public AudioSource Play(AudioClip clip, Vector3 point)
    {
        return Play(clip, point, 1, 1);
    }

    public AudioSource Play(AudioClip clip, Vector3 point, float volume)
    {
        return Play(clip, point, volume, 1);
    }

    public AudioSource Play(AudioClip clip, Vector3 point, float volume, float pitch)
    {
        // Moving the shared object and swapping its clip interrupts whatever it was playing; every
        // call returns this same AudioSource.
        m_go.transform.position = point;
        m_audioSource.clip = clip;
        m_audioSource.volume = volume;
        m_audioSource.pitch = pitch;
        m_audioSource.Play();

        return m_audioSource;
    }

    public void Destroy()
    {
    }
}

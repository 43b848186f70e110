using UnityEngine;

/// <summary>
/// Plays the Lobby's button sounds through one AudioSource, unless sound is off in the options.
/// </summary>
public class LobbySoundManager : MonoBehaviour
{
	public enum LobbySound { LS_MAIN = 0, LS_SUB, LS_CLOSE, MAX_LOBBY_SOUND };

	static string[] SOUND_FILE = { "Sound/lobby_main", "Sound/lobby_sub", "Sound/lobby_close" };

	AudioClip[] m_soundClip = new AudioClip[(int)LobbySound.MAX_LOBBY_SOUND];

	AudioSource m_audioSource;

	void Awake()
	{
		for (int i = 0; i < (int)LobbySound.MAX_LOBBY_SOUND; i++)
		{
			m_soundClip[i] = Resources.Load(SOUND_FILE[i]) as AudioClip;
		}

		m_audioSource = gameObject.AddComponent<AudioSource>();
	}

	public void PlaySound(LobbySound soundID)
	{
		if (Config.instance.m_sound != 1)
			return;

		m_audioSource.clip = m_soundClip[(int)soundID];
		m_audioSource.Play();
	}
}

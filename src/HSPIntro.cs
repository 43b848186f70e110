/*
 * Splash timer: once more than SHOW_TIME seconds have passed since Awake, it loads the Intro scene
 * a single time, and m_bNeedUpdate stops further load calls while the load is pending.
 */
using UnityEngine;

public class HSPIntro : MonoBehaviour
{
    const float SHOW_TIME = 1f;

	private float m_startTime;

    private bool m_bNeedUpdate = true;

    void Awake()
    {
         m_startTime = Time.time;
    }

	void Update ()
    {         
        if (!m_bNeedUpdate)
            return;
        
        float time = Time.time - m_startTime;

        if (time > SHOW_TIME)
        {
            m_bNeedUpdate = false;
            Application.LoadLevel("Intro");
        }
    }
}

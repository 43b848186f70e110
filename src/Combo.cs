/*
 * Tracks a note combo against three cumulative thresholds set from the song's note count,
 * reporting the stage reached and how full each stage bar is. StartComboMulti turns the current
 * stage into a multiplier that freezes AddCombo. CheckComboMulti polls GameMgr music time and,
 * after ten seconds, resets the multiplier and the combo. Init must run first because it supplies
 * the GameMgr.
 */
using UnityEngine;

public class Combo {

    private GameMgr m_gameMgr;

    public int m_combo;
    public int m_comboStep;
    public int[] m_maxCombo = new int[3];
    public bool[] m_comboFull = new bool[3];

    public float m_comboMultiStartTime;
    public int m_comboMulti = 1;
    public float COMBO_MULTI_TIME = 10.0f;

    public void Init(int maxNoteCount, GameMgr gameMgr)
    {
        m_gameMgr = gameMgr;

        for (int i = 0; i < 3; ++i)
        {
            m_maxCombo[i] = 0;
            m_comboFull[i] = false;
        }

        // Thresholds are cumulative, about 11%, 23% and 36% of the notes, truncated: 130 notes
        // give 14, 29 and 45.
        m_maxCombo[0] = (int)(maxNoteCount * 0.11f);
        m_maxCombo[1] = (int)(m_maxCombo[0] + maxNoteCount * 0.12f);
        m_maxCombo[2] = (int)(m_maxCombo[1] + maxNoteCount * 0.13f);

        ClearCombo();
        m_comboMulti = 1;
    }

    public void ClearCombo() 
    {
        m_combo = 0;
        checkCombo();
    }

    public void AddCombo() 
    {
        if (m_comboMulti > 1)
        {
            return;
        }

		m_combo++;

        if (m_combo > m_maxCombo[2])
        {
            m_combo = m_maxCombo[2];
        }

        checkCombo();
    }

    public float GetComboRate(int seq)
    {
        if (seq > 2)
        {
            return 0;
        }

        float rate = 0;

        if (seq == 0)
        {
            rate = (float)m_combo / m_maxCombo[0];
        }
        else if (m_comboFull[seq - 1])
        {
            // Fraction of the current stage's span: combo 20 with thresholds 14 and 29 gives (20 -
            // 14) / (29 - 14) = 0.4.
            rate = (float)(m_combo - m_maxCombo[seq - 1]) / (m_maxCombo[seq] - m_maxCombo[seq - 1]);
        }

        return rate;
    }

    public void checkCombo()
    {
        int nStep = 3;

        // Walking down from the top stage leaves nStep at the lowest unreached stage, or 3 when
        // all are reached: thresholds 14, 29, 45 with combo 20 fill only stage 0, so nStep is 1.
        for (int i = 2; i >= 0; --i)
        {
            if (m_maxCombo[i] > m_combo)
            {
                m_comboFull[i] = false;
                nStep = i;
            }
            else
            {
                m_comboFull[i] = true;
            }
        }

        m_comboStep = nStep;
    }

    public int GetFullComboCount()
    {
        int count = 0;

        for (int i = 0; i < 3; ++i)
        {
            if (m_comboFull[i] == true)
            {
                ++count;
            }
        }

        return count;
    }

    public void StartComboMulti()
    {
        m_comboMultiStartTime = m_gameMgr.m_fMusicTime;
        // Stage 0 gives a multiplier of 1, which CheckComboMulti and AddCombo treat as inactive.
        m_comboMulti = m_comboStep + 1;
    }
    
    public void CheckComboMulti()
    {
        if (m_comboMulti == 1)
        {
            return;
        }

        float passedTime = m_gameMgr.m_fMusicTime - m_comboMultiStartTime;

        if (passedTime > COMBO_MULTI_TIME)
        {
            m_comboMulti = 1;
            ClearCombo();
            return;
        }
    }
}

/*
 * Turns touches, the Android back key and device shakes into GameMgr calls each frame. Start
 * measures the screen against a 1024x600 reference layout, and every touch is mapped into that
 * layout, y flipped, to be tested against GameMgr's pause, combo and note-button rectangles. Two
 * per-frame arrays track which buttons are held, and after the touch loop any button not held is
 * released.
 */
using UnityEngine;

public class EventHandler : MonoBehaviour {
    private GameMgr m_gameMgr;
    private Vector3 m_resolutionStandard;
    private Vector3 m_resolutionThis;
    private Vector3 m_resolutionRate;
    public static Vector3 m_pos;
    private Config m_config;

    private void ResetControlState() {

    }

    void Start () {
        this.m_resolutionStandard = new Vector3(1024, 600, 1);
        this.m_resolutionThis = new Vector3(Screen.width, Screen.height, 1);
        // Scales real pixels to the reference layout, e.g. a 2048x1200 screen gives a rate of
        // (0.5, 0.5).
        this.m_resolutionRate = new Vector3(this.m_resolutionStandard.x / this.m_resolutionThis.x, this.m_resolutionStandard.y / this.m_resolutionThis.y, 1);
        this.m_gameMgr = (GameMgr)GameObject.Find("Main Camera").GetComponent("GameMgr");
        this.ResetControlState();
        this.m_config = Config.instance;
    }

    private Vector3 GetOriginPos(Vector3 absolutePos) {
        // Touch y counts from the bottom, the layout's from the top, e.g. on 2048x1200 a touch at
        // (400, 1000) maps to (200, 100).
        return new Vector3(absolutePos.x * this.m_resolutionRate.x, (this.m_resolutionThis.y - absolutePos.y) * this.m_resolutionRate.y, 1f);
    }

    private Vector3 GetScreenPos(Vector3 originPos) {
        // Centers on the reference layout and divides by 200, e.g. (712, 300) becomes (1, 0, 0); y
        // is negated so layout-down is world-down.
        return new Vector3((originPos.x - this.m_resolutionStandard.x / 2) / 200, -(originPos.y - this.m_resolutionStandard.y / 2) / 200, 0);
    }

    // Update is called once per frame
    private bool[] bCurTouched = new bool[GameMgr.MAX_NOTE_BUTTON_COUNT];
    /// <summary>
    /// Both arrays are cleared at the start of every Update.
    /// </summary>
    private bool[] bCheckedSeq = new bool[GameMgr.MAX_NOTE_BUTTON_COUNT];
    void Update() {
        if (!m_gameMgr.m_bInit) {
            return;
        }
        if (Application.platform == RuntimePlatform.Android && Input.GetKeyDown(KeyCode.Escape)) {
            m_gameMgr.onQuitGame();
            return;
        }
        if (m_gameMgr.m_bPause) {
            return;
        }

        if (m_config.CanShake()) {
            // Z acceleration beyond ±1.5 counts as a shake.
            if (Input.acceleration.z < -1.5f || Input.acceleration.z > 1.5f) {
                m_gameMgr.onShake();
            }
        }

        int nTouchCount = Input.touchCount;
        Touch[] cTouches = Input.touches;
        Touch curTouch = new Touch();
        Vector3 curOriginPos = new Vector3();
        for (int i = 0; i < GameMgr.MAX_NOTE_BUTTON_COUNT; i++) {
            bCurTouched[i] = false;
            bCheckedSeq[i] = false;
        }
        for (int i = 0; i < nTouchCount; i++) {
            curTouch = cTouches[i];
            curOriginPos = GetOriginPos(curTouch.position);

            if (m_gameMgr.m_rcBtnStop.Contains(curOriginPos)) {
                m_gameMgr.PauseGame();
            }
            if (CheckJamCombo(curOriginPos)) {
                m_gameMgr.onShake();
            }
            int btnSeq = GetTouchedKeySeq(curOriginPos);
            if (btnSeq == -1) {
                continue;
            }
            // Only the first touch landing on a button in a frame is handled; later touches on it
            // are skipped.
            if (bCheckedSeq[btnSeq]) {
                continue;
            }
            bCheckedSeq[btnSeq] = true;

            switch (curTouch.phase) {
                case TouchPhase.Began:
                case TouchPhase.Moved:
                    bCurTouched[btnSeq] = true;
                    // Fires only on the up-to-down transition, with m_pos set first for GameMgr to
                    // read.
                    if (!m_gameMgr.m_bButtonDown[btnSeq]) {
                        m_pos = GetScreenPos(curOriginPos);
                        m_gameMgr.onNoteButtonDown(btnSeq);
                    }
                    break;
                case TouchPhase.Ended:
                    m_gameMgr.onNoteButtonUp(btnSeq);
                    break;
                case TouchPhase.Stationary:
                    bCurTouched[btnSeq] = true;
                    break;
            }
        }
        // Releases every button with no touch this frame, including ended or canceled touches.
        for (int i = 0; i < m_gameMgr.m_objMusic.m_maxKey; i++) {
            if (!bCurTouched[i]) {
                m_gameMgr.onNoteButtonUp(i);
            }
        }
    }

    private bool CheckJamCombo(Vector3 originPos) {
        return (m_gameMgr.m_rcGemCombo.Contains(originPos)) ? true : false;
    }

    private int GetTouchedKeySeq(Vector3 originPos) {
        // The first matching rectangle wins; -1 means no button was hit.
        for (int i = 0; i < m_gameMgr.m_objMusic.m_maxKey; i++) {
            if (m_gameMgr.m_rcNoteButtons[i].Contains(originPos)) {
                return i;
            }
        }
        return -1;
    }
}

/*
 * Holds the note and tune data of a chart and moves notes down their rails during play. Note.Load
 * parses one "||"-separated line, with analog notes carrying extra four-field points kept as
 * SimpleNote entries. SetPosition fixes each note's start point, lane end point and per-lane rails
 * from the key count, and ProcessNote then turns the music time from GameMgr into a position and
 * scale along the rail. The list classes hold notes in different ways: NoteList as a growable
 * list, NoteQueue in FIFO order, and FastNoteList as a fixed array sized by the count line.
 * TuneList reads tune lines the same way, with one count line followed by one line per tune.
 */
using UnityEngine;
using System;
using System.Collections;

/// <summary>
/// A point of an analog note; the parent fields hold the owning note's key, tune and beat.
/// </summary>
public class SimpleNote {
	public int m_keySeq;
	public int m_tuneSeq;
	public int m_beatSeq;
	public int m_detailSeq;
	public int m_parentkeySeq;
	public int m_parenttuneSeq;
	public int m_parentbeatSeq;

	public float m_fAniTime;
	public float m_fShowStartTime;
	public float m_fBeatTime;
	
	public SimpleNote() {
		
	}
	
	public void Set(int keySeq, int tuneSeq, int beatSeq, int detailSeq, int parentkeySeq, int parenttuneSeq, int parentbeatSeq) {
		m_keySeq = keySeq;
		m_tuneSeq = tuneSeq;
		m_beatSeq = beatSeq;
		m_detailSeq = detailSeq;
		m_parentkeySeq = parentkeySeq;
		m_parenttuneSeq = parenttuneSeq;
		m_parentbeatSeq = parentbeatSeq;
	}
}

/// <summary>
/// Loose list of analog points, typed only by the casts in its users.
/// </summary>
public class SimpleNoteList {
	public ArrayList m_list = new ArrayList();
	
	public SimpleNoteList() {
		Init();
	}
	
	public void Init() {
		m_list.Clear();
	}
	
	public int GetCount() {
		return m_list.Count;
	}
	
	public void Add(int keySeq, int tuneSeq, int beatSeq, int detailSeq, int parentkeySeq, int parenttuneSeq, int parentbeatSeq) {
		SimpleNote obj = new SimpleNote();
		obj.Set(keySeq, tuneSeq, beatSeq, detailSeq, parentkeySeq, parenttuneSeq, parentbeatSeq);
		m_list.Add(obj);
	}
	
	/// <summary>
	/// Removes only the first point matching key, tune and beat; nothing happens when none matches.
	/// </summary>
	public void Remove(int keySeq, int tuneSeq, int beatSeq) {
		int matchSeq = -1;
		int count = GetCount();
		
		for (int i = 0; i < count; i++) {
			SimpleNote obj = (SimpleNote)m_list[i];
			
			if (obj.m_keySeq == keySeq && obj.m_tuneSeq == tuneSeq && obj.m_beatSeq == beatSeq) {
				matchSeq = i;
				break;
			}
		}
		
		if (matchSeq < 0) {
			return;
		}
		
		m_list.RemoveAt(matchSeq);
	}
}

/// <summary>
/// A single chart note: parsed fields, rail geometry from SetPosition, and per-frame position and
/// scale from ProcessNote.
/// </summary>
public class Note {
	
	
	private static Spline m_spline = new Spline();
	
	private GameMgr m_gameMgr = null;


	/// <summary>
	/// Tangent of the same angle constant used in ProcessNote, so dividing by it makes a time rate
	/// of 1 map to exactly 1.
	/// </summary>
	private float RATE_CONSTANT = (float)Math.Tan(1.3089969389957472);
	
	public int m_noteType;
	public int m_keySeq;
	public int m_tuneSeq;
	public int m_beatSeq;
	public int m_endTuneSeq;
	public int m_endBeatSeq;
	public float m_fSpeed;
	public int m_effectSound;
	
	public float m_fBeatTime;
	public float m_fBeatEndTime;
	public float m_fAniTime;
	public float m_fShowStartTime;

	public int m_analogCount;
	public SimpleNoteList m_analogList = new SimpleNoteList();
	public float m_maxWidth;
	
	public Vector3 m_vStart;
	public Vector3 m_vEnd;

	public Vector3 m_vDirection;
	public Vector3 [,] m_vDirectionEach;
	public Vector3 m_vCurPos;
	public Vector3 m_vCurEndPos;
	
	public float m_railLength;
	public float [,] m_railLengthEach;
	public float m_fStartScaleRate;
	
	public bool m_bCreateGO = false;
	public bool m_judged = false;
	
	public ArrayList m_analogPointList = new ArrayList();
	
	public float m_fCurRateStart = 0.0f;
	public float m_fCurStartScale = 0.0f;
	public Vector3 m_sScale;
	
	public float m_fCurRateEnd = 0.0f;
	public float m_fCurEndScale = 0.0f;
	public Vector3 m_eScale;
	
	/// <summary>
	/// ProcessNote scans all 256 entries; the tail stays visible while a held long note has any
	/// positive entry.
	/// </summary>
	public float [] m_fLongNoteBeat = new float[256];
	public bool m_bHideTail = false;
	public bool m_bPressing = false; // 롱노트 누르면 true
	
	public int m_judgeType;
	public int m_maxKeySeq = 0;
	public int m_maxKey = 0;

	public bool m_bPassed = false;



	// Function
	public Note() {
	}
	
	public void SetGameMgr(GameMgr gameMgr) {
		m_gameMgr = gameMgr;
	}
	
	public void Judge(int judge) {
		m_judgeType = judge;
	}
	
	public void SetJudged(bool bJudged) {
		m_judged = bJudged;
	}
	
	/// <summary>
	/// Fields in order are type, key, tune, beat, end tune, end beat, speed and effect sound;
	/// analog notes add a point count and then four fields per point.
	/// </summary>
	public void Load(ref System.IO.StringReader reader) {
		string[] sep = {"||"};

		string strLine = reader.ReadLine();
		string[] splitStr = strLine.Split(sep, StringSplitOptions.None);

		m_noteType = Tools.GetIntVal(splitStr[0]);
		m_keySeq = Tools.GetIntVal(splitStr[1]);
		m_tuneSeq = Tools.GetIntVal(splitStr[2]);
		m_beatSeq = Tools.GetIntVal(splitStr[3]);
		m_endTuneSeq = Tools.GetIntVal(splitStr[4]);
		m_endBeatSeq = Tools.GetIntVal(splitStr[5]);
		// Invariant culture, so the speed must use a dot decimal point whatever the device locale
		// is.
		m_fSpeed = (float)Convert.ToDouble(splitStr[6], System.Globalization.CultureInfo.InvariantCulture);
		
		m_effectSound = Tools.GetIntVal(splitStr[7]);
		
		m_bCreateGO = false;

		// Each point gets this note's key, tune and beat as its parent fields.
		if (m_noteType == GameMgr.NOTE_TYPE_ANALOG) {
			m_analogCount = Tools.GetIntVal(splitStr[8]);
			m_analogList.Init();
			for (int i = 0; i < m_analogCount; i++) {
				// Point i starts at field 9 + 4i, so the second point uses fields 13 to 16.
				int idx = 9 + (i * 4);
				m_analogList.Add(Tools.GetIntVal(splitStr[idx]),
				                 Tools.GetIntVal(splitStr[idx+1]),
				                 Tools.GetIntVal(splitStr[idx+2]),
				                 Tools.GetIntVal(splitStr[idx+3]),
				                 m_keySeq,
				                 m_tuneSeq,
				                 m_beatSeq
				                 );
			}
		}
	}
	
	/// <summary>
	/// Does nothing until m_bCreateGO is set, and SetGameMgr must have been called, because the
	/// music time and layer depths come from GameMgr.
	/// </summary>
	public void ProcessNote() {
		
		if (m_bCreateGO == false) {
			return;
		}
		
		float fTime = m_gameMgr.m_fMusicTime;
		
		m_fCurRateStart = 0.0f;
		// Linear progress: 0 when the note appears and 1 when m_fAniTime has passed.
		m_fCurRateStart = (fTime - m_fShowStartTime) / m_fAniTime;

		// A held long note pins its head at the end of the rail.
		if (m_bPressing == true && m_noteType == GameMgr.NOTE_TYPE_LONG) {
			m_fCurRateStart = 1.0f;
		}

		// Easing: the rate scales an angle that is clamped just below a right angle, and its
		// tangent divided by RATE_CONSTANT gives 0 at rate 0 and 1 at rate 1, with slow motion
		// early and fast motion late; rate 0.5 gives about 0.21.
		float fAngle = (float)(1.3089969389957472 * m_fCurRateStart);
		if (fAngle < 0.0f) {
			fAngle = 0.0f;
		}
		
		if (fAngle >= Math.PI * 0.5) {
			fAngle = (float)(Math.PI * 0.5 - 0.01);
		}
		
		// Near the clamped angle the tangent gets very large, so the result is capped at 1000 and
		// floored at 0.
		m_fCurRateStart = (float)Math.Tan(fAngle) / RATE_CONSTANT;
		
		if (m_fCurRateStart > 1000.0f) {
			m_fCurRateStart = 1000.0f;
		}

		if (m_fCurRateStart < 0.0f) {
			m_fCurRateStart = 0.0f;
		}


		// Position along the rail; z is then replaced with GameMgr's layer depth.
		m_vCurPos = m_vStart + (m_vDirection * m_railLength * m_fCurRateStart);
		
		// Scale runs from m_fStartScaleRate, which SetPosition sets to 0, up to 1 at the end of
		// the rail.
		m_fCurStartScale = m_fStartScaleRate + ((1.0f - m_fStartScaleRate) * m_fCurRateStart);
		m_sScale = new Vector3(m_fCurStartScale, m_fCurStartScale, m_fCurStartScale);
		
		m_vCurPos.z = m_gameMgr.NOTE_NORMAL_LAYER;
		
		switch (m_noteType) {
		case GameMgr.NOTE_TYPE_LONG : {
			
			m_fCurRateEnd = 0.0f;
			// The tail's linear progress, measured from m_fAniTime before the end beat time.
			m_fCurRateEnd = (fTime - (m_fBeatEndTime - m_fAniTime)) / m_fAniTime;
			
			// While held, the tail stops at the end of the rail instead of passing it.
			if (m_bPressing == true && m_noteType == GameMgr.NOTE_TYPE_LONG) {
				if (m_fCurRateEnd > 1.0f) {
				        m_fCurRateEnd = 1.0f;
				}
			}
			
			fAngle = (float)(1.3089969389957472 * m_fCurRateEnd);
			if (fAngle < 0.0f) {
				fAngle = 0.0f;
			}

			if (fAngle >= Math.PI * 0.5) {
				fAngle = (float)(Math.PI * 0.5 - 0.01);
			}
			
			m_fCurRateEnd = (float)Math.Tan(fAngle) / RATE_CONSTANT;
			
			if (m_fCurRateStart > 1000.0f) {
				m_fCurRateStart = 1000.0f;
			}
			
			if (m_fCurRateEnd < 0.0f) {
				m_fCurRateEnd = 0.0f;
			}
			
			
			m_vCurEndPos = m_vStart + (m_vDirection * m_railLength * m_fCurRateEnd);
			
			
			m_fCurEndScale = m_fStartScaleRate + ((1.0f - m_fStartScaleRate) * m_fCurRateEnd);
			m_eScale = new Vector3(m_fCurEndScale, m_fCurEndScale, m_fCurEndScale);


			m_vCurEndPos.z = m_gameMgr.NOTE_NORMAL_LAYER;
			
			// For a held long note the tail is hidden only when no m_fLongNoteBeat entry is
			// positive.
			if (m_bPressing == true && m_noteType == GameMgr.NOTE_TYPE_LONG) {
				bool bAnyPositive = false;
				for (int i = 0; i < 256; i++) {
					if (m_fLongNoteBeat[i] > 0.0f) {
						bAnyPositive = true;
						break;
					}
				}
				
				if (bAnyPositive == true) {
					m_bHideTail = false;
				}
				else {
					m_bHideTail = true;
				}
				
				
			}
			
			
			break;
		}
			
		case GameMgr.NOTE_TYPE_ANALOG : {
			
			// Rebuilds the analog point list every frame from the time of each point.
			int maxAnalogNote = m_analogList.GetCount();
			m_analogPointList.Clear();
			
			for (int i = 0; i < maxAnalogNote; i++) {

				SimpleNote simpleNote = ((SimpleNote)(m_analogList.m_list[i]));
				
				// Uses the point's own beat and animation time, but divides by this note's
				// m_fAniTime.
				float fAnalogTime = (fTime - (simpleNote.m_fBeatTime - simpleNote.m_fAniTime)) / m_fAniTime;
				// Progress in (0, 1.3] is cubed, so 0.5 becomes 0.125 and 1.3 becomes 2.197.
				if (fAnalogTime > 0.0f && fAnalogTime <= 1.3f) {
					
					// Each point moves along the lane rail picked by its key and detail indices,
					// which must stay below maxKey and 3.
					fAnalogTime = fAnalogTime * fAnalogTime * fAnalogTime;
					Vector3 vAnalog = m_vStart + (m_vDirectionEach[simpleNote.m_keySeq, simpleNote.m_detailSeq] * m_railLengthEach[simpleNote.m_keySeq, simpleNote.m_detailSeq] * fAnalogTime);
					vAnalog.z = m_gameMgr.NOTE_ANALOG_LAYER;

					m_analogPointList.Add(vAnalog);
				}
				else if (fAnalogTime > 1.3f && fAnalogTime < 10.0f) {
					
					// Past 1.3 and below 10 the progress is scaled linearly, so 2.0 becomes 4.394.
					fAnalogTime = fAnalogTime * 2.197f;
					Vector3 vAnalog = m_vStart + (m_vDirectionEach[simpleNote.m_keySeq, simpleNote.m_detailSeq] * m_railLengthEach[simpleNote.m_keySeq, simpleNote.m_detailSeq] * fAnalogTime);
					vAnalog.z = m_gameMgr.NOTE_ANALOG_LAYER;

					m_analogPointList.Add(vAnalog);
				}
				else if (fAnalogTime < 0.0f && fAnalogTime > -10.0f) {
					
					// Points not yet due, between -10 and 0, are shrunk to a tenth, placed at x 0,
					// and end the loop, so later points are skipped this frame.
					fAnalogTime = fAnalogTime * 0.1f;
					Vector3 vAnalog = m_vStart + (m_vDirectionEach[simpleNote.m_keySeq, simpleNote.m_detailSeq] * m_railLengthEach[simpleNote.m_keySeq, simpleNote.m_detailSeq] * fAnalogTime);
					vAnalog.x = 0.0f;
					vAnalog.z = m_gameMgr.NOTE_ANALOG_LAYER;

					m_analogPointList.Add(vAnalog);
					
					break;
				}
				
				// The tail rate ends as the last point's transformed progress, floored at 0;
				// points at exactly 0 or outside plus or minus 10 add no point but still set it.
				m_fCurRateEnd = fAnalogTime;



				if (m_fCurRateEnd < 0.0f) {
					m_fCurRateEnd = 0.0f;
				}
			}
			
			break;
		}
			
		default : {
			break;
		}
		}
	}
	
	/// <summary>
	/// The fTime argument is not used; the result is the last point whose beat time minus animation
	/// time is positive, plus 2.
	/// </summary>
	public int FindMaxClippingSeq(float fTime) {
		int analogCount = m_analogList.GetCount();
		int maxSeq = 0;

		for (int i = 0; i < analogCount; i++) {
			SimpleNote note = ((SimpleNote)(m_analogList.m_list[i]));

			if ((note.m_fBeatTime - note.m_fAniTime) > 0.0f) {
				maxSeq = i;
			}
		}

		// Capped at the point count: with 5 points and index 4 found, 6 becomes 5, and with no
		// points the result is 0.
		maxSeq = maxSeq + 2;
		if (maxSeq > analogCount) {
			maxSeq = analogCount;
		}
		
		return maxSeq;
	}

	/// <summary>
	/// Returns the first point whose beat time is after fTime, minus 2, floored at 0.
	/// </summary>
	public int FindMinClippingSeq(float fTime) {
		int analogCount = m_analogList.GetCount();
		int minSeq = 0;
		
		for (int i = 0; i < analogCount; i++) {
			SimpleNote note = ((SimpleNote)(m_analogList.m_list[i]));
			
			// If no point is after fTime the search leaves 0, giving the same result as a match at
			// index 0.
			if (note.m_fBeatTime > fTime) {
				minSeq = i;
				break;
			}
		}

		// Index 3 gives 1, and indices 0 to 2 give 0.
		minSeq = minSeq - 2;
		if (minSeq < 0) {
			minSeq = 0;
		}

		return minSeq;
	}

	/// <summary>
	/// Only key counts 2, 4 and 5 set the end point; they use rows 0, 1 and 2 of V_END_POS, with
	/// this note's key choosing the column.
	/// </summary>
	public void SetPosition(int maxKey) {
		m_vDirectionEach = new Vector3[maxKey, 3];
		m_railLengthEach = new float[maxKey, 3];

		switch (maxKey) {
			case 2 : {
				m_maxKeySeq = 0;
				m_maxWidth = 0.8f;

				switch (m_keySeq) {
				case 0 : {
					m_vEnd = GameDefine.V_END_POS[0,0];
					break;
				}
				case 1 : {
					m_vEnd = GameDefine.V_END_POS[0,1];
					break;
				}
				}

				// Every supported layout starts its notes from the same point near the top centre.
				m_vStart = new Vector3(0.0f, 1.99f, 0.0f);
				break;
			}
				
			case 4 : {
				m_maxKeySeq = 1;
				m_maxWidth = 0.4f;

				switch (m_keySeq) {
				case 0 : {
					m_vEnd = GameDefine.V_END_POS[1,0];
					break;
				}
				case 1 : {
					m_vEnd = GameDefine.V_END_POS[1,1];
					break;
				}
				case 2 : {
					m_vEnd = GameDefine.V_END_POS[1,2];
					break;
				}
				case 3 : {
					m_vEnd = GameDefine.V_END_POS[1,3];
					break;
				}
				}

				m_vStart = new Vector3(0.0f, 1.99f, 0.0f);
				break;
			}
				
			case 5 : {
				m_maxKeySeq = 2;
				m_maxWidth = 0.32f;

				switch (m_keySeq) {
				case 0 : {
					m_vEnd = GameDefine.V_END_POS[2,0];
					break;
				}
				case 1 : {
					m_vEnd = GameDefine.V_END_POS[2,1];
					break;
				}
				case 2 : {
					m_vEnd = GameDefine.V_END_POS[2,2];
					break;
				}
				case 3 : {
					m_vEnd = GameDefine.V_END_POS[2,3];
					break;
				}
				case 4 : {
					m_vEnd = GameDefine.V_END_POS[2,4];
					break;
				}
				}

				m_vStart = new Vector3(0.0f, 1.99f, 0.0f);
				break;
			}
		}


		// The note's own rail length and unit direction from start to its lane end.
		m_railLength = (m_vEnd - m_vStart).magnitude;
		m_vDirection = (m_vEnd - m_vStart).normalized;

		// Per-lane rails for analog points; all three detail columns of a lane get the same
		// values.
		for (int i = 0; i < maxKey; i++) {
			for (int j = 0; j < 3; j++) {
				m_railLengthEach[i,j] = (GameDefine.V_END_POS[m_maxKeySeq,i] - m_vStart).magnitude;
				m_vDirectionEach[i,j] = (GameDefine.V_END_POS[m_maxKeySeq,i] - m_vStart).normalized;
			}
		}
		
		// Notes start at scale 0 and grow to 1 along the rail.
		m_fStartScaleRate = 0.0f;
	}
	
	
}


/// <summary>
/// Orders notes by tune, then beat, then key; two notes equal on all three compare as 0.
/// </summary>
public class NoteSorting : System.Collections.IComparer {
	int IComparer.Compare(object a, object b) {
		Note noteA = ((Note)(a));
		Note noteB = ((Note)(b));
		
		if (noteA.m_tuneSeq < noteB.m_tuneSeq) {
			return -1;
		}
		else if (noteA.m_tuneSeq > noteB.m_tuneSeq) {
			return 1;
		}
		else if (noteA.m_beatSeq < noteB.m_beatSeq) {
			return -1;
		}
		else if (noteA.m_beatSeq > noteB.m_beatSeq) {
			return 1;
		}
		else {
			if (noteA.m_keySeq < noteB.m_keySeq) {
				return -1;
			}
			else if (noteA.m_keySeq > noteB.m_keySeq) {
				return 1;
			}
			else {
				return 0;
			}
		}
	}
}


public class NoteList 
{
	public System.Collections.Generic.List<Note> m_list = new System.Collections.Generic.List<Note>();


	public NoteList() { }
	
	public void Clear() {
		m_list.Clear();
	}
	
	public int GetCount() {
		return m_list.Count;
	}
	
	/// <summary>
	/// Out-of-range indices return null instead of throwing.
	/// </summary>
	public Note GetAt(int seq) {
		if (seq < 0) {
			return null;
		}
		else if (seq >= m_list.Count) {
			return null;
		}
		
		return m_list[seq];
	}
	
	public Note GetFirst() {
		if (0 >= m_list.Count) {
			return null;
		}
		
		return m_list[0];
	}
	
	public void Add(ref Note obj) {
		m_list.Add(obj);
	}
	
	/// <summary>
	/// Copies the fields field by field; m_fLongNoteBeat, the analog list and the rail lengths are
	/// shared with the source, not copied.
	/// </summary>
	public void Add(Note obj) {
		// m_judgeType, m_bPressing, m_bPassed and m_gameMgr are not copied, so the copy starts
		// with their defaults and needs SetGameMgr before ProcessNote.
		Note noteObj = new Note();
		noteObj.m_noteType = obj.m_noteType;
		noteObj.m_keySeq = obj.m_keySeq;
		noteObj.m_tuneSeq = obj.m_tuneSeq;
		noteObj.m_beatSeq = obj.m_beatSeq;
		
		noteObj.m_endTuneSeq = obj.m_endTuneSeq;
		noteObj.m_endBeatSeq = obj.m_endBeatSeq;
		noteObj.m_fSpeed = obj.m_fSpeed;
		noteObj.m_effectSound = obj.m_effectSound;
		
		noteObj.m_fBeatTime = obj.m_fBeatTime;
		noteObj.m_fBeatEndTime = obj.m_fBeatEndTime;
		noteObj.m_fAniTime = obj.m_fAniTime;
		noteObj.m_fShowStartTime = obj.m_fShowStartTime;
		
		noteObj.m_vStart = obj.m_vStart;
		noteObj.m_vEnd = obj.m_vEnd;
		noteObj.m_vDirection = obj.m_vDirection;
		noteObj.m_vCurPos = obj.m_vCurPos;
		
		noteObj.m_railLength = obj.m_railLength;
		noteObj.m_railLengthEach = obj.m_railLengthEach;
		noteObj.m_fStartScaleRate = obj.m_fStartScaleRate;
		
		noteObj.m_analogCount = obj.m_analogCount;
		noteObj.m_analogList = obj.m_analogList;
		
		noteObj.m_bCreateGO = obj.m_bCreateGO;
		noteObj.m_fLongNoteBeat = obj.m_fLongNoteBeat;
		
		noteObj.m_judged = obj.m_judged;
		noteObj.m_bHideTail = obj.m_bHideTail;
		
		noteObj.m_maxKey = obj.m_maxKey;
		noteObj.m_maxKeySeq = obj.m_maxKeySeq;

		// Per-lane directions are copied into a new array with obj.m_maxKey rows, so later changes
		// to the source do not affect the copy.
		noteObj.m_vDirectionEach = new Vector3[obj.m_maxKey, 3];
		for (int i = 0; i < obj.m_maxKey; ++i) {
			for (int j = 0; j < obj.m_vDirectionEach.GetLength(1); ++j) {
				noteObj.m_vDirectionEach[i,j] = new Vector3(obj.m_vDirectionEach[i,j].x, 
				                                     obj.m_vDirectionEach[i,j].y, 
				                                     obj.m_vDirectionEach[i,j].z);
			}
		}

		m_list.Add(noteObj);
	}
	
	public void PopFirst() {
		if (GetCount() <= 0) {
			return;
		}
		
		m_list.RemoveAt(0);
	}
	
	public void RemoveAt(int seq) {
		m_list.RemoveAt(seq);
	}
	
	/// <summary>
	/// Matches on end tune, key and end beat; searching from the back removes only the last match.
	/// </summary>
	public void Del(int tuneSeq, int keySeq, int beatSeq) {
		int count = GetCount();
		
		for (int i = count - 1; i >= 0; i--) {
			var obj = m_list[i];
			if (obj.m_endTuneSeq == tuneSeq && obj.m_keySeq == keySeq && obj.m_endBeatSeq == beatSeq) {
				m_list.RemoveAt(i);
				return;
			}
		}
	}
	
	/// <summary>
	/// Matches on end position like Del, but returns the first match from the front, or null.
	/// </summary>
	public Note FindFromEndInfo(int tuneSeq, int keySeq, int beatSeq) {
		for (int i = 0; i < m_list.Count; i++) {
			Note obj = m_list[i];
			if (obj.m_endTuneSeq == tuneSeq && obj.m_keySeq == keySeq && obj.m_endBeatSeq == beatSeq) {
				return obj;
			}
		}
		
		return null;
	}
	
	/// <summary>
	/// Matches on start tune, key and beat, unlike the end-position lookups above.
	/// </summary>
	Note Find(int tuneSeq, int keySeq, int beatSeq) {
		for (int i = 0; i < m_list.Count; i++) {
			Note obj = m_list[i];
			if (obj.m_tuneSeq == tuneSeq && obj.m_keySeq == keySeq && obj.m_beatSeq == beatSeq) {
				return obj;
			}
		}
		
		return null;
	}
	
	public void AddDummy() {
		Note obj = new Note();
		m_list.Add(obj);
	}
	
	public void SetPosition(int maxKey) {
		int count = GetCount();
		
		for (int i = 0; i < count; i++) {
			Note note = GetAt(i);
			note.SetPosition(maxKey);
		}
	}

	/// <summary>
	/// Reads a count line and then one line per note; any earlier contents are cleared first.
	/// </summary>
	public void Load(ref System.IO.StringReader reader) {
		Clear();

		string strLine = reader.ReadLine();
		int count = Tools.GetIntVal(strLine);

		for (int i = 0; i < count; i++) {
			AddDummy();
		}
		
		for (int i = 0; i < count; i++) {
			Note note = GetAt(i);

			if (note == null) {
				continue;
			}

			note.Load(ref reader);
		}
	}
}

/// <summary>
/// FIFO wrapper; GetFirst returns null and PopFirst does nothing when the queue is empty.
/// </summary>
public class NoteQueue 
{
	public System.Collections.Generic.Queue<Note> m_list = new System.Collections.Generic.Queue<Note>();
		
	public NoteQueue() {
	}
	
	public void Clear() {
		m_list.Clear();
	}
	
	public int GetCount() {
		return m_list.Count;
	}
	
	public Note GetFirst() {
		if (0 >= m_list.Count) {
			return null;
		}
		
		return m_list.Peek();
	}
	
	public void Add(ref Note obj) {
		m_list.Enqueue(obj);
	}
	
	public void PopFirst() {
		if (GetCount() <= 0) {
			return;
		}
		
		m_list.Dequeue();
	}
}

/// <summary>
/// Fixed-size array sized by Load; Load must run before GetCount, GetAt or SetPosition, because the
/// array exists only after Init.
/// </summary>
public class FastNoteList 
{
	public Note [] m_list;
	private int m_curIndex;


	// Function
	public FastNoteList() {
	}
	
	/// <summary>
	/// Resets the write index, so each Load fills the array from slot 0.
	/// </summary>
	void Init(int maxCount) {
		m_list = new Note[maxCount];
		m_curIndex = 0;
	}
	
	/// <summary>
	/// Returns the array length, which is the count read by Load.
	/// </summary>
	public int GetCount() {
		return m_list.Length;
	}
	
	public Note GetAt(int seq) {
		if (seq < 0) {
			return null;
		}
		else if (seq >= m_list.Length) {
			return null;
		}
		
		return m_list[seq];
	}
	
	/// <summary>
	/// Writes at the next index with no bounds check, so calls beyond the loaded count go past the
	/// array.
	/// </summary>
	public void Add(ref System.IO.StringReader reader) {
		m_list[m_curIndex] = new Note();
		m_list[m_curIndex].Load(ref reader);
		m_curIndex++;
	}

	public void SetPosition(int maxKey) {
		int count = GetCount();
		
		for (int i = 0; i < count; i++) {
			Note note = GetAt(i);
			note.SetPosition(maxKey);
		}
	}
	
	/// <summary>
	/// Reads a count line and then one note line per entry.
	/// </summary>
	public void Load(ref System.IO.StringReader reader) {
		string strLine = reader.ReadLine();
		int count = Tools.GetIntVal(strLine);
		
		Init(count);
		
		for (int i = 0; i < count; i++) {
			Add(ref reader);
		}
	}
}


/// <summary>
/// Timing settings for one tune section, read from a single "||"-separated line.
/// </summary>
public class Tune  {

	public int m_tuneSeq;
	public int m_BPM;
	public int []m_Beat;
	public int m_Detail;
	public int m_bFree;
	public float m_fSpeed;
	
	public float m_fBeatTime;
	public float m_fTuneTime;
	public float m_fTuneStartTime;
	public float m_f16BeatTime;

	public Tune() {
		m_bFree = 0;
		m_Beat = new int[2];
	}

	public void Load(ref System.IO.StringReader reader) {
		string[] sep = {"||"};

		string strLine = reader.ReadLine();
		string[] splitStr = strLine.Split(sep, StringSplitOptions.None);

		// A line without exactly seven fields is still consumed, but this tune keeps its defaults.
		if (splitStr.Length != 7) {
			return;
		}
		
		m_tuneSeq = Tools.GetIntVal(splitStr[0]);
		m_BPM = Tools.GetIntVal(splitStr[1]);
		m_Beat[0] = Tools.GetIntVal(splitStr[2]);
		m_Beat[1] = Tools.GetIntVal(splitStr[3]);
		m_Detail = Tools.GetIntVal(splitStr[4]);
		m_bFree = Tools.GetIntVal(splitStr[5]);
		m_fSpeed = (float)Convert.ToDouble(splitStr[6], System.Globalization.CultureInfo.InvariantCulture);
	}
}

/// <summary>
/// Ordered list of tune sections.
/// </summary>
public class TuneList {

	public ArrayList m_list = new ArrayList();


	// Function
	public TuneList() {
	}

	void Clear() {
		m_list.Clear();
	}

	public int GetCount() {
		return m_list.Count;
	}

	public Tune GetAt(int seq) {
		if (seq < 0) {
			return null;
		}
		else if (seq >= m_list.Count) {
			return null;
		}

		return (Tune)m_list[seq];
	}

	public void AddDummy() {
		Tune tune = new Tune();
		m_list.Add(tune);
	}

	/// <summary>
	/// Reads a count line and then one line per tune; any earlier contents are cleared first.
	/// </summary>
	public void Load(ref System.IO.StringReader reader) {
		Clear();
		
		string strLine = reader.ReadLine();
		int count = Tools.GetIntVal(strLine);

		for (int i = 0; i < count; i++) {
			AddDummy();
		}

		for (int i = 0; i < count; i++) {
			Tune tune = GetAt(i);
			
			if (tune == null) {
				continue;
			}
			
			tune.Load(ref reader);
		}
	}

	void Start () {
	
	}
	
	void Update () {
	
	}
}

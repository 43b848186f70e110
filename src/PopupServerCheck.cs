/*
 * Displays a maintenance notice whose date and start and end times are drawn as digit sprites.
 * Start instantiates one prefNumTime prefab per digit under m_goUINum and keeps each PackedSprite
 * in a per-field array. ShowPopup must run after Start has filled those arrays; it parses a server
 * string into seven numbers and sets each sprite's frame to one digit. OnOK only quits the
 * application.
 */
using UnityEngine;

public class PopupServerCheck : MonoBehaviour {
	public GameObject m_goUINum;
	/// <summary>
	/// Four year slots and two each for month, day, and the start and end hour and minute; slot i
	/// shows the digit that Tools.GetCipherNum returns for position i.
	/// </summary>
	PackedSprite[] m_numYYYY = new PackedSprite[4];
	PackedSprite[] m_numMM = new PackedSprite[2];
	PackedSprite[] m_numDD = new PackedSprite[2];
	
	PackedSprite[] m_numHHStart = new PackedSprite[2];
	PackedSprite[] m_numMMStart = new PackedSprite[2];
	PackedSprite[] m_numHHEnd = new PackedSprite[2];
	PackedSprite[] m_numMMEnd = new PackedSprite[2];

	void Start () {
		GameObject goNewObj;

		// The prefab is loaded once and cloned for all sixteen digit slots.
		Object objTime = Resources.Load("Intro/Prefabs/prefNumTime", typeof(GameObject));

		for (int i =0; i < 4; ++i)
		{
			// Clones are parented to m_goUINum, so their localPosition is relative to that object.
			goNewObj = (GameObject)Instantiate(objTime);
			goNewObj.transform.parent = m_goUINum.transform;
			// Each step in i moves a slot 0.07 to the left, so slot 0 is rightmost: the year slots
			// sit at x -0.35, -0.42, -0.49 and -0.56.
			goNewObj.transform.localPosition = new Vector3(-0.35f - 0.07f * i, 0.195f, -0.1f);
			goNewObj.name = "m_numYYYY_" + i;
			m_numYYYY[i] = goNewObj.GetComponent("PackedSprite") as PackedSprite;
		}

		for (int i =0; i < 2; ++i)
		{
			goNewObj = (GameObject)Instantiate(objTime);
			goNewObj.transform.parent = m_goUINum.transform;
			// Month slots begin at x -0.17, day at 0.004, start hour at 0.195, start minute at
			// 0.376, end hour at 0.671 and end minute at 0.85, all at y 0.195.
			goNewObj.transform.localPosition = new Vector3(-0.17f - 0.07f * i, 0.195f, -0.1f);
			goNewObj.name = "m_numMM_" + i;
			m_numMM[i] = goNewObj.GetComponent("PackedSprite") as PackedSprite;
		}

		// dd
		for (int i =0; i < 2; ++i)
		{
			goNewObj = (GameObject)Instantiate(objTime);
			goNewObj.transform.parent = m_goUINum.transform;
			goNewObj.transform.localPosition = new Vector3(0.004f - 0.07f * i, 0.195f, -0.1f);
			goNewObj.name = "m_numDD_" + i;
			m_numDD[i] = goNewObj.GetComponent("PackedSprite") as PackedSprite;
		}

		// start time
		// 시작 hh
		for (int i =0; i < 2; ++i)
		{
			goNewObj = (GameObject)Instantiate(objTime);
			goNewObj.transform.parent = m_goUINum.transform;
			goNewObj.transform.localPosition = new Vector3(0.195f - 0.07f * i, 0.195f, -0.1f);
			goNewObj.name = "m_numHHStart_" + i;
			m_numHHStart[i] = goNewObj.GetComponent("PackedSprite") as PackedSprite;
		}

		// 시작 mm
		for (int i =0; i < 2; ++i)
		{
			goNewObj = (GameObject)Instantiate(objTime);
			goNewObj.transform.parent = m_goUINum.transform;
			goNewObj.transform.localPosition = new Vector3(0.376f - 0.07f * i, 0.195f, -0.1f);
			goNewObj.name = "m_numMMStart_" + i;
			m_numMMStart[i] = goNewObj.GetComponent("PackedSprite") as PackedSprite;
		}

		// end time
		// 종료 hh
		for (int i =0; i < 2; ++i)
		{
			goNewObj = (GameObject)Instantiate(objTime);
			goNewObj.transform.parent = m_goUINum.transform;
			goNewObj.transform.localPosition = new Vector3(0.671f - 0.07f * i, 0.195f, -0.1f);
			goNewObj.name = "m_numHHEnd_" + i;
			m_numHHEnd[i] = goNewObj.GetComponent("PackedSprite") as PackedSprite;
		}
		
		// 종료 mm
		for (int i =0; i < 2; ++i)
		{
			goNewObj = (GameObject)Instantiate(objTime);
			goNewObj.transform.parent = m_goUINum.transform;
			goNewObj.transform.localPosition = new Vector3(0.85f - 0.07f * i, 0.195f, -0.1f);
			goNewObj.name = "m_numMMEnd_" + i;
			m_numMMEnd[i] = goNewObj.GetComponent("PackedSprite") as PackedSprite;
		}
	}

	public void ShowPopup(string strVal)
	{
		// Fields are read in the order year, month, day, start hour, start minute, end hour, end
		// minute; fewer than seven parts throws IndexOutOfRangeException.
		string[] strSplit = strVal.Split(GameDefine.WEB_SPLITTER_1, System.StringSplitOptions.None);

		int nYYYY = Tools.GetIntVal(strSplit[0]);
		int nMM = Tools.GetIntVal(strSplit[1]);
		int nDD = Tools.GetIntVal(strSplit[2]);

		int nSTARTHH = Tools.GetIntVal(strSplit[3]);
		int nSTARTMM = Tools.GetIntVal(strSplit[4]);

		int nENDHH = Tools.GetIntVal(strSplit[5]);
		int nENDMM = Tools.GetIntVal(strSplit[6]);

		int nMaxCipher = 0;
		int nCipher = 0;

		// show year
		int nTarget = nYYYY;
		// Slot i stays visible only while the GetMaxCipher result is at least i; slots beyond it
		// are hidden.
		nMaxCipher = Tools.GetMaxCipher(nTarget);

		for (int i =0; i < 4; ++i)
		{
			// Each slot plays the STAND animation at the frame given by its digit.
			nCipher = Tools.GetCipherNum(nTarget, i);
			m_numYYYY[i].PlayAnim((int)PackedSprite.ANI.STAND, nCipher);

			if (nMaxCipher >= i)
			{
				m_numYYYY[i].Hide(false);
			}
			else
			{
				m_numYYYY[i].Hide(true);
			}
		}

		nTarget = nMM;
		nMaxCipher = Tools.GetMaxCipher(nTarget);
		for (int i =0; i < 2; ++i)
		{
			nCipher = Tools.GetCipherNum(nTarget, i);
			m_numMM[i].PlayAnim((int)PackedSprite.ANI.STAND, nCipher);

			if (nMaxCipher >= i)
			{
				m_numMM[i].Hide(false);
			}
			else
			{
				m_numMM[i].Hide(true);
			}			
		}

		nTarget = nDD;
		nMaxCipher = Tools.GetMaxCipher(nTarget);
		for (int i =0; i < 2; ++i)
		{
			nCipher = Tools.GetCipherNum(nTarget, i);
			m_numDD[i].PlayAnim((int)PackedSprite.ANI.STAND, nCipher);

			if (nMaxCipher >= i)
			{
				m_numDD[i].Hide(false);
			}
			else
			{
				m_numDD[i].Hide(true);
			}
		}

		// HH
		nTarget = nSTARTHH;
		nMaxCipher = Tools.GetMaxCipher(nTarget);
		for (int i =0; i < 2; ++i)
		{
			nCipher = Tools.GetCipherNum(nTarget, i);
			m_numHHStart[i].PlayAnim((int)PackedSprite.ANI.STAND, nCipher);

			if (nMaxCipher >= i)
			{
				m_numHHStart[i].Hide(false);
			}
			else
			{
				m_numHHStart[i].Hide(true);
			}
		}

		// MM
		nTarget = nSTARTMM;
		// Minute slots get no Hide call, so both keep the visibility they were created with.
		nMaxCipher = Tools.GetMaxCipher(nTarget);
		for (int i =0; i < 2; ++i)
		{
			nCipher = Tools.GetCipherNum(nTarget, i);
			m_numMMStart[i].PlayAnim((int)PackedSprite.ANI.STAND, nCipher);
		}

		// HH
		nTarget = nENDHH;
		nMaxCipher = Tools.GetMaxCipher(nTarget);
		for (int i =0; i < 2; ++i)
		{
			nCipher = Tools.GetCipherNum(nTarget, i);
			m_numHHEnd[i].PlayAnim((int)PackedSprite.ANI.STAND, nCipher);

			if (nMaxCipher >= i)
			{
				m_numHHEnd[i].Hide(false);
			}
			else
			{
				m_numHHEnd[i].Hide(true);
			}
		}

		// MM
		nTarget = nENDMM;
		nMaxCipher = Tools.GetMaxCipher(nTarget);
		for (int i =0; i < 2; ++i)
		{
			nCipher = Tools.GetCipherNum(nTarget, i);
			m_numMMEnd[i].PlayAnim((int)PackedSprite.ANI.STAND, nCipher);
		}
	}


	/// <summary>
	/// Takes no action other than Tools.exeQuit, so closing the notice ends the app.
	/// </summary>
	void OnOK()
	{
		// 점검중이면 방법은 하나다.

		// 1, 유저에게 다시 껐다 키고(실행해서)들어오라고 알린다.(풀어질때 까지)
		// 2. 종료

		Tools.exeQuit();
	}


}

/*
 * Loads the Intro/Terms text asset at Start into m_termTxt; CloseDlg destroys the whole object
 * immediately.
 */
using UnityEngine;

public class TermMgr : MonoBehaviour {

	public SpriteText m_termTxt;
	string m_strTerm;

	// Use this for initialization
	void Start () {
		TextAsset txt = (TextAsset)Resources.Load("Intro/Terms", typeof(TextAsset));
		m_strTerm = txt.text;

		m_termTxt.Text = m_strTerm;
	}
	
	void CloseDlg()
	{
		DestroyImmediate(this.gameObject, true);
	}

}

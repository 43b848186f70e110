using UnityEngine;

public class Effect : MonoBehaviour {

	public string m_strEffect;

	public Effect() {
	}

	/// <summary>
	/// Reads exactly one line, so each effect takes one line of the chart header.
	/// </summary>
	public void Load(ref System.IO.StringReader reader) {
		m_strEffect = reader.ReadLine();
	}

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}

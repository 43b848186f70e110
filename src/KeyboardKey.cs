/*
 * Represents one on-screen keyboard key holding two strings and a special-key index, all set
 * through SetValue; on click it hands them to the parent Keyboard given by Set, or does nothing
 * without one.
 */
using UnityEngine;

public class KeyboardKey : MonoBehaviour
{
	public Keyboard m_parent = null;

	public string[] m_val = new string[2];

	public int m_specialKeyIndex = 0;

	public KeyboardKey() {
	}

	public void Set(Keyboard parent) {
		this.m_parent = parent;
	}

	public void SetValue(string str1, string str2, int specialKeyIndex) {
		this.m_val[0] = str1;
		this.m_val[1] = str2;
		this.m_specialKeyIndex = specialKeyIndex;
	}

	public void SetLocalPosition(Vector3 pos) {
		this.transform.localPosition = pos;
	}

	/// <summary>
	/// Replaces the two null entries of the new array with empty strings.
	/// </summary>
	void Awake() {
		this.m_val[0] = string.Empty;
		this.m_val[1] = string.Empty;
	}

	public void OnClick() {
		if(this.m_parent == null) {
			return;
		}
		this.m_parent.OnClick(this.m_val, this.m_specialKeyIndex);
	}
}

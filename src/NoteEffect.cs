/// <summary>
/// Caches its transform in Awake so that EndEffect can stop the attached animation and collapse the
/// object to zero scale.
/// </summary>
public class NoteEffect:UnityEngine.MonoBehaviour {

	UnityEngine.Transform	m_transform;

	void Awake(){
		m_transform = transform;
	}

	public void EndEffect(){
		m_transform.animation.Stop();
		m_transform.localScale = new UnityEngine.Vector3(0.0f, 0.0f, 0.0f);
	}
}

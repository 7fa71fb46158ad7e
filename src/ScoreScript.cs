using UnityEngine;

/// <summary>
/// On the ScorePoint trigger just past the player: each obstacle that enters it scores a point,
/// shown in this object's TextMesh.
/// </summary>
public class ScoreScript : MonoBehaviour
{
	public int m_score = 0;
	
	void OnTriggerEnter(Collider other)
	{
		if (other.tag == "Obstacle")
		{
			m_score++;
			GetComponent<TextMesh>().text = string.Empty + m_score;
		}
	}
}

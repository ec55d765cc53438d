using UnityEngine;

/// <summary>
/// Effect left where a stage object is deleted; it removes itself after DELETE_TIME.
/// </summary>
public class ObjDeleteEffect : MonoBehaviour
{
	public float DELETE_TIME = 1.0f;
	private float mTime;

	void Update()
	{
		mTime += Time.deltaTime;
		if (mTime >= DELETE_TIME) {
			Destroy(gameObject);
		}
	}
}

using UnityEngine;

/// <summary>
/// Number that pops in: each time it is shown it grows from nothing to full size.
/// </summary>
public class NumberExpandEffect : MonoBehaviour
{
	public float EXPAND_TIME = 0.3f;

	void OnEnable()
	{
		transform.localScale = new Vector3(0f, 0f, 1f);
		iTween.ScaleTo(gameObject, iTween.Hash("x", 1f, "y", 1f, "time", EXPAND_TIME, "easetype", iTween.EaseType.easeOutBack));
	}
}

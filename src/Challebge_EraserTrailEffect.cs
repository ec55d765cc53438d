/*
 * Any instance with EFFECT_NON_ACTIVE clears the shared static flag in Awake, each instance shows
 * or hides itself from it at Start, and every destroyed instance sets it back to true.
 */
using UnityEngine;

public class Challebge_EraserTrailEffect : MonoBehaviour {

	[SerializeField]
	private bool			EFFECT_NON_ACTIVE;

	private static bool		EFFECT_ACTIVE;
	// Use this for initialization
	void Awake () {
		if (EFFECT_NON_ACTIVE)
		{
			EFFECT_ACTIVE = false;
		}
	}
	void Start()
	{
		gameObject.SetActive(EFFECT_ACTIVE);
	}

	void OnDestroy()
	{
		EFFECT_ACTIVE = true;
	}
}

using UnityEngine;

/// <summary>
/// Removes its object after LIFE_TIME frames, a count of frames rather than seconds.
/// </summary>
public class Damage : MonoBehaviour {

	[LabelAttribute("生存時間")]
	public int LIFE_TIME;
	private int nCnt;
	// Use this for initialization
	void Start () {
		nCnt = 0;
	}
	
	// Update is called once per frame
	void Update () {
		nCnt++;
		if (nCnt >= LIFE_TIME) {
			Destroy (gameObject);
		}
	}
}

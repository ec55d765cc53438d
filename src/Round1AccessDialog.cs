/*
 * While the object is enabled, textNo steps 0, 1, 2, 3 and back to 0 every 0.3 seconds, and the
 * label shows that many dots after its text. OnEnable resets the timer but not textNo.
 */
using UnityEngine;

public class Round1AccessDialog : MonoBehaviour {
	[SerializeField] TextMesh accessText;

	float count = 0.0f;
	int textNo = 0;

	void OnEnable () {
		count = 0.0f;
	}

	void Update ()
	{
		if( count < 0.3f ) {
			count += Time.deltaTime;
		} else {
			count = 0.0f;
			if( textNo < 3 ) {
				textNo++;
			} else {
				textNo = 0;
			}
			if( textNo == 0 ) {
				accessText.text = "通信中";
			} else if( textNo == 1 ) {
				accessText.text = "通信中.";
			} else if( textNo == 2 ) {
				accessText.text = "通信中..";
			} else if( textNo == 3 ) {
				accessText.text = "通信中...";
			}
		}
	}
}

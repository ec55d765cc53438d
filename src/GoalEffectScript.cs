/*
 * Scales the particle effects to the parent button's x scale and keeps the object hidden until
 * Play turns it on and starts every effect.
 */
using UnityEngine;

public class GoalEffectScript : MonoBehaviour {

	private GameObject goalButton;

	public ParticleSystem[] buttonEffect = new ParticleSystem[4];

	void Awake () {
		goalButton = transform.parent.gameObject;

		//リザルトのゴールボタンは少し小さいので、少し大きさに合わせる。
		float resizeNum = goalButton.transform.localScale.x;
		// A scale of exactly 1 is left as is. Otherwise the values are multiplied in place, so x
		// scale 0.8 turns a startSize of 2 into 1.6. Each later UpdateSize call multiplies the
		// current values again.
		if (resizeNum != 1) {
			for (int i = 0; i < buttonEffect.Length; i++) {
				buttonEffect[i].startSize *= resizeNum;
				buttonEffect[i].startSpeed *= resizeNum;
				buttonEffect[i].gravityModifier *= resizeNum;
			}
		}

		// Hidden right after sizing. Play must call SetActive(true) before starting the effects.
		gameObject.SetActive(false);
	}

	public void UpdateSize() {
		goalButton = transform.parent.gameObject;

		//リザルトのゴールボタンは少し小さいので、少し大きさに合わせる。
		float resizeNum = goalButton.transform.localScale.x;
		if (resizeNum != 1) {
			for (int i = 0; i < buttonEffect.Length; i++) {
				buttonEffect[i].startSize *= resizeNum;
				buttonEffect[i].startSpeed *= resizeNum;
				buttonEffect[i].gravityModifier *= resizeNum;
			}
		}
	}

	public void Play() {
		gameObject.SetActive(true);
		for (int i = 0; i < buttonEffect.Length; i++) {
			buttonEffect[i].Play(false);
		}

	}
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}

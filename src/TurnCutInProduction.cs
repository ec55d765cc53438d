/*
 * Fades a turn cut-in, showing a player's eraser icon and number, in and out. ShowTurnCutIn sets
 * the sprites, shows the object and resets the timers. Update then waits out the delay, fades in,
 * holds and fades out, and hides the object when alpha reaches zero.
 */
using UnityEngine;

public class TurnCutInProduction : MonoBehaviour
{
	const float INTERVAL_TIME = 1.0f;
	const float ALPHA_SPEED = 5.0f;
	public GameObject mTurnCutInObj;
	public tk2dSpriteController[] mTurnCutInParts;

	bool	mTurnCutInFlg = false;
	float	mIntervalTurnCutIn;	//演出を止める
	float mTurnCutInAlpha;	//α値
	float delayTime;

	// Update is called once per frame
	void Update ()
	{
		//ターンカットイン表示中
		if (mTurnCutInFlg == true) {
			//待ち
			if(delayTime > 0.0f){
				delayTime -= Time.deltaTime;
			}else{
				// The interval starts at INTERVAL_TIME, so alpha first rises at 5 per second,
				// taking about 0.2 seconds. Once alpha reaches 1 the interval drains at 1.5 per
				// second, a hold of about 0.67 seconds. Then alpha falls.
				if (mIntervalTurnCutIn >= INTERVAL_TIME) {
					mTurnCutInAlpha += Time.deltaTime * ALPHA_SPEED;
				}
				if (mTurnCutInAlpha >= 1.0f) {
					mIntervalTurnCutIn -= Time.deltaTime * 1.5f;
				}
				if (mIntervalTurnCutIn <= 0.0f) {
					mTurnCutInAlpha -= Time.deltaTime * ALPHA_SPEED;
				}
				if (mTurnCutInAlpha <= 0.0f) {
					mTurnCutInFlg = false;
					mTurnCutInObj.SetActive(false);
				}
				for (int i = 0; i < mTurnCutInParts.Length; i++) {
					mTurnCutInParts [i].ColorA = mTurnCutInAlpha;
					// Part 3 is capped at 0.8 alpha, so the array needs at least four parts.
					if (mTurnCutInParts [3].ColorA >= 0.8f) {
						mTurnCutInParts [3].ColorA = 0.8f;
					}
				}
			}
		}
	}

	/// <summary>
	/// The child objects must be named EraserIcon and PlayerNo. Calling this again mid-show
	/// restarts the fade from zero.
	/// </summary>
	public void ShowTurnCutIn(int _playerNo, float _delay) {
		mTurnCutInFlg = true;
		mTurnCutInObj.transform.FindChild ("EraserIcon").GetComponent<tk2dSprite> ().SetSprite ("icon_eraser_" + _playerNo);
		mTurnCutInObj.transform.FindChild ("PlayerNo").GetComponent<tk2dSprite> ().SetSprite ("text_player_" + _playerNo);
		mTurnCutInObj.SetActive (true);
		delayTime = _delay;
		mIntervalTurnCutIn = INTERVAL_TIME;
		mTurnCutInAlpha = 0.0f;
	}

}

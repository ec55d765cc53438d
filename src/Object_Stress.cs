/*
 * Pulses a set of transforms. Awake records each transform's starting scale, Update scales every
 * one by a sine of elapsed time, and Reset restores the recorded scales and restarts the timer.
 */
using UnityEngine;

public class Object_Stress : MonoBehaviour 
{
	[SerializeField] 
	private float STRESS_SPEED = 4.0f;
	[SerializeField] 
	private float STRESS_SCALE = 1.05f;

	public Transform[] mSprite;
	float mTime;

	Vector3[] mSpriteSize;
	// Use this for initialization
	void Awake () 
	{
		mTime = 0.0f;
		
		mSpriteSize = new Vector3[mSprite.Length];
		for(int i = 0; i < mSprite.Length; i++)
		{
			mSpriteSize[i] = mSprite[i].transform.localScale;
		}

		// Turns the factor into an amplitude: 1.05 becomes 0.05, so the scale swings between 0.95
		// and 1.05 of the original.
		STRESS_SCALE -= 1.0f;
	}
	

	// Update is called once per frame
	void Update () 
	{
		mTime += Time.deltaTime;

		for(int i = 0; i < mSprite.Length; i++)
		{
			mSprite[i].transform.localScale = mSpriteSize[i] * (1.0f + Mathf.Sin(mTime * STRESS_SPEED) * STRESS_SCALE);
		}
	}

	//! リセット処理
	public void Reset()
	{
		mTime = 0.0f;
		for(int i = 0; i < mSprite.Length; i++)
		{
			mSprite[i].transform.localScale = mSpriteSize[i];
		}
	}
}

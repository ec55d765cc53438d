using UnityEngine;

public class Arrow_Blink : MonoBehaviour 
{
	[SerializeField] 
	private tk2dSpriteController mSprite;

	[SerializeField]
    private float BLINK_SPEED;

    private float mTime;


	// Use this for initialization
	void Awake () 
	{
		mTime = 0.0f;
	}
	
	// Update is called once per frame
	void Update () 
	{
		mTime += Time.deltaTime;
		// Sine goes from -1 to 1, so the sprite is hidden for half of each cycle. BLINK_SPEED is
		// in radians per second.
		mSprite.ColorA = Mathf.Sin( mTime * BLINK_SPEED );
	}
}

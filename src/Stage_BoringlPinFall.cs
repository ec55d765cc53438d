using UnityEngine;

public class Stage_BoringlPinFall : MonoBehaviour
{
	[SerializeField][Header("ピン")]
	private Challenge_Object[] pin;

	// Use this for initialization
	void Start()
	{

	}

	// Update is called once per frame
	void Update()
	{
		// Pins are only settled between shots, while the player is on standby. A knocked pin is
		// marked dropped, held upright against further tipping and taken out of collisions so it
		// cannot be scored or hit again.
		if(SingletonCustom<Challenge_PlayerManager>.Instance.IsPlayerStandby()) {
			for(int i = 0; i < pin.Length; i++) {
				if(pin[i].IsFall()) {
					pin[i].STATE_DROP();
					pin[i].rigidbody.constraints	= RigidbodyConstraints.FreezeRotation;
					pin[i].collider.enabled			= false;
				}
			}
		}
	}
}

/*
 * Reacts when an object tagged as the player touches this one, through either a trigger or a
 * collision. It plays a particle effect if that effect is not already running and frees a
 * rigidbody when IS_DISABLE_KINEMATIC is set. It also stops a Challenge_MovePath and disables a
 * Challenge_DirControl. Any of these references may be left empty and is then skipped.
 */
using UnityEngine;

public class Challenge_HitAction : MonoBehaviour
 {
	[Header( "対象リジッドボディ" )]
	[SerializeField]
	private bool						IS_DISABLE_KINEMATIC;
	[Header( "対象リジッドボディ" )]
	[SerializeField]
	private Rigidbody					targetRidgid;
	
	[Header( "移動停止" )]
	[SerializeField]
	private Challenge_MovePath			movePath;
	
	[Header( "再生エフェクト" )]
	[SerializeField]
	private ParticleSystem				particleSystem;
	
	[Header( "方向制御停止" )]
	[SerializeField]
	private Challenge_DirControl		dirControl;

	[Header( "加算移動力" )]
	[SerializeField]
	private Vector3						addVelosity;

	#region MONOBEHAVIOUR FUNCTIONS
	// 衝突時
	void OnTriggerEnter( Collider _col )
	{	

		if( _col.gameObject.tag == Challenge_Data.TAG_PLAYER )
		{
			Action( );
		}
	}
	void OnCollisionEnter( Collision _col )
	{	
		if( _col.gameObject.tag == Challenge_Data.TAG_PLAYER )
		{
			Action( );
		}
	}
	#endregion
	
	#region PRIVATE FUNCTIONS
	void Action( )
	{
		// The isPlaying check keeps repeated hits from restarting an effect that is still running.
		if( particleSystem != null && !particleSystem.isPlaying )
		{
			particleSystem.Play( );
		}
		
		if( targetRidgid != null && IS_DISABLE_KINEMATIC )
		{
			// Clears every constraint, freeing all position and rotation axes; isKinematic itself
			// is left unchanged.
			targetRidgid.constraints		= RigidbodyConstraints.None;
		}
		
		if( movePath != null )
		{
			movePath.Stop( );
		}
		
		if( dirControl != null )
		{
			dirControl.enabled				= false;
		}
	}

	#endregion
}

/*
 * Stores field sizes by index in a serialized Vector3 array, with x as width and z as length, and
 * answers size and edge-position queries against this object's position.
 */
using UnityEngine;



public class FieldSizeManager : MonoBehaviour {

	const int FRONT_ANCHOR = 0;
	const int REAR_ANCHOR = 1;
	const int LEFT_ANCHOR = 2;
	const int RIGHT_ANCHOR = 3;

    [SerializeField]
	private Vector3[] mFieldSizeData;

	void OnDrawGizmos() 
	{
	}

	public float GetFieldLength( int _no )
	{
		// An out-of-range index logs an error and returns 0 instead of throwing.
		if( _no < mFieldSizeData.Length && _no >= 0)
		{
			return mFieldSizeData[_no].z;
		}
		else
		{
			Debug.LogError( "No Field Data" );
			return 0.0f;
		}
	}
	public float GetFieldWidth( int _no )
	{
		if( _no < mFieldSizeData.Length && _no >= 0)
		{
			return mFieldSizeData[_no].x;
		}
		else
		{
			Debug.LogError( "No Field Data" );
			return 0.0f;
		}
	}
	/// <summary>
	/// Edges are position ± half the size; e.g. z size 10 at position.z 5 gives front 0 and rear
	/// 10, and an unknown _pos returns 0.
	/// </summary>
	public float GetPos( int _no , int _pos )
	{
		switch( _pos )
		{
		case FRONT_ANCHOR:
			return transform.position.z - mFieldSizeData[_no].z * 0.5f ;
		case REAR_ANCHOR:
			return transform.position.z + mFieldSizeData[_no].z * 0.5f ;
		case LEFT_ANCHOR:
			return transform.position.x - mFieldSizeData[_no].x * 0.5f ;
		case RIGHT_ANCHOR:
			return transform.position.x + mFieldSizeData[_no].x * 0.5f ;
		}

		return 0.0f;
	}
}

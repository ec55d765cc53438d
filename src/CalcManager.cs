using UnityEngine;

/// <summary>
/// Scratch values that callers fill and read in place (fields, so their members can be set one
/// by one), and a few maths helpers.
/// </summary>
public class CalcManager
{
	public enum AXIS
	{
		X,
		Y,
		Z,
	}

	public static Vector3		mCalcVector3;
	public static Vector2		mCalcVector2;
	public static float			mCalcFloat;
	public static int			mCalcInt;
	public static Quaternion	mCalcQuaternion	= Quaternion.identity;
	public static Vector3		mVector3Zero	= Vector3.zero;

	//２点間の距離
	public static float Length( Vector3 _a, Vector3 _b )
	{
		return ( _a - _b ).magnitude;
	}

	/// <summary>
	/// 2D cross product (z of a x b): positive when b turns counter-clockwise from a.
	/// </summary>
	public static float Vec2Cross( Vector2 _a, Vector2 _b )
	{
		return _a.x * _b.y - _a.y * _b.x;
	}

	/// <summary>
	/// True when _value lies within _range of _center.
	/// </summary>
	public static bool ChackRange( float _value, float _center, float _range )
	{
		return Mathf.Abs( _value - _center ) <= _range;
	}

	/// <summary>
	/// Turns _pos about _center by _deg degrees around the given axis (the plane across it).
	/// </summary>
	public static Vector3 PosRotation2D( Vector3 _pos, Vector3 _center, float _deg, AXIS _axis )
	{
		Vector3 axis = _axis == AXIS.X ? Vector3.right : ( _axis == AXIS.Y ? Vector3.up : Vector3.forward );
		return _center + Quaternion.AngleAxis( _deg, axis ) * ( _pos - _center );
	}

	/// <summary>
	/// Shuffles the array in place (Fisher-Yates) and returns it.
	/// </summary>
	public static T[] ShuffleList<T>( T[] _list )
	{
		for( int i = _list.Length - 1; i > 0; i-- )
		{
			int j = Random.Range( 0, i + 1 );
			T work = _list[i];
			_list[i] = _list[j];
			_list[j] = work;
		}
		return _list;
	}
}

/*
 * Extension methods on Transform that change one axis of position, rotation or scale. Each one
 * reads the Vector3, edits one part and writes the whole vector back, because the property hands
 * out a copy and changing only its x would not move the Transform. The Add versions call the
 * matching Set with the current value plus the offset.
 */
using UnityEngine;

/// <summary>
/// Transform shortcuts that set or add one component of the position, rotation or scale and
/// leave the others as they are.
/// </summary>
public static class TransformExtension
{
	//-------------------------------- 座標
	public static void SetPositionX( this Transform _trans, float _x )
	{
		// This sets the world position, so under a parent the local position changes as needed to
		// reach this world x.
		Vector3 v = _trans.position;	v.x = _x;	_trans.position = v;
	}
	public static void SetPositionY( this Transform _trans, float _y )
	{
		Vector3 v = _trans.position;	v.y = _y;	_trans.position = v;
	}
	public static void AddPositionX( this Transform _trans, float _x )
	{
		SetPositionX( _trans, _trans.position.x + _x );
	}
	public static void SetLocalPosition( this Transform _trans, float _x, float _y, float _z )
	{
		_trans.localPosition = new Vector3( _x, _y, _z );
	}
	public static void SetLocalPositionX( this Transform _trans, float _x )
	{
		Vector3 v = _trans.localPosition;	v.x = _x;	_trans.localPosition = v;
	}
	public static void SetLocalPositionY( this Transform _trans, float _y )
	{
		Vector3 v = _trans.localPosition;	v.y = _y;	_trans.localPosition = v;
	}
	public static void SetLocalPositionZ( this Transform _trans, float _z )
	{
		Vector3 v = _trans.localPosition;	v.z = _z;	_trans.localPosition = v;
	}
	public static void AddLocalPositionX( this Transform _trans, float _x )
	{
		SetLocalPositionX( _trans, _trans.localPosition.x + _x );
	}
	public static void AddLocalPositionY( this Transform _trans, float _y )
	{
		SetLocalPositionY( _trans, _trans.localPosition.y + _y );
	}
	public static void AddLocalPositionZ( this Transform _trans, float _z )
	{
		SetLocalPositionZ( _trans, _trans.localPosition.z + _z );
	}

	//-------------------------------- 角度
	public static void SetEulerAnglesY( this Transform _trans, float _y )
	{
		// eulerAngles are read back from the rotation, so the other two axes come back in their 0
		// to 360 form rather than as last written.
		Vector3 v = _trans.eulerAngles;	v.y = _y;	_trans.eulerAngles = v;
	}
	public static void SetEulerAnglesZ( this Transform _trans, float _z )
	{
		Vector3 v = _trans.eulerAngles;	v.z = _z;	_trans.eulerAngles = v;
	}
	public static void SetLocalEulerAngles( this Transform _trans, float _x, float _y, float _z )
	{
		_trans.localEulerAngles = new Vector3( _x, _y, _z );
	}
	public static void SetLocalEulerAnglesX( this Transform _trans, float _x )
	{
		Vector3 v = _trans.localEulerAngles;	v.x = _x;	_trans.localEulerAngles = v;
	}
	public static void SetLocalEulerAnglesY( this Transform _trans, float _y )
	{
		Vector3 v = _trans.localEulerAngles;	v.y = _y;	_trans.localEulerAngles = v;
	}
	public static void SetLocalEulerAnglesZ( this Transform _trans, float _z )
	{
		Vector3 v = _trans.localEulerAngles;	v.z = _z;	_trans.localEulerAngles = v;
	}
	public static void AddLocalEulerAnglesX( this Transform _trans, float _x )
	{
		// Adds go through the value read back, so 350 plus 20 gives 370, which then reads back as
		// 10.
		SetLocalEulerAnglesX( _trans, _trans.localEulerAngles.x + _x );
	}
	public static void AddLocalEulerAnglesY( this Transform _trans, float _y )
	{
		SetLocalEulerAnglesY( _trans, _trans.localEulerAngles.y + _y );
	}
	public static void AddLocalEulerAnglesZ( this Transform _trans, float _z )
	{
		SetLocalEulerAnglesZ( _trans, _trans.localEulerAngles.z + _z );
	}

	/// <summary>
	/// World euler angles with every axis brought into [0, 360), so a tilt of -90 reads 270.
	/// </summary>
	public static Vector3 GetNegativeNumberRotation( this Transform _trans )
	{
		Vector3 v = _trans.eulerAngles;
		// Repeat maps -90 to 270 and 360 to 0; the extra % 360.0f guards against a float result
		// that rounds up to exactly 360.
		return new Vector3( Mathf.Repeat( v.x, 360.0f ) % 360.0f, Mathf.Repeat( v.y, 360.0f ) % 360.0f, Mathf.Repeat( v.z, 360.0f ) % 360.0f );
	}

	//-------------------------------- スケール
	public static void SetLocalScale( this Transform _trans, float _x, float _y, float _z )
	{
		_trans.localScale = new Vector3( _x, _y, _z );
	}
	/// <summary>
	/// Sets x and y; z keeps its value.
	/// </summary>
	public static void SetLocalScale( this Transform _trans, float _x, float _y )
	{
		_trans.localScale = new Vector3( _x, _y, _trans.localScale.z );
	}
	public static void SetLocalScaleY( this Transform _trans, float _y )
	{
		Vector3 v = _trans.localScale;	v.y = _y;	_trans.localScale = v;
	}
	public static void AddLocalScale( this Transform _trans, float _x, float _y, float _z )
	{
		// A negative value shrinks the scale, and taking an axis below zero mirrors the object on
		// that axis.
		_trans.localScale += new Vector3( _x, _y, _z );
	}
}

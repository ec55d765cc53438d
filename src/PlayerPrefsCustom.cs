using UnityEngine;

/// <summary>
/// PlayerPrefs for values the engine's store has no type for: a Vector3 is kept as three floats
/// under the key with "_X", "_Y" and "_Z" added.
/// </summary>
public class PlayerPrefsCustom
{
	public static void SetVector3( string _key, Vector3 _value )
	{
		PlayerPrefs.SetFloat( _key + "_X", _value.x );
		PlayerPrefs.SetFloat( _key + "_Y", _value.y );
		PlayerPrefs.SetFloat( _key + "_Z", _value.z );
	}

	//保存がなければゼロ
	public static Vector3 GetVector3( string _key )
	{
		return new Vector3( PlayerPrefs.GetFloat( _key + "_X" ), PlayerPrefs.GetFloat( _key + "_Y" ), PlayerPrefs.GetFloat( _key + "_Z" ) );
	}
}

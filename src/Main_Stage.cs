/*
 * Supplies spawn anchor transforms chosen by player count and player slot, and applies one
 * material to every desk object.
 */
using UnityEngine;

public class Main_Stage : MonoBehaviour {

	public Transform[] createAnchor2Player = new Transform[2];
	public Transform[] createAnchor3Player = new Transform[3];
	public Transform[] createAnchor4Player = new Transform[4];
	public Transform[] createAnchorSingleMode;

	[SerializeField]
	private GameObject[] deskObject;


	public Transform GetCreateEraserTransform( int _PlayerNum , int _PlayerNo , bool _singleMode )
	{
		switch ( _PlayerNum )
		{
		case 2:
			// In two-player single mode, a slot uses its single-mode anchor only if one exists;
			// e.g. _PlayerNo 1 needs at least two single-mode anchors, otherwise the two-player
			// anchor is used.
			if( _singleMode && ThereIsCreateAnchorSingleMode( _PlayerNo ))
			{
				return createAnchorSingleMode[_PlayerNo];
			}
			return createAnchor2Player[_PlayerNo];
		case 3:
			return createAnchor3Player[_PlayerNo];
		case 4:
			return createAnchor4Player[_PlayerNo];
		// Counts other than 2, 3 or 4 log a message and return null, so callers must handle null.
		default:
			Debug.Log( "プレイヤーの人数が正しくありません" );
			return null;
		}

	}

	public bool ThereIsCreateAnchorSingleMode( int _PlayerNo )
	{
		if( createAnchorSingleMode == null )
			return false;

		return createAnchorSingleMode.Length > _PlayerNo ;
	}

	/// <summary>
	/// 机のマテリアル変更
	/// </summary>
	public void ChangeDeskMaterial( Material _mat )
	{
		for ( int i = 0 ; i < deskObject.Length ; i++ )
		{
			deskObject[i].renderer.material = _mat;
		}
	}

}

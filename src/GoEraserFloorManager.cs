/*
 * Leapfrogs two floor segments along z so the floor follows the eraser. If the eraser lies
 * strictly within 70 units of one segment's z, the other is moved 140 units ahead of or behind it,
 * on the eraser's side. Example: floor 0 at z 0 and the eraser at 30 move floor 1 to z 140; at
 * exactly 70 neither range matches.
 */
using UnityEngine;

public class GoEraserFloorManager : SingletonCustom<GoEraserFloorManager>
{
	[SerializeField]
	[Header("床のオブジェクト")]
	Transform[] floorObj		= new Transform[2];											// 床のオブジェクト
	
	// 消しゴムくんによってモビングフロアを移動させる
	public void MoveFloor( Vector3 _eraserPos )
	{
		if( _eraserPos.z > floorObj[0].position.z - 70f &&
		   _eraserPos.z < floorObj[0].position.z + 70f ){
			if( _eraserPos.z > floorObj[0].position.z ){
				floorObj[1].position		= new Vector3( floorObj[1].position.x, floorObj[1].position.y, floorObj[0].position.z + 140f );
			}else{
				floorObj[1].position		= new Vector3( floorObj[1].position.x, floorObj[1].position.y, floorObj[0].position.z - 140f );
			}
		}else if( _eraserPos.z > floorObj[1].position.z - 70f &&
		          _eraserPos.z < floorObj[1].position.z + 70f ){
			if( _eraserPos.z > floorObj[1].position.z ){
				floorObj[0].position		= new Vector3( floorObj[0].position.x, floorObj[0].position.y, floorObj[1].position.z + 140f );
			}else{
				floorObj[0].position		= new Vector3( floorObj[0].position.x, floorObj[0].position.y, floorObj[1].position.z - 140f );
			}
		}
	}

	// フロアの座標を設定する
	public void SetFloorPos( int _no, Vector3 _pos ){
		floorObj[_no].position	= _pos;
	}

	// フロアの座標を返す
	public Vector3 GetFloorPos( int _no ){
		return floorObj[_no].position;
	}
}

/*
 * Runs the enemy side of a custom-eraser battle. Awake either builds one enemy from saved custom
 * data or activates the preplaced enemies. Each frame, when the stage manager allows an enemy move
 * and every piece has stopped, Update flicks one enemy toward the player's eraser with a slightly
 * randomized angle and a spin, then hands the turn back once that enemy stops or drops. Enemies
 * move in round-robin order through mEnemyMoveNo, skipping dropped ones. CreateCustomEraser
 * assembles an eraser from a base prefab plus parts, applying each part's rotation, standing,
 * flipping, scaling, colour and centering.
 */
using UnityEngine;

/// <summary>
/// カスタマイズバトル処理
/// </summary>
public class Challenge_CustomizeBattle : MonoBehaviour {

	/// <summary>
	/// Fallback enemies, used and activated in Awake only when no saved custom eraser data exists.
	/// </summary>
	[SerializeField] private Challenge_Enemy[] mPreCustomize;

	/// <summary>
	/// 敵の一覧
	/// </summary>
	private Challenge_Enemy[] mEnemy;

	/// <summary>
	/// 敵の動き番号
	/// </summary>
	private int mEnemyMoveNo = 0;
	/// <summary>
	/// Maximum random deviation of a flick, in radians, on either side of the straight line to the
	/// player; 5 degrees gives about 0.0873.
	/// </summary>
	private float ENEMY_DIR_TILT;

	/// <summary>
	/// In degrees, and read only in Awake, so changing it later has no effect on the tilt.
	/// </summary>
	[ SerializeField ]
		private float ENEMY_ERROR = 5.0f;


	/// <summary>
	/// ショット時のFLG
	/// </summary>
	private bool mShotFlg = false;
	/// <summary>
	/// Set through SetFreezeFlg; while true, every Update raises the enemy stop flag and cancels
	/// any pending shot, so no enemy flicks.
	/// </summary>
	private bool mFreezeFlg = false;

	/// <summary>
	/// When on, the spin given to a flicked enemy is scaled by that enemy's GetRotPower.
	/// </summary>
	[HeaderAttribute("回転威力調整")]
	[SerializeField]
	private bool ROT_ADJUST;


	/// <summary>
	/// 初期化処理
	/// </summary>
	void Awake() {
		// Must run before any Update, because the shot code reads only ENEMY_DIR_TILT.
		ENEMY_DIR_TILT = Mathf.Deg2Rad * ENEMY_ERROR;

		// A null or empty result selects the preplaced enemies instead of building a custom one.
		string tData = CustomDataManager.GetCustomEraserData( CustomDataManager.ERASER_FIRST_NO );
		if( tData != null && tData != string.Empty ) {
			mEnemy = new Challenge_Enemy[ 1 ];

			mEnemy[ 0 ] = CreateCustomEraser( CustomDataManager.ConvertCustomEraserData( tData ), transform.position, transform.rotation );
			mEnemy[ 0 ].transform.parent = transform;
			// The mass comes from the puck status with the same number as the custom data, so the
			// built eraser weighs what that slot defines.
			mEnemy[ 0 ].rigidbody.mass = PuckStatusManager.GetPuckStatus( CustomDataManager.ERASER_FIRST_NO ).mMass;
		} else {

			// mEnemy refers to the same array as mPreCustomize. If it is empty, IsAllEnemyDestroy
			// returns true and the first Update reports a clear.
			mEnemy = mPreCustomize;
			for( int i = 0; i < mEnemy.Length; ++i ) {
				mEnemy[ i ].gameObject.SetActive( true );
			}
		}

		for( int i = 0; i < mEnemy.Length; ++i ) {
			mEnemy[ i ].STATE_STOP_CHECK();
		}


		mEnemyMoveNo = 0;
	}
	
	/// <summary>
	/// 更新処理
	/// </summary>
	void Update() {
		// Checked first so a clear overrides everything else; the return also skips the failure
		// check below.
		if( IsAllEnemyDestroy() ) {
			//すべて倒した場合クリア
			SingletonCustom<Challenge_StageManager>.Instance.SetGameClear( true );
			return;
		}

		if( mFreezeFlg ) {
			SingletonCustom<Challenge_StageManager>.Instance.SetEnemyStopFlg( true );
			mShotFlg = false;
		}
		else if( SingletonCustom<Challenge_StageManager>.Instance.IsEnemy() &&
			SingletonCustom<Challenge_PlayerManager>.Instance.GetMyEraser( -1 ).IsStop() &&
			IsAllEnemyStop() == true
			&& SingletonCustom<Challenge_StageManager>.Instance.IsEnemyStop() == false ) {

			// Reached only when it is the enemy's turn, the player's eraser is stopped, every
			// enemy is stopped or dropped, and the enemy stop flag has not been raised yet.
			Debug.Log( "敵が移動可能の場合" );

			// mShotFlg limits each turn to one flick; later frames only wait for the shot enemy to
			// settle.
			if( mShotFlg == false ) {
				// Skips dropped enemies. The loop ends because IsAllEnemyDestroy was false at the
				// top of this Update, so at least one enemy remains.
				while( mEnemy[ mEnemyMoveNo ].IsDrop() ) {
					mEnemyMoveNo = ( mEnemyMoveNo + 1 ) % mEnemy.Length;
				}
				Debug.Log( "弾く" );
				//距離計算
				CalcManager.mCalcFloat = mEnemy[ mEnemyMoveNo ].GetShootPower() / 17.0f;

				//方向を決める
				CalcManager.mCalcVector3 = Vector3.Normalize( SingletonCustom<Challenge_PlayerManager>.Instance.GetMyEraser( -1 ).transform.position - mEnemy[ mEnemyMoveNo ].transform.position ) * CalcManager.mCalcFloat;
				// The speed is shoot power divided by 17, directed at the player's eraser; a power
				// of 34 gives a speed of 2.
				Vector3 tVel = CalcManager.mCalcVector3;
				// Random angle in the range plus or minus ENEMY_DIR_TILT.
				CalcManager.mCalcFloat = Random.Range( -ENEMY_DIR_TILT, ENEMY_DIR_TILT );
				// These two lines rotate the velocity in the XZ plane by the random angle.
				// Example: (0,0,2) with 0.1 rad becomes about (-0.2,0,1.99).
				tVel.x = CalcManager.mCalcVector3.x * Mathf.Cos( CalcManager.mCalcFloat ) - CalcManager.mCalcVector3.z * Mathf.Sin( CalcManager.mCalcFloat );
				tVel.z = CalcManager.mCalcVector3.x * Mathf.Sin( CalcManager.mCalcFloat ) + CalcManager.mCalcVector3.z * Mathf.Cos( CalcManager.mCalcFloat );
				// Zeroed so the flick stays horizontal even when the player's eraser sits at a
				// different height.
				tVel.y = 0.0f;
				mEnemy[ mEnemyMoveNo ].rigidbody.velocity = tVel;

				// Spin about Y takes the flick speed, measured by CalcManager.Length from
				// mVector3Zero to tVel.
				CalcManager.mCalcVector3.y = CalcManager.Length( CalcManager.mVector3Zero, tVel );
				CalcManager.mCalcVector3.x = 0.0f;
				CalcManager.mCalcVector3.z = 0.0f;

				if (ROT_ADJUST)
					CalcManager.mCalcVector3.y *= mEnemy [mEnemyMoveNo].GetRotPower ();

				// Speed 2 gives an angular velocity of (0,-8,0). With ROT_ADJUST on and a rot
				// power of 0.5, it becomes (0,-4,0).
				mEnemy[ mEnemyMoveNo ].rigidbody.angularVelocity = CalcManager.mCalcVector3 * -4.0f;

				mEnemy[ mEnemyMoveNo ].STATE_STOP_CHECK();


				mShotFlg = true;
			}

			if( mEnemy[ mEnemyMoveNo ].IsStop() || mEnemy[ mEnemyMoveNo ].IsDrop() ) {
				Debug.Log( "ターン切り替え" );
				// Raising the stop flag makes the turn condition above false on later frames,
				// which hands control back.
				SingletonCustom<Challenge_StageManager>.Instance.SetEnemyStopFlg( true );
				mShotFlg = false;

				//ターン切り替え
				if( IsAllEnemyDestroy() == false ) {
					// Advances to the next enemy that has not dropped, wrapping at the end. With 3
					// enemies, current 2 and enemy 0 dropped, it moves 2 to 0 to 1.
					do {
						++mEnemyMoveNo;
						if( mEnemyMoveNo >= mEnemy.Length )
							mEnemyMoveNo = 0;
					} while( mEnemy[ mEnemyMoveNo ].IsDrop() == true );
				}

				 
			}
		}

		// Runs even while frozen: the player's eraser dropping outside an enemy-stop phase reports
		// a failure.
		if( SingletonCustom<Challenge_StageManager>.Instance.IsEnemyStop() == false &&
			SingletonCustom<Challenge_PlayerManager>.Instance.GetMyEraser( -1 ).IsDrop() ) {
			SingletonCustom<Challenge_StageManager>.Instance.SetGameOnceFailed( true );
		}
	}

	/// <summary>
	/// すべてが場外に出たかどうか
	/// </summary>
	public bool IsAllEnemyDestroy() {
		// Returns true only when every enemy has dropped, and also for an empty array.
		for( int i = 0; i < mEnemy.Length; ++i ) {
			if( mEnemy[ i ].IsDrop() == false ) {
				return false;
			}
		}

		return true;
	}

	/// <summary>
	/// すべてが停止しているかどうか
	/// </summary>
	public bool IsAllEnemyStop() {
		for( int i = 0; i < mEnemy.Length; ++i ) {
			// Dropped enemies count as stopped, so a piece lying off the field never blocks the
			// next turn.
			if( mEnemy[ i ].IsStop() == false && mEnemy[ i ].IsDrop() == false ) {
				return false;
			}
		}

		return true;
	}

	/// <summary>
	/// While set, Update suppresses all enemy shots.
	/// </summary>
	public void SetFreezeFlg( bool _flg ) {
		mFreezeFlg = _flg;
	}

	/// <summary>
	/// Builds an eraser from _data. _centerFlg shifts every part by centerPos, and _isCollider
	/// false disables MeshColliders on the parts' direct children. With null objData the bare base
	/// prefab is returned.
	/// </summary>
	public Challenge_Enemy CreateCustomEraser( CustomDataManager.CustomEraserData _data, Vector3 _pos, Quaternion _rot, bool _centerFlg = true, bool _isCollider = true ) {
		Challenge_Enemy tPrefab = (Challenge_Enemy)Instantiate( baseCustomEraserPrefab, _pos, _rot );
		if( _data.objData != null ) {
			CustomObject[] tObj = new CustomObject[ _data.objData.Length ];
			for( int i = 0; i < _data.objData.Length; ++i ) {
				// objNo indexes customEraserObject, so a number outside that array throws.
				tObj[ i ] = (CustomObject)Instantiate( customEraserObject[ _data.objData[ i ].objNo ] );
				tObj[ i ].transform.parent = tPrefab.gameObject.transform;
				
				tObj[ i ].transform.localPosition = _data.objData[ i ].localPos;
				// Local rotation is reset first so the rotations below start from zero.
				tObj[ i ].transform.localEulerAngles = Vector3.zero;
				tObj[ i ].transform.localScale = Vector3.one;

				// Only direct children are examined, because enumerating a Transform yields its
				// direct children.
				if( !_isCollider ){
					//コリジョン削除
						foreach( Transform child in tObj[i].transform ){
							if( child.GetComponent<MeshCollider>() != null ){
								child.GetComponent<MeshCollider>().enabled = false;
							}
						}
				}


				// rotNo 0 to 3 gives quarter turns about Y; any other value leaves the part
				// unrotated.
				switch( _data.objData[ i ].rotNo ) {
				case 0:
					break;
				case 1:
					tObj[ i ].transform.AddLocalEulerAnglesY( 90.0f );
					break;
				case 2:
					tObj[ i ].transform.AddLocalEulerAnglesY( 180.0f );
					break;
				case 3:
					tObj[ i ].transform.AddLocalEulerAnglesY( 270.0f );
					break;
				}

				//------------
				//壁を立たせる
				if( _data.objData[ i ].standNo != 0 ) {
					// standNo 1 tips the part about Z and 2 tips it about X. Other nonzero values
					// rotate nothing, but still apply the offset below.
					if( _data.objData[ i ].standNo == 1 ) {
						tObj[ i ].transform.AddLocalEulerAnglesZ( 90.0f );
					}
					else if( _data.objData[ i ].standNo == 2 ) {
						tObj[ i ].transform.AddLocalEulerAnglesX( -90.0f );
					}


					if( tObj[ i ].IsStandOffset() ) {
						//------------
						//壁を立たせる時にそのままの位置じゃ表示がおかしくなるので少し下げる
						float tGridSize = CustomGridManager.TOTAL_GRID_SIZE / CustomGridManager.MAX_GRID_NUM_X / 2.0f;
						// Each child is lowered by half a grid cell, which is TOTAL_GRID_SIZE
						// divided by MAX_GRID_NUM_X, halved.
						foreach( Transform child in tObj[ i ].transform ) {
							child.AddLocalPositionY( -tGridSize );
						}
					}
				}
				//------------

				//------------
				//180度に反転
				if( _data.objData[ i ].reverseNo == 1 ) {
					// Part 3 is flipped differently. Each collider child turns 180 degrees about X
					// around a point raised (scaleNo + 2.5) / 2 cells, for example 1.75 cells when
					// scaleNo is 1.
					if( _data.objData[ i ].objNo != 3 ) {
						tObj[ i ].transform.AddLocalEulerAnglesZ( 180.0f );				//Zで反転
					}
					else{
						foreach( Transform child in tObj[ i ].transform ){
							if( child.GetComponent<MeshCollider>() ){
								Vector3 tCenterPos = child.transform.position; 
								tCenterPos = new Vector3( tCenterPos.x, child.transform.position.y + (_data.objData[i].scaleNo+2.5f) / 2.0f * (CustomGridManager.TOTAL_GRID_SIZE / CustomGridManager.MAX_GRID_NUM_X), child.transform.position.z);
								child.RotateAround( tCenterPos, new Vector3(1.0f,0.0f,0.0f), 180.0f );
							}
						}

					}
				}
				//------------

				//-----------
				//拡大
				if( _data.objData[ i ].scaleNo > 0&& _data.objData[ i ].objNo == 3 ) {
					// Only part 3 with scaleNo above 0 is enlarged. The per-axis step is
					// ScaleRatio / ElementNum, and an axis with ElementNum 0 stays 0. With
					// ElementNum x 2 and ratio 1, each step adds 0.5, and scaleNo 2 adds 1.0.
					Vector3 tSetScale = tObj[ i ].GetElementNum();
					if( tSetScale.x > 0 ) {
						tSetScale.x = 1.0f / tObj[ i ].GetElementNum().x * tObj[ i ].GetScaleRatio().x;
					}
					if( tSetScale.y > 0 ) {
						tSetScale.y = 1.0f / tObj[ i ].GetElementNum().y * tObj[ i ].GetScaleRatio().y;
					}
					if( tSetScale.z > 0 ) {
						tSetScale.z = 1.0f / tObj[ i ].GetElementNum().z * tObj[ i ].GetScaleRatio().z;
					}

					for( int j = 0; j < _data.objData[ i ].scaleNo; ++j ) {
						foreach( Transform child in tObj[i].transform ){
							if( child.GetComponent<MeshCollider>() ){
								child.AddLocalScale( tSetScale.x, tSetScale.y, tSetScale.z );
							}
						}
					}
				}
				//-----------

				//-----------
				//色を変える
				if( _data.colorNo != 0 ) {
					// colorNo 0 keeps the part's own colour.
					tObj[ i ].ChangeColor( _data.colorNo );
				}
				//-----------
			}



			//----------
			//センターに合わせる
			if( _centerFlg ) {
				// Applied after every part is placed; note centerPos.y is added to local Z.
				for( int i = 0; i < tObj.Length; ++i ) {
					tObj[ i ].transform.SetLocalPositionX( tObj[ i ].transform.localPosition.x + _data.centerPos.x );
					tObj[ i ].transform.SetLocalPositionZ( tObj[ i ].transform.localPosition.z + _data.centerPos.y );
				}
			}
			//----------
		}

		return tPrefab;
	}

	//////////////////////
	/// インスペクタ用 ///
	//////////////////////
	[SerializeField]
	private Challenge_Enemy baseCustomEraserPrefab;
	/// <summary>
	/// Part prefabs, indexed by objNo in CreateCustomEraser.
	/// </summary>
	[SerializeField]
	private CustomObject[] customEraserObject;
}

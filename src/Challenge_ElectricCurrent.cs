/*
 * Counts pieces that touch this object and freezes the first one counted, making it kinematic and
 * playing a contact effect. IS_MOMENT chooses whether the enter callbacks or the stay callbacks do
 * the counting, and the stay callbacks also require the piece to be stopped. Player erasers are
 * found through the player manager, and tagged objects or targets are counted when IS_OBJ_CHECK or
 * IS_TARGET_CHECK is set. AddHitCount filters by an optional per-axis range and records each
 * object once. After that, isHit blocks further counts until ReduceHitCount or GetResetHitData
 * clears it.
 */
using UnityEngine;

/// <summary>
/// 電流処理
/// </summary>
public class Challenge_ElectricCurrent : MonoBehaviour {

	[SerializeField][HeaderAttribute("接触時エフェクト")]
	/// <summary>
	/// 通電時に鳴らすエフェクト
	/// </summary>
	private ParticleSystem contactEffect;

	[SerializeField][HeaderAttribute("電流エフェクト")]
	/// <summary>
	/// 通電時のエフェクト
	/// </summary>
	private ParticleSystem[] electricCurrent;

	/// <summary>
	/// 通電しているかどうか
	/// </summary>
	private bool isEnergization;



	[SerializeField][HeaderAttribute("プレイヤーを確認")]
	/// <summary>
	/// プレイヤーの何かに触れているかを確認
	/// </summary>
	private bool IS_PLAYER_CHECK = true;

	[SerializeField][HeaderAttribute("メイン処理")]
	/// <summary>
	/// メイン処理として扱うかどうか
	/// </summary>
	private bool IS_MAIN;

	[SerializeField][HeaderAttribute("サブ処理")]
	/// <summary>
	/// メイン処理用のサブ処理として扱う
	/// </summary>
	private Challenge_ElectricCurrent[] subProcessing;

	[SerializeField][HeaderAttribute("当たればOK")]
	/// <summary>
	/// 当たり判定に入った時点で判定するかどうか
	/// </summary>
	private bool IS_MOMENT;


	[SerializeField][HeaderAttribute("オブジェクトを確認")]
	/// <summary>
	/// オブジェクトを確認するかどうか
	/// </summary>
	private bool IS_OBJ_CHECK;

	[SerializeField][HeaderAttribute("ターゲットを確認")]
	/// <summary>
	/// ターゲットを確認するかどうか
	/// </summary>
	private bool IS_TARGET_CHECK;

	/// <summary>
	/// チェック済のオブジェクトリスト
	/// </summary>
	private System.Collections.Generic.List<GameObject> mCheckObjList = new System.Collections.Generic.List<GameObject>();

	/// <summary>
	/// カウント数
	/// </summary>
	private int hitCnt;

	/// <summary>
	/// 当たっているかどうか
	/// </summary>
	private bool isHit;

	/// <summary>
	/// Zero or less disables the range test. Otherwise each enabled axis is compared on its own,
	/// giving a box rather than a sphere: with a range of 1 and X enabled, an X offset of 1.5 is
	/// rejected.
	/// </summary>
	[SerializeField][HeaderAttribute("有効範囲(半径)")]
	/// <summary>
	/// 有効範囲を設定して触れる　0.0で全域扱う
	/// </summary>
	private float effectiveRange;

	[SerializeField][HeaderAttribute("有効範囲(X軸判定)")]
	/// <summary>
	/// 有効範囲を判定に含めるかどうか(X軸)
	/// </summary>
	private bool effectiveRangeX;
	[SerializeField][HeaderAttribute("有効範囲(Y軸判定)")]
	/// <summary>
	/// 有効範囲を判定に含めるかどうか(Y軸)
	/// </summary>
	private bool effectiveRangeY;
	[SerializeField][HeaderAttribute("有効範囲(Z軸判定)")]
	/// <summary>
	/// 有効範囲を判定に含めるかどうか(Z軸)
	/// </summary>
	private bool effectiveRangeZ;


	/// <summary>
	/// The last counted object, which every callback ignores until the hit data is cleared.
	/// </summary>
	private GameObject checkObj;



	/// <summary>
	/// 初期化処理
	/// </summary>
	void Start() {

		//-------
		//初期化
		mCheckObjList.Clear();
	}

	/// <summary>
	/// 処理更新
	/// </summary>
	void Update() {

		//ゲーム中のみ更新
		if( Scene_Challenge.IsDuringGame() == false ) {
			// Nothing is processed outside an active game.
			return;
		}

		if( IS_MAIN ) {
		}
	}

	/// <summary>
	/// 接触開始
	/// </summary>
	void OnTriggerEnter( Collider _col ) {

		//即決でない場合は処理しない
		if( IS_MOMENT == false ) {
			// The enter callbacks count only in IS_MOMENT mode; the stay callbacks handle the
			// other mode.
			return;
		}

		//前回触れたオブジェクトの場合は反応しない
		if( checkObj == _col.gameObject ) {
			return;
		}

		//プレイヤーを確認
		if( IS_PLAYER_CHECK &&
			SingletonCustom<Challenge_PlayerManager>.Instance.GetMyEraser( _col.gameObject ) != null ) {
			// Counts the eraser object that the manager returns, not the collider, so a hit on any
			// collider belonging to the eraser is recorded against that eraser.
			AddHitCount( SingletonCustom<Challenge_PlayerManager>.Instance.GetMyEraser( _col.gameObject ).gameObject );
		}
		else if( (IS_OBJ_CHECK && Challenge_Data.CheckTagObject( _col.gameObject )) ||
					(IS_TARGET_CHECK && Challenge_Data.CheckTagTarget( _col.gameObject )) ) {
			// Reached only when the player check did not apply, so a player eraser is never also
			// counted as an object here.
			AddHitCount( _col.gameObject );
		}
	}

	/// <summary>
	/// 接触開始
	/// </summary>
	void OnCollisionEnter( Collision _col ) {

		//即決でない場合は処理しない
		if( IS_MOMENT == false ) {
			return;
		}

		//前回触れたオブジェクトの場合は反応しない
		if( checkObj == _col.gameObject ) {
			return;
		}

		//プレイヤーを確認
		if( IS_PLAYER_CHECK &&
			SingletonCustom<Challenge_PlayerManager>.Instance.GetMyEraser( _col.gameObject ) != null ) {
			AddHitCount( SingletonCustom<Challenge_PlayerManager>.Instance.GetMyEraser( _col.gameObject ).gameObject );
		}

		// Unlike the trigger version, this is a separate if. It can still count only when the
		// player branch did not already set isHit.
		if( IS_OBJ_CHECK && Challenge_Data.CheckTagObject( _col.gameObject ) ||
					IS_TARGET_CHECK && Challenge_Data.CheckTagTarget( _col.gameObject ) ) {
			AddHitCount( _col.gameObject );
		}
	}


	/// <summary>
	/// 接触継続
	/// </summary>
	void OnTriggerStay( Collider _col ) {
		// Stay counting applies only when IS_MOMENT is off.
		if( IS_MOMENT ) {
			return;
		}

		//前回触れたオブジェクトの場合は反応しない
		if( checkObj == _col.gameObject ) {
			return;
		}

		//プレイヤーを確認
		if( IS_PLAYER_CHECK &&
			SingletonCustom<Challenge_PlayerManager>.Instance.GetMyEraser( _col.gameObject ) != null && SingletonCustom<Challenge_PlayerManager>.Instance.GetMyEraser( _col.gameObject ).IsStop() ) {
			AddHitCount( SingletonCustom<Challenge_PlayerManager>.Instance.GetMyEraser( _col.gameObject ).gameObject );
		}

		if( IS_OBJ_CHECK && Challenge_Data.CheckTagObject( _col.gameObject ) ||
		   IS_TARGET_CHECK && Challenge_Data.CheckTagTarget( _col.gameObject ) ) {

			// Objects and targets must be known to the stage manager and stopped before they
			// count.
			if( SingletonCustom<Challenge_StageManager>.Instance.GetObj( _col.gameObject ) != null && 
				SingletonCustom<Challenge_StageManager>.Instance.GetObj( _col.gameObject ).IsStop() ) {
				AddHitCount( _col.gameObject );
			}
		}
	}

	/// <summary>
	/// 接触継続
	/// </summary>
	void OnCollisionStay( Collision _col ) {

		//即決の場合は処理しない
		if( IS_MOMENT ) {
			return;
		}

		//前回触れたオブジェクトの場合は反応しない
		if( checkObj == _col.gameObject ) {
			return;
		}

		//プレイヤーを確認
		if( IS_PLAYER_CHECK &&
			SingletonCustom<Challenge_PlayerManager>.Instance.GetMyEraser( _col.gameObject ) != null && SingletonCustom<Challenge_PlayerManager>.Instance.GetMyEraser( _col.gameObject ).IsStop() ) {
			// The eraser must also be stopped, so a piece sliding through is not counted.
			AddHitCount( SingletonCustom<Challenge_PlayerManager>.Instance.GetMyEraser( _col.gameObject ).gameObject );
		}
		else if( IS_OBJ_CHECK && Challenge_Data.CheckTagObject( _col.gameObject ) ||
				 IS_TARGET_CHECK && Challenge_Data.CheckTagTarget( _col.gameObject ) ) {

			if( SingletonCustom<Challenge_StageManager>.Instance.GetObj( _col.gameObject ) != null && 
				SingletonCustom<Challenge_StageManager>.Instance.GetObj( _col.gameObject ).IsStop() ) {
				AddHitCount( _col.gameObject );
			}
		}
	}

	/// <summary>
	/// 当たり判定に入った対象＋する処理
	/// </summary>
	private void AddHitCount( GameObject _obj ) {

		//-------
		//確認済みリストにあれば処理しない
		if( mCheckObjList.IndexOf( _obj ) >= 0 ) {
			// An object is counted at most once. GetResetHitData does not clear this list, so an
			// object counted before a reset stays excluded.
			return;
		}


		//-------
		//有効範囲の処理
		if( effectiveRange > 0.0f ) {
			//-------
			//X距離以内に触れているか
			if( effectiveRangeX && Mathf.Abs( transform.position.x - _obj.transform.position.x ) > effectiveRange ) {
				return;
			}

			//-------
			//Y距離以内に触れているか
			if( effectiveRangeY && Mathf.Abs( transform.position.y - _obj.transform.position.y ) > effectiveRange ) {
				return;
			}

			//-------
			//Z距離以内に触れているか
			if( effectiveRangeZ && Mathf.Abs( transform.position.z - _obj.transform.position.z ) > effectiveRange ) {
				return;
			}
		}


		//-------
		//当たった判定追加
		if( !isHit ) {
			// Only one hit registers while isHit is false; later contacts return here without
			// counting.
			Debug.Log( "_obj = " + _obj.name );
			
			isHit = true;
			checkObj = _obj;
			mCheckObjList.Add( _obj );
			++hitCnt;

			if( _obj.rigidbody != null ) {
				// Making the piece kinematic stops physics from moving it any further.
				_obj.rigidbody.isKinematic = true;
			}

			// The contact effect is restarted only if it is not already playing.
			if( contactEffect != null && !contactEffect.isPlaying ) {
				contactEffect.Play();
			}
		}
	}

	/// <summary>
	/// 当たり判定から出た対象－する処理
	/// </summary>
	private void ReduceHitCount() {
		isHit = false;
		checkObj = null;
		// Clears the latch so that the next contact can count again.
		--hitCnt;
	}

	/// <summary>
	/// 当たっている数を取得
	/// </summary>
	public int GetHitCnt() {
		return hitCnt;
	}

	/// <summary>
	/// 当たり判定情報を強制的に初期化
	/// </summary>
	public void GetResetHitData() {
		// Zeroes the count and clears the latch, but keeps the checked-object list.
		isHit = false;
		checkObj = null;
		hitCnt = 0;
	}
}

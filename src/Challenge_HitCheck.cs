/*
 * Counts hits from triggers and collisions that reach this object. A hit can come from a player's
 * eraser, a tagged object or a tagged target, and each counted hit can fail the stage, hide this
 * object, recolor sprites, clear or drop the player, freeze the body or play particles. The Enter
 * callbacks count only when IS_MOMENT is set. The Stay callbacks count only when it is clear, and
 * only for bodies that report themselves stopped. Every path ends in AddHitCount, which filters by
 * duplication and range and then latches isHit, so another hit is counted only after Update or
 * GetResetHitData releases the latch.
 */
using System.Collections.Generic;
using UnityEngine;

using RMCClass_V2;

public class Challenge_HitCheck : MonoBehaviour
{
	[Header("当たればOK")]
	[SerializeField]
	private bool	IS_MOMENT;

	[Header("プレイヤーを確認")]
	[SerializeField]
	private bool	IS_PLAYER_CHECK = true;

	[Header("現在のターンのプレイヤーのみ判定")]
	[SerializeField]
	private bool	IS_CHECK_NOW_TURN;
	[Header("判定プレイヤー番号")]
	[SerializeField]
	private int		CHECK_PLAYER_NO = -1;

	[Header("オブジェクトを確認")]
	[SerializeField]
	private bool	IS_OBJ_CHECK;

	[Header("ターゲットを確認")]
	[SerializeField]
	private bool	IS_TARGET_CHECK;




	[Header("１ストック１度のみ判定")]
	[SerializeField]
	private bool	IS_ONCE_ONLY_AT_STOCK;
	[Header("１ストック毎にリセット")]
	[SerializeField]
	private bool	IS_RESET_ONE_STOCK;

	[Header("１個のみ判定")]
	[SerializeField]
	private bool	IS_ONLY_ONE_CHECK;

	[Header("１度のみ判定")]
	[SerializeField]
	private bool	IS_ONLY_ONCE_CHECK;

	[Header("重複なし")]
	[SerializeField]
	private bool IS_NO_DUPLICATION;

	[Header("有効範囲(半径)")]
	[SerializeField]
	private float	effectiveRange;
	[Header("有効範囲(X軸判定)")]
	[SerializeField]
	private bool	effectiveRangeX = true;
	[Header("有効範囲(Y軸判定)")]
	[SerializeField]
	private bool	effectiveRangeY = true;
	[Header("有効範囲(Z軸判定)")]
	[SerializeField]
	private bool	effectiveRangeZ = true;


	[Header("接触NG")]
	[SerializeField]
	private bool	IS_CONTACT_NG;

	[Header("落下に変更")]
	[SerializeField]
	private bool	IS_CHANGE_DROP;

	[Header("接触時非表示にする")]
	[SerializeField]
	private bool	IS_HIT_INVISIBLE;

	[Header("接触時プレイヤーをクリアにする")]
	[SerializeField]
	private bool	IS_PLAYER_CLEAR;

	[Header("接触時変更色")]
	[SerializeField]
	private Color	CHANGE_COLOR = Color.white;
	[Header("接触時色を変更する")]
	[SerializeField]
	private bool	IS_HIT_CHANGE_COLOR;
	/// <summary>
	/// Color of changeColorObj saved at the moment of a hit, and written back by the
	/// IS_RESET_ONE_STOCK reset.
	/// </summary>
	private Color	defColor;
	/// <summary>
	/// Taken only from the first element of changeColorObj2, and restored to every element on
	/// reset.
	/// </summary>
	private Color	defColor2;
	[Header("色変更オブジェクト")]
	[SerializeField]
	private SpriteRenderer	changeColorObj;
	[Header("色変更オブジェクト")]
	[SerializeField]
	private tk2dSprite[]	changeColorObj2;

	[Header("接触時固定する")]
	[SerializeField]
	private bool	IS_ADD_KINEMATIC;

	[Header("接触時エフェクト再生")]
	[SerializeField]
	private bool	IS_PLAY_EFFECT = false;
	[Header("接触時エフェクト")]
	[SerializeField]
	private ParticleSystem	playEffect;



	/// <summary>
	/// Last counted GameObject, compared in the callbacks when IS_ONLY_ONE_CHECK is set.
	/// </summary>
	private GameObject	checkObj;
	private int			hitCnt;
	/// <summary>
	/// Latch: while true, AddHitCount does nothing.
	/// </summary>
	private bool		isHit;
	/// <summary>
	/// Turn number at the last counted hit, read through GetTurnNo.
	/// </summary>
	private int			turnNo;
	private List<GameObject>	mCheckObjList = new List<GameObject>();


	void Start()
	{
		mCheckObjList.Clear();
	}


	void Update()
	{
		// No hit is released, reset or counted outside the game.
		if (Scene_Challenge.IsDuringGame() == false)
		{
			return;
		}

		// Releases the latch every frame, or only at standby when IS_ONCE_ONLY_AT_STOCK is set.
		// checkObj is forgotten only when IS_ONLY_ONE_CHECK is off.
		if (IS_ONLY_ONCE_CHECK == false)
		{
			if (IS_ONCE_ONLY_AT_STOCK)
			{
				if (SingletonCustom<Challenge_PlayerManager>.Instance.IsPlayerStandby())
				{
					isHit = false;
					if (IS_ONLY_ONE_CHECK == false)
					{
						checkObj = null;
					}
				}
			}
			else
			{
				isHit = false;
				if (IS_ONLY_ONE_CHECK == false)
				{
					checkObj = null;
				}
			}
		}

		if (IS_RESET_ONE_STOCK)
		{
			// Runs on every frame while standby holds, not just once.
			if (SingletonCustom<Challenge_PlayerManager>.Instance.IsPlayerStandby())
			{
				// Colors are restored only after at least one hit, because defColor is saved only
				// inside AddHitCount.
				if (IS_HIT_CHANGE_COLOR && hitCnt > 0)
				{
					if (changeColorObj != null)
					{
						changeColorObj.color = defColor;
					}
					if (changeColorObj2 != null)
					{
						for (int i = 0; i < changeColorObj2.Length; i++)
						{
							changeColorObj2[i].color = defColor2;
						}
					}
				}

				mCheckObjList.Clear();
				// Every player except the current turn whose eraser has not dropped is returned to
				// stop checking.
				for (int i = 0; i < SingletonCustom<Challenge_PlayerManager>.Instance.GetPlayerNum(); i++)
				{
					//	現在のプレイヤーターンとは別のプレイヤーがドロップしていない（ゴールしていない）場合
					if (i != SingletonCustom<Challenge_PlayerManager>.Instance.GetTurnNo() && 
						!SingletonCustom<Challenge_PlayerManager>.Instance.GetMyEraser(i).IsDrop())
					{
						//	消しゴムの状態をストップに戻す
						SingletonCustom<Challenge_PlayerManager>.Instance.GetMyEraser(i).STATE_STOP_CHECK();
					}
				}
				isHit = false;
				checkObj = null;
				hitCnt = 0;
			}
		}
	}


	/// <summary>
	/// The player branch comes first. An eraser is counted by the eraser's own GameObject, which
	/// may differ from the collider's object, and the method then returns. Otherwise the object tag
	/// is tried, and the target tag only if the object tag fails.
	/// </summary>
	void OnTriggerEnter(Collider _col)
	{
		if (IS_MOMENT == false)
		{
			return;
		}
		if (IS_ONLY_ONE_CHECK)
		{
			if (checkObj == _col.gameObject)
			{
				return;
			}
		}

		//ここでプレイヤー番号とプレイヤーの消しゴムか確認する (数字判定プレイヤー判定)
		if ((IS_PLAYER_CHECK) &&
			(SingletonCustom<Challenge_PlayerManager>.Instance.GetMyEraser(_col.gameObject) != null)	//	プレイヤーならば
			)
		{
			//	プレイヤー番号が判定プレイヤー番号か確認
			if ((CHECK_PLAYER_NO == -1) ||
				(CHECK_PLAYER_NO == SingletonCustom<Challenge_PlayerManager>.Instance.GetMyEraser(_col.gameObject).GetPlayerNo()))
			{
				//	現在プレイヤーフレームか確認
				if ((IS_CHECK_NOW_TURN == false) ||
					(SingletonCustom<Challenge_PlayerManager>.Instance.GetTurnNo() == SingletonCustom<Challenge_PlayerManager>.Instance.GetMyEraser(_col.gameObject).GetPlayerNo()))
				{
					//	値を進める
					AddHitCount(SingletonCustom<Challenge_PlayerManager>.Instance.GetMyEraser(_col.gameObject).gameObject);
					return;
				}
			}
		}
		//	オブジェクト確認
		if (IS_OBJ_CHECK && Challenge_Data.CheckTagObject(_col.gameObject))
		{
			AddHitCount(_col.gameObject);
		}
		//	ターゲット確認
		else if (IS_TARGET_CHECK && Challenge_Data.CheckTagTarget(_col.gameObject))
		{
			AddHitCount(_col.gameObject);
		}
	}

	/// <summary>
	/// Same filters as OnTriggerEnter, but a counted player hit does not return, so the tag checks
	/// still run for the same contact.
	/// </summary>
	void OnCollisionEnter(Collision _col)
	{
		if (IS_MOMENT == false)
		{
			return;
		}
		if (IS_ONLY_ONE_CHECK)
		{
			if (checkObj == _col.gameObject)
			{
				return;
			}
		}

		//ここでプレイヤー番号とプレイヤーの消しゴムか確認する (数字判定プレイヤー判定)
		if ((IS_PLAYER_CHECK) &&
			(SingletonCustom<Challenge_PlayerManager>.Instance.GetMyEraser(_col.gameObject) != null)	//	プレイヤーならば
			)
		{
			//	プレイヤー番号が判定プレイヤー番号か確認
			if (((CHECK_PLAYER_NO == -1) ||
				(CHECK_PLAYER_NO == SingletonCustom<Challenge_PlayerManager>.Instance.GetMyEraser(_col.gameObject).GetPlayerNo())) &&
				((IS_CHECK_NOW_TURN == false) ||
				(SingletonCustom<Challenge_PlayerManager>.Instance.GetTurnNo() == SingletonCustom<Challenge_PlayerManager>.Instance.GetMyEraser(_col.gameObject).GetPlayerNo())))
			{
				//	値を進める
				AddHitCount(SingletonCustom<Challenge_PlayerManager>.Instance.GetMyEraser(_col.gameObject).gameObject);
			}
		}
		//	オブジェクト確認
		if (IS_OBJ_CHECK && Challenge_Data.CheckTagObject(_col.gameObject))
		{
			AddHitCount(_col.gameObject);
		}
		//	ターゲット確認
		else if (IS_TARGET_CHECK && Challenge_Data.CheckTagTarget(_col.gameObject))
		{
			AddHitCount(_col.gameObject);
		}
	}

	//	範囲内にいつづけている場合のみ判定する
	void OnTriggerStay(Collider _col)
	{
		// Stay callbacks act only when IS_MOMENT is clear, and they repeat every physics step
		// while contact lasts.
		if (IS_MOMENT == true)
		{
			return;
		}
		if (IS_ONLY_ONE_CHECK)
		{
			if (checkObj == _col.gameObject)
			{
				return;
			}
		}

		//ここでプレイヤー番号とプレイヤーの消しゴムか確認する (数字判定プレイヤー判定)
		if ((IS_PLAYER_CHECK) &&
			(SingletonCustom<Challenge_PlayerManager>.Instance.GetMyEraser(_col.gameObject) != null) &&	//	プレイヤーならば
			(SingletonCustom<Challenge_PlayerManager>.Instance.GetMyEraser(_col.gameObject).IsStop())	//	プレイヤーが停止しているか（一応）
			)
		{
			//	プレイヤー番号が判定プレイヤー番号か確認
			if (((CHECK_PLAYER_NO == -1) ||
				(CHECK_PLAYER_NO == SingletonCustom<Challenge_PlayerManager>.Instance.GetMyEraser(_col.gameObject).GetPlayerNo())) &&
				((IS_CHECK_NOW_TURN == false) ||
				(SingletonCustom<Challenge_PlayerManager>.Instance.GetTurnNo() == SingletonCustom<Challenge_PlayerManager>.Instance.GetMyEraser(_col.gameObject).GetPlayerNo())))
			{
				//	値を進める
				AddHitCount(SingletonCustom<Challenge_PlayerManager>.Instance.GetMyEraser(_col.gameObject).gameObject);
			}
		}
		//	オブジェクト確認
		if (IS_OBJ_CHECK && Challenge_Data.CheckTagObject(_col.gameObject))
		{
			// Tagged objects and targets also need a stage object found by GetObj that reports
			// IsStop.
			if (SingletonCustom<Challenge_StageManager>.Instance.GetObj(_col.gameObject) != null &&
				SingletonCustom<Challenge_StageManager>.Instance.GetObj(_col.gameObject).IsStop())	//	停止しているか
			{
				AddHitCount(_col.gameObject);
			}
		}
		//	ターゲット確認
		else if (IS_TARGET_CHECK && Challenge_Data.CheckTagTarget(_col.gameObject))
		{
			if (SingletonCustom<Challenge_StageManager>.Instance.GetObj(_col.gameObject) != null &&
				SingletonCustom<Challenge_StageManager>.Instance.GetObj(_col.gameObject).IsStop())	//	停止しているか
			{
				AddHitCount(_col.gameObject);
			}
		}
	}

	/// <summary>
	/// Mirrors OnTriggerStay, except that a counted player hit returns before the tag checks.
	/// </summary>
	void OnCollisionStay(Collision _col)
	{
		if (IS_MOMENT == true)
		{
			return;
		}
		if (IS_ONLY_ONE_CHECK)
		{
			if (checkObj == _col.gameObject)
			{
				return;
			}
		}

		//ここでプレイヤー番号とプレイヤーの消しゴムか確認する (数字判定プレイヤー判定)
		if ((IS_PLAYER_CHECK) &&
			(SingletonCustom<Challenge_PlayerManager>.Instance.GetMyEraser(_col.gameObject) != null) &&	//	プレイヤーならば
			(SingletonCustom<Challenge_PlayerManager>.Instance.GetMyEraser(_col.gameObject).IsStop())	//	プレイヤーが停止しているか（一応）
			)
		{
			//	プレイヤー番号が判定プレイヤー番号か確認
			if (((CHECK_PLAYER_NO == -1) ||
				(CHECK_PLAYER_NO == SingletonCustom<Challenge_PlayerManager>.Instance.GetMyEraser(_col.gameObject).GetPlayerNo())) &&
				((IS_CHECK_NOW_TURN == false) ||
				(SingletonCustom<Challenge_PlayerManager>.Instance.GetTurnNo() == SingletonCustom<Challenge_PlayerManager>.Instance.GetMyEraser(_col.gameObject).GetPlayerNo())))
			{
				//	値を進める
				AddHitCount(SingletonCustom<Challenge_PlayerManager>.Instance.GetMyEraser(_col.gameObject).gameObject);
				return;
			}
		}
		//	オブジェクト確認
		if (IS_OBJ_CHECK && Challenge_Data.CheckTagObject(_col.gameObject))
		{
			if (SingletonCustom<Challenge_StageManager>.Instance.GetObj(_col.gameObject) != null &&
				SingletonCustom<Challenge_StageManager>.Instance.GetObj(_col.gameObject).IsStop())	//	停止しているか
			{
				AddHitCount(_col.gameObject);
			}
		}
		//	ターゲット確認
		else if (IS_TARGET_CHECK && Challenge_Data.CheckTagTarget(_col.gameObject))
		{
			if (SingletonCustom<Challenge_StageManager>.Instance.GetObj(_col.gameObject) != null &&
				SingletonCustom<Challenge_StageManager>.Instance.GetObj(_col.gameObject).IsStop())	//	停止しているか
			{
				AddHitCount(_col.gameObject);
			}
		}
	}


	//	判定点歩を進ませる
	void AddHitCount(GameObject _obj)
	{
		// The duplicate test compares references linearly against mCheckObjList.
		if (IS_NO_DUPLICATION)
		{
			for (int i = 0; i < mCheckObjList.Count; i++)
			{
				if (mCheckObjList[i] == _obj)
				{
					return;
				}
			}
		}

		//	有効範囲外ならば
		if (effectiveRange > 0.0f)
		{
			// Each axis leaves the method as soon as its distance from this object exceeds
			// effectiveRange.
			if (effectiveRangeX)
			{
				if (Mathf.Abs(transform.position.x - _obj.transform.position.x) > effectiveRange)
				{
					return;
				}
			}
			if (effectiveRangeY)
			{
				if (Mathf.Abs(transform.position.y - _obj.transform.position.y) > effectiveRange)
				{
					return;
				}
			}
			if (effectiveRangeZ)
			{
				if (Mathf.Abs(transform.position.z - _obj.transform.position.z) > effectiveRange)
				{
					return;
				}
			}
		}

		// Only the first hit after a release takes effect. It records the object, appends it to
		// the duplicate list and raises hitCnt by one.
		if (isHit == false)
		{
			if (IS_CONTACT_NG)
			{
				Debug.Log("失敗");
				SingletonCustom<Challenge_StageManager>.Instance.SetGameOnceFailed(true);
			}
			Debug.Log("_obj = " + _obj.name);
			isHit = true;
			checkObj = _obj;
			mCheckObjList.Add(_obj);
			hitCnt++;

			if (IS_HIT_INVISIBLE)
			{
				// Disabling this GameObject stops its Update and physics callbacks until something
				// re-enables it.
				this.gameObject.SetActive(false);
			}
			if (IS_HIT_CHANGE_COLOR)
			{
				if (changeColorObj != null)
				{
					defColor = changeColorObj.color;
					changeColorObj.color = CHANGE_COLOR;
				}
				if (changeColorObj2 != null && changeColorObj2.Length > 0)
				{
					defColor2 = changeColorObj2[0].color;
					for (int i = 0; i < changeColorObj2.Length; i++)
					{
						changeColorObj2[i].color = CHANGE_COLOR;
					}
				}
			}
			// The rank passed is hitCnt - 1, so the first counted hit gets rank 0 and the second
			// gets rank 1.
			if (IS_PLAYER_CLEAR)
			{
				if (IS_PLAYER_CHECK)
				{
					SingletonCustom<Challenge_StageManager>.Instance.SetPlayerRank(hitCnt - 1, SingletonCustom<Challenge_PlayerManager>.Instance.GetMyEraser(_obj).GetPlayerNo());
					SingletonCustom<Challenge_PlayerManager>.Instance.GetMyEraser(_obj).STATE_CLEAR();
				}
				else
				{
					SingletonCustom<Challenge_StageManager>.Instance.SetPlayerRank(hitCnt - 1, SingletonCustom<Challenge_PlayerManager>.Instance.GetMyEraser(CHECK_PLAYER_NO).GetPlayerNo());
					SingletonCustom<Challenge_PlayerManager>.Instance.GetMyEraser(CHECK_PLAYER_NO).STATE_CLEAR();
				}
			}
			// With IS_PLAYER_CHECK the eraser that hit is dropped; otherwise it is the stage
			// object registered for _obj.
			if (IS_CHANGE_DROP)
			{
				if (IS_PLAYER_CHECK)
				{
					SingletonCustom<Challenge_PlayerManager>.Instance.GetMyEraser(_obj).STATE_DROP();
				}
				else
				{
					SingletonCustom<Challenge_StageManager>.Instance.GetObj(_obj).STATE_DROP();
				}
			}
			if (IS_ADD_KINEMATIC == true)
			{
				if (_obj.rigidbody != null)
				{
					_obj.rigidbody.isKinematic = true;
				}
			}
			if (IS_PLAY_EFFECT == true)
			{
				if (playEffect != null)
				{
					// The effect is started only when it is idle, so repeated hits do not restart
					// it.
					if (playEffect.isPlaying == false)
					{
						playEffect.Play();
					}
				}
			}

			// Stage_SoccerFour compares this turn with a goal's index to tell whose goal was
			// scored on.
			turnNo = SingletonCustom<Challenge_PlayerManager>.Instance.GetTurnNo();
		}
	}

	//	判定点歩を戻す
	private void ReduceHitCount()
	{
		isHit = false;
		checkObj = null;
		hitCnt--;
	}
	public int GetHitCnt()
	{
		return hitCnt;
	}
	/// <summary>
	/// Clears the latch and the count, but leaves mCheckObjList and colors as they are.
	/// </summary>
	public void GetResetHitData()
	{
		isHit = false;
		checkObj = null;
		hitCnt = 0;
	}
	public int GetTurnNo()
	{
		return turnNo;
	}

	void OnDrawGizmos()
	{
		if (effectiveRange > 0.0f)
		{
			Gizmos.DrawWireSphere(transform.position, effectiveRange);
		}
	}
}

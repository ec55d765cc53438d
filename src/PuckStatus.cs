/*
 * Bundles one puck's movement, ability, enemy-behaviour and price values, all filled in at once by
 * the constructor below.
 */
using UnityEngine;

public class PuckStatus : MonoBehaviour {

	public float mSpeed;
	public float mMass;
	public float mRot;
	public int mStock;
	//特殊能力
	public int mSpecialAbilityNo;
	// 棒の初速度
	public float mEnemySpeed;
	// 敵の角度も変わるか
	public bool mEnemyRotFlg;

	// 値段
	public int mPrice;

	// コンストラクタ
	public PuckStatus(
		float _speed,
		float _mass,
		float _rot,
		int _stock,
		int _specialAbilityNo,
		float _enemySpeed,
		bool _enemyRotFlg,
		int _price = 0)
	{
		// Each argument goes straight into its matching field, with no range or sign checks.
		mSpeed = _speed;
		mMass = _mass;
		mRot = _rot;
		mStock = _stock;
		mSpecialAbilityNo = _specialAbilityNo;
		mEnemySpeed = _enemySpeed;
		mEnemyRotFlg = _enemyRotFlg;
		// Price is the only optional argument, so callers that leave it out get 0.
		mPrice = _price;
	}
}

/*
 * Shows stamina as a row of heart sprites whose color is their state: white for full and
 * half-transparent black for empty. UpdateHeart rebuilds the row from the saved count and enables
 * Update. Each second of unscaled time, Update asks the network singleton how much stamina healed,
 * fills that many hearts and reports the heal back. ReduceHeart and AddHeart change the saved
 * count and empty or fill hearts to match.
 */
using UnityEngine;

public class StaminaListManager : MonoBehaviour {

	[SerializeField][UnityEngine.HeaderAttribute("スタミナ画像")]
	private tk2dSprite[] staminaSprite;					//スタミナマックス

	private float UPDATE_INTERVAL = 1;
	private float updateInterval = 0.0f;					//アップデート時間

	private bool init = false;
	
	void OnEnable() {
		// Each enable redraws the row from saved data, so the hearts are brought back in line with
		// the saved count.
		UpdateHeart();
	}

	void Update () {
		//2014/12/09 初期化前はスタミナ処理を行わない
		if( !init ) {
			return;
		}
		//システム
		updateInterval += Time.unscaledDeltaTime;
		
		if(updateInterval >= UPDATE_INTERVAL){		//指定秒間隔で回復判定
			//最大のスタミナを超えていたら(そしてその差分だけ)追加(マックスの時はフラグ変わらず)
			int heal = SingletonCustom<NiftyNetwork>.Instance.StaminaHeal();
			if(heal>0){
				AddHeart(heal);
				//NCMB更新
				if( staminaSprite[staminaSprite.Length-1].color == Color.white ) {
					SingletonCustom<NiftyNetwork>.Instance.StaminaHealed(heal,true);
				}
				else {
					SingletonCustom<NiftyNetwork>.Instance.StaminaHealed(heal,false);
				}
			}
			updateInterval = 0.0f;
		}
	}

	//ハートを減らす
	public void ReduceHeart( int num=1,bool _production=true ){
		GameSaveData.SetStaminaNum( GameSaveData.GetStaminaNum() - num );
		SingletonCustom<NiftyNetwork>.Instance.StaminaDamage();
		// Hearts empty from the last index down. Example: num 2 with five full hearts empties
		// sprites 4 and 3, then returns. A sprite in any other color is skipped.
		for( int i = staminaSprite.Length-1;i >= 0;--i ) {
			if( staminaSprite[i].color == Color.white ) {
				--num;
				staminaSprite[i].color = new Color( 0.0f, 0.0f, 0.0f, 0.5f );
				iTween.Stop( staminaSprite[i].gameObject );
				staminaSprite[i].transform.SetLocalScale( 1.0f, 1.0f, 1.0f );
				if( num <= 0 ){
					return;
				}
			}
		}
	}

	//ハートを増やす
	public void AddHeart( int num=1 , bool _production=true) {
		GameSaveData.SetStaminaNum( GameSaveData.GetStaminaNum() + num );
		for( int i = 0;i < staminaSprite.Length;++i ) {
			if( staminaSprite[i].color == new Color( 0.0f, 0.0f, 0.0f, 0.5f ) ) {
				--num;
				staminaSprite[i].color = Color.white;
				staminaSprite[i].transform.SetLocalScale( 1.0f, 1.0f, 1.0f );
				if( num <= 0 ){
					return;
				}
			}
		}
	}

	//ハートを更新
	public void UpdateHeart() {
		for( int i = 0;i < staminaSprite.Length;++i ) {
			staminaSprite[i].color = new Color( 0.0f, 0.0f, 0.0f, 0.5f );
			staminaSprite[i].transform.SetLocalScale( 1.0f, 1.0f, 1.0f );
		}
		// Indexes staminaSprite up to the saved count, so that count must not exceed the number of
		// sprites.
		for( int i = 0;i < GameSaveData.GetStaminaNum();++i ) {
			staminaSprite[i].color = Color.white;
		}
		init = true;
	}
	
	private float easeOutBackPowerfull( float start, float end, float value ){
		float s = 5.00158f;
		end -= start;
		value = value / 1 - 1; 
		return end * ( value * value * ( ( s + 1 ) * value + s ) + 1 ) + start;
	}
}

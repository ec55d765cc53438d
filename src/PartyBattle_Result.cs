/*
 * Runs the end-of-match result reveal, choosing a layout by player count. Awake half-darkens the
 * fade sprite and starts ShowResult, which sets each player-number sprite from the stage manager's
 * rank list and runs the two-player or ranked animation. The chosen routine sets closeTime, and
 * ShowResult then hands 80% of it to the fireworks manager. Update counts that time down while
 * isInProduction is true; a touch can end it early through SkipProduction. Delayed coroutines fire
 * the effects and check the same flag.
 */
using UnityEngine;
using System.Collections;

public class PartyBattle_Result : MonoBehaviour 
{
	/// <summary>
	/// These wrappers give the inspector one array per layout, indexed by GetResultAnchorNo.
	/// </summary>
	[System.Serializable]
	public struct EffectList{
		public ParticleSystem[] effect;
	};
	[System.Serializable]
	public struct SpriteList{
		public tk2dSpriteController[] sprite;
	}

	/// <summary>
	/// 人数毎の結果アンカー. 人数順
	/// </summary>
	[Header("人数毎の結果アンカー")]
	[SerializeField]
	GameObject[]	resultAnchor;

	/// <summary>
	/// プレイヤー番号アンカー. 人数順
	/// </summary>
	[Header("プレイヤー番号アンカー")]
	[SerializeField]
	GameObject[]	playerNoAnchors;

	/// <summary>
	/// プレイヤー番号.
	/// </summary>
	[Header("プレイヤー番号")]
	[SerializeField]
	SpriteList[] playerNo;

	/// <summary>
	/// 順位.
	/// </summary>
	[Header("順位")]
    [SerializeField]
	SpriteList[]	rankTex;

	/// <summary>
	/// 順位出現時間
	/// </summary>
	[Header("順位出現時間")]
	[SerializeField]
	float RANK_APPEAR_TIME = 0.5f;

	/// <summary>
	/// 順位出現間隔.
	/// </summary>
	[Header("順位出現間隔")]
	[SerializeField]
	float RANK_APPEAR_INTERVAL = 0.2f;

	/// <summary>
	/// プレイヤー表示エフェクト.
	/// </summary>
	[Header("プレイヤー表示エフェクト")]
	[SerializeField]
	EffectList[]		playerShowEffect;

	/// <summary>
	/// プレイヤー出現時間.
	/// </summary>
	[Header("プレイヤー出現時間")]
	[SerializeField]
	float						PLAYER_APPEAR_TIME = 0.5f;

	/// <summary>
	/// プレイヤー出現間隔.
	/// </summary>
	[Header("プレイヤー出現間隔")]
	[SerializeField]
	float						PLAYER_APPEAR_INTERVAL = 0.2f;

	/// <summary>
	/// 演出中か.
	/// </summary>
	bool						isInProduction = false;

	/// <summary>
	/// クラッカーエフェクト.
	/// </summary>
	[Header("クラッカーエフェクト")]
	[SerializeField]
	ParticleSystem				crackerEffect;

	/// <summary>
	/// 紙吹雪エフェクト.
	/// </summary>
	[Header("紙吹雪エフェクト")]
	[SerializeField]
	ParticleSystem[]			confettiEffect;

	/// <summary>
	/// 余韻時間.
	/// </summary>
	[Header("余韻時間")]
	[SerializeField]
	float						REVER_TIME = 3f;

	/// <summary>
	/// 出現エフェクト.
	/// </summary>
	[Header("出現エフェクト")]
	[SerializeField]
	ParticleSystem				appearEffect;

	/// <summary>
	/// ステージを閉じるまでの時間.
	/// </summary>
	float						closeTime = 0;

	/// <summary>
	/// 演出経過時間.
	/// </summary>
	float						productionTime = 0f;


	/// <summary>
	/// フェード.
	/// </summary>
	[Header("フェード")]
	[SerializeField]
	tk2dSpriteController		fadeSprite;

	/// <summary>
	/// フェード消えるまでの時間.
	/// </summary>
	float					FADE_TIME = 0.25f;

	/// <summary>
	/// 打ち上げ花火
	/// </summary>
	[Header("打ち上げ花火")]
	[SerializeField]
	FireWorksManager fireWorksManager;

	/// <summary>
	/// Darkens the screen to 50% black rather than fully, so the result shows through. FADE_TIME is
	/// also the base delay for every animation below.
	/// </summary>
	void Awake(){
		//フェードを開く
		iTween.ColorTo (fadeSprite.gameObject, iTween.Hash (iTween.PARAM_LIST.COLOR, new Color (0f, 0f, 0f, 0.5f), iTween.PARAM_LIST.TIME, FADE_TIME, iTween.PARAM_LIST.EASE_TYPE, iTween.EaseType.easeOutQuint));
		ShowResult ();
		productionTime = 0f;
	}

	void Update(){
		// closeTime is set by ShowResultTwo or ShowResultFour before this flag turns on.
		if (isInProduction) {
			closeTime -= Time.deltaTime;
			productionTime += Time.deltaTime;
			if (closeTime <= 0f) {
				//演出終了
				isInProduction = false;

				// Turning off looping lets live confetti particles finish instead of cutting them
				// off.
				for (int i = 0; i < confettiEffect.Length; i++) {
					confettiEffect [i].loop = false;
				}
			}else if (productionTime >= FADE_TIME && SingletonCustom<TouchManager>.Instance.CheckTouchDown(0)) {
				SkipProduction ();
			}
		}
	}

	public void ShowResult(){
		// Sprite i gets the texture named by rank entry i, so the rank array must be at least as
		// long as the sprite list.
		for (int i = 0; i < playerNo[GetResultAnchorNo()].sprite.Length; ++i) {
			playerNo [GetResultAnchorNo ()].sprite [i].TextureName = "rp_player_" + SingletonCustom<Challenge_StageManager>.Instance.GetPlayerRank () [i];
		}

		// Layout index is player count minus 2, so case 0 is two players and case 2 is four. Three
		// players uses the same ranked reveal as four.
		switch (GetResultAnchorNo ()) {
		case 0:
			ShowResultTwo ();
			break;
		case 1:
			ShowResultFour ();
			break;
		case 2:
			ShowResultFour ();
			break;
		default:
			break;
		}

		// With four players and default timings, closeTime is 6.25, so fireworks get 5.0 seconds.
		fireWorksManager.SetShootUpTime (closeTime * 0.8f);

		isInProduction = true;
	}
    
	/// <summary>
	/// The layout pops in from zero scale after the fade, overshooting slightly with easeOutBack.
	/// </summary>
	void ShowResultTwo(){
		resultAnchor [GetResultAnchorNo ()].transform.SetLocalScale (0f, 0f, 1f);
		iTween.ScaleTo (resultAnchor [GetResultAnchorNo ()], iTween.Hash (iTween.PARAM_LIST.X, 1f, iTween.PARAM_LIST.Y, 1f, iTween.PARAM_LIST.TIME, PLAYER_APPEAR_TIME, iTween.PARAM_LIST.EASE_TYPE, iTween.EaseType.easeOutBack, iTween.PARAM_LIST.DELAY, FADE_TIME));
		resultAnchor [GetResultAnchorNo ()].SetActive (true);
		// With the defaults this is 0.25 + 0.5 + 3 = 3.75 seconds, and the cracker fires at 0.75.
		closeTime = FADE_TIME + PLAYER_APPEAR_TIME + REVER_TIME;

		StartCoroutine (_PlayCrackerEffect (FADE_TIME + PLAYER_APPEAR_TIME));
		appearEffect.Play (); 

		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.APPEAR_RESULT);
	}

	/// <summary>
	/// The rank labels slide in first. Then player slots appear in reverse index order, each 0.75
	/// seconds apart.
	/// </summary>
	void ShowResultFour(){
		for (int i = 0; i < rankTex[GetResultAnchorNo()].sprite.Length; ++i) {
			// MoveFrom starts each label 500 units to the left of its placed spot. Labels start
			// 0.2 seconds apart.
			iTween.MoveFrom (rankTex[GetResultAnchorNo()].sprite[i].gameObject, iTween.Hash (iTween.PARAM_LIST.IS_LOCAL, true, iTween.PARAM_LIST.X, rankTex[GetResultAnchorNo()].sprite[i].transform.localPosition.x - 500f, iTween.PARAM_LIST.TIME, 1f, iTween.PARAM_LIST.DELAY, FADE_TIME + 0.2f * i));
		}

		for (int i = 0; i < playerNoAnchors.Length; ++i) {
			iTween.Stop(playerNoAnchors [i]);
			playerNoAnchors [i].transform.SetLocalScale (3f, 3f, 1f);
			// Each slot shrinks from 3x to normal size. With four players, slot 3 starts at 1.25
			// seconds and slot 0 at 3.5.
			iTween.ScaleTo (playerNoAnchors [i], iTween.Hash (iTween.PARAM_LIST.IS_LOCAL, true, iTween.PARAM_LIST.X, 1, iTween.PARAM_LIST.Y, 1, iTween.PARAM_LIST.TIME, PLAYER_APPEAR_TIME * 0.25f, iTween.PARAM_LIST.DELAY, FADE_TIME + (SingletonCustom<Challenge_PlayerManager>.Instance.GetPlayerNum() - 1 - i) * 0.75f + 1f, iTween.PARAM_LIST.EASE_TYPE, iTween.EaseType.easeOutQuint));
		}

		//プレイヤー番号を透明に
		for (int i = 0; i < SingletonCustom<Challenge_PlayerManager>.Instance.GetPlayerNum(); i++) {
			//プレイヤー番号を消す
			playerNo [GetResultAnchorNo ()].sprite [i].ColorA = 0f;
			iTween.ColorTo (playerNo [GetResultAnchorNo ()].sprite [i].gameObject, iTween.Hash (iTween.PARAM_LIST.COLOR, new Color (playerNo [GetResultAnchorNo ()].sprite [i].ColorR, playerNo [GetResultAnchorNo ()].sprite[i].ColorG, playerNo [GetResultAnchorNo ()].sprite[i].ColorB, 1f), iTween.PARAM_LIST.TIME, PLAYER_APPEAR_TIME, iTween.PARAM_LIST.DELAY, FADE_TIME + (SingletonCustom<Challenge_PlayerManager>.Instance.GetPlayerNum() - 1 - i) * 0.75f + 1f, iTween.PARAM_LIST.EASE_TYPE, iTween.EaseType.easeOutQuint));
			// This delay counts from the length of the rank array, not from the player count.
			StartCoroutine (_PlayerShowEffect (i, FADE_TIME + (SingletonCustom<Challenge_StageManager>.Instance.GetPlayerRank().Length - 1 - i) * 0.75f + 1f));
		}
		// This does not depend on player count. With the defaults it is 0.25 + 0.5 × 6 + 3 = 6.25
		// seconds.
		closeTime = FADE_TIME + PLAYER_APPEAR_TIME * 4f * 1.5f + REVER_TIME;

		// The cracker fires when slot 0, the last one, appears: 3.5 seconds with four players.
		StartCoroutine (_PlayCrackerEffect (FADE_TIME + (SingletonCustom<Challenge_PlayerManager>.Instance.GetPlayerNum() - 1) * 0.75f + 1f));
		resultAnchor [GetResultAnchorNo ()].SetActive (true);
	}

	public bool IsInProduction(){
		return isInProduction;
	}

	/// <summary>
	/// Slots with no effect assigned are skipped, and their sound does not play either.
	/// </summary>
	IEnumerator _PlayerShowEffect(int _no, float _delay){
		yield return new WaitForSeconds (_delay);
		if (playerShowEffect [GetResultAnchorNo ()].effect [_no] != null) {
			playerShowEffect [GetResultAnchorNo ()].effect [_no].Play ();
			SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.APPEAR_RESULT, false, 0.2f);
		}
	}

	IEnumerator _PlayCrackerEffect(float _waitTime){
		yield return new WaitForSeconds(_waitTime);

		// After a skip, a cracker that is still waiting never plays.
		if (isInProduction) {
			if (!crackerEffect.isPlaying) {
				crackerEffect.Play ();

				// Two cracker sounds play 0.25 seconds apart.
				for (int i = 0; i < 2; i++) {
					StartCoroutine (_PlayCrackerSE (i * 0.25f));
				}
			}
			if (!confettiEffect [0].isPlaying) {
				confettiEffect [0].Play ();
			}
		}
	}

	/// <summary>
	/// Ends the reveal at once. Confetti stops looping but the first emitter still plays. Pending
	/// cracker coroutines stop at their flag check.
	/// </summary>
	void SkipProduction(){
		for (int i = 0; i < confettiEffect.Length; i++) {
			confettiEffect [i].loop = false;
		}
		if (!confettiEffect [0].isPlaying) {
			confettiEffect [0].Play ();
		}
		isInProduction = false;

		fireWorksManager.enabled = false;
    }

	IEnumerator _PlayCrackerSE(float _waitTime){
		yield return new WaitForSeconds (_waitTime);
		SingletonCustom<AudioManager>.Instance.SePlay (AudioManager.SE_INDEX.CRACKER);
	}

	/// <summary>
	/// Layout index: two players give 0, four give 2. Every per-layout array is indexed by this
	/// value.
	/// </summary>
	int GetResultAnchorNo(){
		return SingletonCustom<Challenge_PlayerManager>.Instance.GetPlayerNum () - 2;
	}
}

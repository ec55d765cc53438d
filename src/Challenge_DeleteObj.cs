/*
 * Makes an object vanish when a player-tagged piece touches its trigger, optionally only once that
 * piece has stopped. Objects with a TextMesh or tk2dSprite fade out and deactivate after half a
 * second; others deactivate at once. Either way the optional particle effect plays at the object's
 * position, and IsErase reports true from the moment of contact.
 */
using UnityEngine;

/// <summary>
/// オブジェクトを削除する処理
/// </summary>
public class Challenge_DeleteObj : MonoBehaviour {
	[SerializeField][HeaderAttribute("消滅エフェクト")]
	private ParticleSystem deleteEffect;


	private TextMesh mTextMesh;
	private tk2dSprite mSprite;
	private Color mAnimationColor;
	private Color mColor;
	private bool mEraseFlg;
	private float mEraseTime;


	[SerializeField]
		/// <summary>
		/// 停止してないと当たり判定を取らない
		/// </summary>
		private bool STOP_FLG = false;



	/// <summary>
	/// 処理開始
	/// </summary>
	void Start() {
		mTextMesh = transform.GetComponent<TextMesh>();
		if( mTextMesh != null ) {
			mTextMesh.renderer.material.renderQueue = 1000;

			//ダークネスで表示されなくなるのでレンダーキュー変更　及び　Zバッファも変更が必要
			mColor = mTextMesh.color;
		}

		mSprite = transform.GetComponent<tk2dSprite>();
		if( mSprite != null ) {
			mAnimationColor = mSprite.color;
		}

		// The fade target keeps the TextMesh colour but with zero alpha; without a TextMesh it is
		// transparent black.
		mColor.a = 0.0f;
		mEraseTime = 0.0f;
	}

	/// <summary>
	/// 更新処理
	/// </summary>
	void Update() {
		if( mEraseFlg ) {
				mEraseTime += Time.deltaTime;
			if( mSprite != null ) {
				// Alpha falls linearly, reaching 0.5 at 0.25 s. It would go negative after 0.5 s,
				// but the object deactivates then.
				mAnimationColor.a = (1.0f - mEraseTime / 0.5f);
				mSprite.color = mAnimationColor;
			}

			// Deactivation stops this Update, so the effect is started here in the same frame.
			if( mEraseTime > 0.5f ) {
				gameObject.SetActive( false );
				if( deleteEffect != null ) {
					deleteEffect.transform.position = transform.position;
					deleteEffect.Play();
				}
			}
		}
	}

	/// <summary>
	/// 毎フレーム呼ばれる当たり判定継続中
	/// </summary>
	void OnTriggerStay( Collider other ) {
		// Once erasing has started, further contacts are ignored, so the fade and effect start
		// only once.
		if( mEraseFlg ) {
			return;
		}

		if( STOP_FLG ) {
			// The collider's parent must be tagged as the player, and with STOP_FLG that parent's
			// Challenge_Player must also be stopped.
			if( other.transform.parent.tag == Challenge_Data.TAG_PLAYER
			  && other.transform.parent.GetComponent<Challenge_Player>().IsStop() ) {

				//文字がついていると消えるのがおかしくなるので変更
				if( mTextMesh != null || mSprite != null ) {
					//透明にする
					iTween.ColorTo( gameObject, iTween.Hash(
						iTween.PARAM_LIST.COLOR, mColor,
						iTween.PARAM_LIST.TIME, 0.25f,
						iTween.PARAM_LIST.EASE_TYPE, iTween.EaseType.easeInQuart ) );

				}
				else {
					// An object with nothing to fade disappears immediately and plays its effect
					// here, because Update will not run again.
					gameObject.SetActive( false );
					if( deleteEffect != null ) {
						deleteEffect.transform.position = transform.position;
						deleteEffect.Play();
					}
				}
				mEraseFlg = true;
				mEraseTime = 0.0f;
			}
		}
		else {
			if( other.transform.parent.tag == Challenge_Data.TAG_PLAYER ) {
				if( mTextMesh != null || mSprite != null ) {
					//透明にする
					iTween.ColorTo( gameObject, iTween.Hash(
						iTween.PARAM_LIST.COLOR, mColor,
						iTween.PARAM_LIST.TIME, 0.25f,
						iTween.PARAM_LIST.EASE_TYPE, iTween.EaseType.easeInQuart ) );
				}
				else {
					gameObject.SetActive( false );
					if( deleteEffect != null ) {
						deleteEffect.transform.position = transform.position;
						deleteEffect.Play();
					}
				}
				mEraseFlg = true;
				mEraseTime = 0.0f;
			}
		}
	}

	/// <summary>
	/// 消滅しているか
	/// </summary>
	public bool IsErase() {
		return mEraseFlg;
	}
}

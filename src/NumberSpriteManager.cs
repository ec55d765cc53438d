/*
 * Draws a string as a row of sprites, one per character, by setting each sprite's TextureName to
 * that character. The sprites are placed left to right from this object's position according to
 * mAnchorType. SetNumber reuses the sprite array when the new string is no longer than before,
 * hiding the extras, and otherwise destroys and reallocates it. The getters read back
 * per-character transforms, digits and the midpoint of the active sprites. They fall back to this
 * object's own transform when an index is invalid or its sprite is hidden.
 */
using RMC.Util;
using UEObject = UnityEngine.Object;
using UnityEngine;

public class NumberSpriteManager : MonoBehaviour
{
		public enum ANCHOR_TYPE
		{
				LEFT , //左よせ
				RIGHT , //右よせ
				CENTER , //中央よせ
		}

		public enum FONT_TYPE
		{
				TYPE_BLUE ,  
				TYPE_RED ,
				TYPE_YELLOW ,
				NORMAL ,//通常のゲーム中の数字
				MAX,
		}

		/// <summary>
		/// Index into mFont; kept as the font for later SetNumber calls.
		/// </summary>
		public FONT_TYPE mFontType;
		public tk2dSpriteCollectionData[] mFont;
		/// <summary>
		/// Template cloned for each new character; its width times the scale drives the anchor
		/// offset.
		/// </summary>
		public tk2dSpriteController mSpritePref;
		//古い生成した画像
		private tk2dSpriteController mSpritePrev;
		/// <summary>
		/// Sprites in character order; slots past the current string length stay hidden after a
		/// shorter number is set.
		/// </summary>
		private tk2dSpriteController[] mSprite;

		private string mNumber;
		private Vector3 mCalcVector3;

		public ANCHOR_TYPE mAnchorType;
		public float SIZE;
		public string NUM;
		public bool CREATE_FLG;

		/// <summary>
		/// Awake this instance.
		/// </summary>
		private void Awake ()
		{
				// Lets a placed object show NUM at SIZE on its own when it wakes.
				if (CREATE_FLG) {
						SetNumber ();
				}
		}	
		/// <summary>
		/// Sets the number.
		/// </summary>
		/// <param name="_num">Number.</param>
		public void SetNumber (string _num = "null", float _scale = -1.0f , FONT_TYPE _fontType = FONT_TYPE.MAX)
		{
				// Sentinels: FONT_TYPE.MAX keeps the current font, a negative scale falls back to
				// SIZE, and the literal string "null" falls back to NUM.
				if (_fontType != FONT_TYPE.MAX) {
						mFontType = _fontType;
				}
				if (_scale < 0.0f) {
						_scale = SIZE;
				}
				if (_num == "null") {
						_num = NUM;
				}

				mCalcVector3 = transform.position;

				if (mSprite == null) {
						mSprite = new tk2dSpriteController[_num.Length];
				} else if (mSprite.Length < _num.Length) {
						//数が多い場合

						for (int i = 0; i < mSprite.Length; i++) {
								if (mSprite [i] != null) {
										DestroyObject (mSprite [i].gameObject);
								}
						}
						mSprite = new tk2dSpriteController[_num.Length];
				} else {
						// Reuse path: Scale is divided by Scale.x to bring it back to 1 before the
						// multiply below, e.g. a sprite left at scale 2 would otherwise become 4
						// when 2 is applied again.
						for (int i = 0; i < mSprite.Length; i++) {
								if (mSprite [i] != null) {
										mSprite [i].gameObject.SetActive (false);

										//一度1にして考えないと大きい時がおかしくなる。
										mSprite [i].Scale /= mSprite [i].Scale.x;
								}
						}

				}

				// With w = prefab width × scale and n characters, this sets the first centre, and
				// each later one steps by the sprite's width. For w = 10, LEFT gives +5, +15, …;
				// RIGHT with n = 3 gives −25, −15, −5; CENTER gives −15…+15 for n = 4 and −10, 0,
				// +10 for n = 3.
				switch (mAnchorType) {
				case ANCHOR_TYPE.LEFT:
						mCalcVector3.x += (mSpritePref.GetSize ().x * _scale) * 0.5f;
						break;
				case ANCHOR_TYPE.RIGHT:
						mCalcVector3.x -= ((mSpritePref.GetSize ().x * _scale) * _num.Length) - (mSpritePref.GetSize ().x * _scale) * 0.5f;
						break;
				case ANCHOR_TYPE.CENTER:
						if (_num.Length % 2 == 0) {
								mCalcVector3.x -= ((mSpritePref.GetSize ().x * _scale) * (_num.Length / 2)) - (mSpritePref.GetSize ().x * _scale) * 0.5f;
						} else {
								mCalcVector3.x -= (mSpritePref.GetSize ().x * _scale) * (_num.Length / 2);
						}
						break;
				}
				for (int i = 0; i < _num.Length; i++) {
						if (mSprite [i] != null) {
								mSprite [i].transform.position = mCalcVector3;
								mSprite [i].gameObject.SetActive (true);
								mSprite [i].SetCollectionData (mFont [(int)mFontType]);
						} else {
								// The font is set on the template before cloning so the new sprite
								// starts with it.
								mSpritePref.SetCollectionData (mFont [(int)mFontType]);
								mSprite [i] = (tk2dSpriteController)Instantiate (mSpritePref , mCalcVector3 , Quaternion.identity);
						}
						mSprite [i].transform.parent = transform;
						// Each character becomes a texture name, so the font collection needs a
						// sprite named for every character the string may contain.
						mSprite [i].TextureName = _num [i].ToString ();
						mSprite [i].Scale *= _scale;
						// Steps by the placed sprite's own width, which spaces the row.
						mCalcVector3.x += mSprite [i].Size.x;
				}

		}
		/// <summary>
		/// Sets the font.
		/// </summary>
		/// <param name="_font">Font.</param>
		public void SetFont (FONT_TYPE _font)
		{
				// Restyles existing sprites at once and stores the font for the next SetNumber.
				if (mSprite != null) {
						for (int i = 0; i < mSprite.Length; i++) {
								if (mSprite [i] != null) {
										mSprite [i].SetCollectionData (mFont [(int)_font]);
								}
						}
				}
				mFontType = _font;
		}
		/// <summary>
		/// Sets the alpha.
		/// </summary>
		/// <param name="_alpha">Alpha.</param>
		public void SetAlpha (float _alpha)
		{
				// Touches every array slot, including ones hidden after a shorter number.
				for (int i = 0; i < mSprite.Length; i++) {
						mSprite [i].ColorA = _alpha;
				}
		}

		/// <summary>
		/// Gets the transform.
		/// </summary>
		/// <returns>The transform.</returns>
		/// <param name="_no">No.</param>
		public Transform GetTransform (int _no = -1)
		{
				// The default −1, an out-of-range index or a hidden sprite all return this
				// object's transform.
				if (mSprite != null && _no != -1 && _no < mSprite.Length) {
						if (mSprite [_no] != null && mSprite [_no].gameObject.activeSelf) {
								return mSprite [_no].transform;
						}
				}
				return transform;
		}
		/// <summary>
		/// Gets the number.
		/// </summary>
		/// <returns>The number.</returns>
		/// <param name="_no">No.</param>
		public int GetNumber (int _no = -1)
		{
				// Parses the character back from TextureName; 0 comes back both for a real digit 0
				// and for an invalid or hidden index.
				if (mSprite != null && _no != -1 && _no < mSprite.Length) {
						if (mSprite [_no] != null && mSprite [_no].gameObject.activeSelf) {
								return int .Parse (mSprite [_no].TextureName);
						}
				}
				return 0;
		}

		/// <summary>
		/// Gets the center position.
		/// </summary>
		/// <returns>The center position.</returns>
		/// <param name="_no">No.</param>
		public Vector3 GetCenterPos (int _no = -1)
		{
				// A valid index returns that sprite's position, or falls through to this object's
				// position if the sprite is hidden.
				if (mSprite != null) {
						if (_no != -1 && _no < mSprite.Length) {
								if (mSprite [_no] != null && mSprite [_no].gameObject.activeSelf) {
										return mSprite [_no].transform.position;
								}
						} else {
								// Without a valid index, returns the midpoint between the first
								// sprite and the last active one before any gap, e.g. active
								// sprites at x = 0, 10, 20 followed by a hidden one give 10.
								for (int i = 0; i < mSprite.Length; i++) {
										if (mSprite [i] == null || !mSprite [i].gameObject.activeSelf) {
												//最初のが初期化されていなかったらtransformに変える
												if (i == 0) {
														return transform.position;
												} else {
														//仮に1つ目のオブジェクトを数値を設定したオブジェクトまでの距離の半分の位置
														return mSprite [0].transform.position - ((mSprite [0].transform.position - mSprite [i - 1].transform.position) / 2.0f);
												}
										} else {
												if (i == mSprite.Length - 1) {
														return mSprite [0].transform.position - ((mSprite [0].transform.position - mSprite [mSprite.Length - 1].transform.position) / 2.0f);
												}
										}
								}
						}
				} 
				return transform.position;
		}

}

/*
 * Extends the sprite wrapper with access to a tk2dButton on the same object, letting callers
 * change the button's message target and message name and the sprite names for its down, pressed
 * and up states. The button component is looked up once and cached. Each state setter refreshes
 * the button's sprite ids right away, so the new name takes effect without further calls.
 */
using UnityEngine;

public class tk2dButtonController : tk2dSpriteController
{
	/*-----------------------------------------------------------------*/
	/*                          public                                 */
	/*-----------------------------------------------------------------*/
	public TextMesh	mText;												//使用できるようにしておく

	/*-----------------------------------------------------------------*/
	/*                          private                                */
	/*-----------------------------------------------------------------*/
	private tk2dButton	mButton;			// ボタンコンポーネントの保持用		

	/*-----------------------------------------------------------------*/
	/*                          封印（参照はプロパティから）     			   */
	/*-----------------------------------------------------------------*/

	//_target変更関数
	public void SetTartget( GameObject _target ){
		Button.targetObject = _target;
	}
	public void SetMessageName( string _name ){
		Button.messageName = _name;
	}
	
	// ボタンコンポーネントの取得（load回数を減らすため）
	public tk2dButton	Button{
		get{
			if( null == mButton ){
				// Cached after the first lookup; a null result is looked up again on the next
				// access.
				mButton = transform.GetComponent<tk2dButton>();
			}
			return mButton;
		}
	}
	
	// TextMeshの取得
	public TextMesh		Text{
		get{
			return mText;
		}
	}
	
	// テクスチャ名変更（tk2dスプライトからオーバーライド）
	public new string	TextureName{
		get{
			return mTextureName;
		}
		set{
			mTextureName = value;
			base.TextureName = value;
		}
	}
	
	/*-----------------------------------------------------------------*/
	/*                          public メソッド                         */
	/*-----------------------------------------------------------------*/
			
	// クリック時のテクスチャセット
	public string	TextureNameDown{
		set{
			Button.buttonDownSprite = value;	
			Button.UpdateSpriteIds();
		}
	}

	// クリック中のテクスチャセット
	public string	TextureNamePressed{
		set{
			Button.buttonPressedSprite = value;	
			Button.UpdateSpriteIds();
		}
	}

	// クリック後のテクスチャセット
	public string	TextureNameUp{
		set{
			Button.buttonUpSprite = value;	
			Button.UpdateSpriteIds();
		}
	}
}

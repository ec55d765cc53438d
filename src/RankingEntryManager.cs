/*
 * Shows a pop-up dialog for entering a user name, checks the entry and saves it once. OpenDialog
 * loads the stored name into the input and text fields, scales the dialog up and shows the touch
 * guard. Update then copies the typed text into the displayed TextMesh each frame, and
 * ClickOkButton checks that copy. A valid name is saved, the dialog shrinks and closes, and a
 * preference flag is set so later OpenDialog calls return at once. IsNonEffectiveName checks a
 * name from outside and, on error, shows a message dialog that names the parameterless OpenDialog
 * to run next.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class RankingEntryManager : MonoBehaviour {
	public enum DIALOG_TYPE {
		USER_NAME
	}
	public delegate void CallBackMethod();
	/// <summary>
	/// Chooses which branch Update, OpenDialog, ClickOkButton and DialogClose take; USER_NAME is
	/// its only value.
	/// </summary>
	private DIALOG_TYPE mDialogType;
	/// <summary>
	/// Holds 1 after a name has been saved; OpenDialog checks it before doing anything.
	/// </summary>
	private const string PREF_NAME_CHANGE = "PREF_NAME_CHANGE";
	[SerializeField,Header("ユーザー名")]
	private TextMesh mUserName;
	[SerializeField,Header("ユーザー名(入力先)")]
	private Text mUserNameInput;
	[SerializeField,Header("ユーザー名(インプット)")]
	private InputField mInputField;
	[SerializeField,Header("ユーザー情報設定ダイアログ")]
	private tk2dSlicedController mUserDataDialog;
	[SerializeField,Header("タッチガード")]
	private GameObject mTouchGuard;
	[Header("ダイアログ文章")]
	[SerializeField]
	private TextMesh[] mDialogTextNameEdit;
	GameObject mDialog;
	/// <summary>
	/// Stored by OpenDialog or IsNonEffectiveName and run by DialogClose after the dialog is
	/// hidden.
	/// </summary>
	CallBackMethod mCallBack;

	IEnumerator _CloseDialog() {
		// Waits one frame before starting the close.
		yield return null;
		CloseDialog();
	}

	void Update() {
		switch( mDialogType ) {
			case DIALOG_TYPE.USER_NAME: {
					// Keeps the displayed name equal to the input text, so ClickOkButton and
					// GetUserName see what was typed.
					if( mUserName.text != mUserNameInput.text ) {
						mUserName.text = mUserNameInput.text;
					}
				}
				break;
				
		}
	}

	//ダイアログを開く処理
	public void OpenDialog( CallBackMethod _method, DIALOG_TYPE _type ) {
		// Once a name is saved, the dialog can't be opened again, and the callback is not stored
		// or run.
		if( PlayerPrefs.GetInt( PREF_NAME_CHANGE, 0 ) == 1 ) {
			return;
		}

		mDialogType = _type;
		mCallBack = _method;
		switch( _type ) {
			case DIALOG_TYPE.USER_NAME: {
					mDialog = mUserDataDialog.gameObject;
					string userName = GameSaveData.GetKeshigomukunUserName();
					mInputField.text = userName;
					string displayStr = userName;
					mUserNameInput.text = displayStr;
					mUserName.text = displayStr;
					break;
				}
		}


		//ダイアログを表示
		mDialog.SetActive( true );

		//PopUpのアニメーション
		mDialog.transform.SetLocalScale( 0, 0, 1 );
		// A zero-length tween to scale zero runs before the 0.5-second scale-up with the
		// easeOutBack overshoot.
		iTween.ScaleTo( mDialog, iTween.Hash( iTween.PARAM_LIST.X, 0f, 
		                                      iTween.PARAM_LIST.Y, 0f, 
		                                      iTween.PARAM_LIST.TIME, 0f ) );
		Debug.Log("ダイアログ表示");
		iTween.ScaleTo( mDialog, iTween.Hash( iTween.PARAM_LIST.X, 1f, 
		                                      iTween.PARAM_LIST.Y, 1f,
		                                      iTween.PARAM_LIST.TIME, 0.5f, 
		                                      iTween.PARAM_LIST.EASE_TYPE, iTween.EaseType.easeOutBack ) );
		//タッチガードを展開
		mTouchGuard.SetActive( true );

		

	}
	
	//OKボタンを押した時の処理(コールバック)
	void ClickOkButton() {

		if( mDialogType == DIALOG_TYPE.USER_NAME ) {
			// Checks the empty case before the whitespace case because IsCheckSpaceOnly also
			// returns true for an empty string.
			if( mUserName.text.Length == 0 ) {
				SingletonCustom<Tk2dDialogManager>.Instance.OpenDialog( "文字を入力" + System.Environment.NewLine + "してください", ( GameObject )null, string.Empty, -1f, false, 1f );
				return;
			}
			else if( IsCheckSpaceOnly( mUserName.text ) ) {
				SingletonCustom<Tk2dDialogManager>.Instance.OpenDialog( "空白文字以外を" + System.Environment.NewLine + "入力してください", ( GameObject )null, string.Empty, -1f, false, 1f );
				return;
			}
			else {
				GameSaveData.SetKeshigomukunUserName( mUserName.text );
				CloseDialog();
				// The flag is set after CloseDialog only starts the close coroutine, so the
				// callback runs later, after the 0.6-second wait.
				PlayerPrefs.SetInt( PREF_NAME_CHANGE, 1 );
			}
		}
		else {
			//マイダイアログ消す
			mDialog.SetActive( false );

			//プライベートダイアログに切り替え
			mDialog = mUserDataDialog.gameObject;
			mDialogType = DIALOG_TYPE.USER_NAME;

		}

		// The OK sound only plays on the non-user-name path; the error and save paths in the
		// user-name branch never reach it.
		SingletonCustom<AudioManager>.Instance.SePlay( AudioManager.SE_INDEX.BUTTON_OK01, false, 0f, 1f, 1f );
	}

	/// <summary>
	/// 入力された名前が空白だけなら True
	/// そうでないなら False
	/// </summary>
	/// <param name="_name">Name.</param>
	bool IsCheckSpaceOnly( string _name ) {

		// An empty name skips the loop and returns true. For example, "  " returns true, while "
		// a" returns false at index 1. Only the half-width and full-width space count; a tab
		// counts as a non-space.
		int loopCount = _name.Length;

		for( int checkDataIndex = 0; checkDataIndex < loopCount; checkDataIndex++ ) {
			char tempName = _name[ checkDataIndex ]; //checkDataを1文字単位に分ける
			// 空白(半角/全角)ならスルー
			if( ( tempName.ToString() == "　" ) || ( tempName.ToString() == " " ) ) {
				continue;
			}
			return false; //空白文字以外が含まれているので処理を抜ける
		}

		return true; //全部空白文字

	}

	//ダイアログを閉じる処理
	void CloseDialog() {
		// The shrink tween takes 0.5 seconds and DialogClose waits 0.6, so the dialog is hidden
		// only after it has shrunk.
		DialogContract(); //ダイアログを閉じるアニメーション
		StartCoroutine( DialogClose() );
	}

	public void DialogContract() {
		//縮小するアニメーション処理
		iTween.ScaleTo( mDialog, iTween.Hash( iTween.PARAM_LIST.X, 0f,
		                                      iTween.PARAM_LIST.Y, 0f, 
		                                      iTween.PARAM_LIST.TIME, 0.5f, 
		                                      iTween.PARAM_LIST.EASE_TYPE, iTween.EaseType.easeInBack ) );
	}

	//ダイアログが完全に見えなくなった後、各機能を終わらせる処理
	public IEnumerator DialogClose() {
		//アニメーションが最後まで実行されるまで待つ
		yield return new WaitForSeconds( 0.6f );
		Debug.Log( "DialogClose" );

		mDialog.SetActive( false );
		// Sets the scale to zero again while the dialog is inactive, so the next OpenDialog starts
		// from zero.
		iTween.ScaleTo( mDialog, iTween.Hash( iTween.PARAM_LIST.X, 0f, 
		                                      iTween.PARAM_LIST.Y, 0f, 
		                                      iTween.PARAM_LIST.TIME, 0f ) );
		switch( mDialogType ) {
			case DIALOG_TYPE.USER_NAME: {
					mTouchGuard.SetActive( false );
				}
				break;

		}

		// The callback can be null, so it is checked before the call.
		if( mCallBack != null ) {
			mCallBack();
		}

	}

	public bool IsShow() {
		return mUserDataDialog.gameObject.activeSelf;
	}

	public string GetUserName() {
		return mUserName.text;
	}

	/// <summary>
	/// 名前判定処理
	/// エラーならダイアログを開き true が返ってくる
	/// </summary>
	/// <param name="_name">判定したい名前</param>
	/// <param name="_method">成功コールバック</param>
	public bool IsNonEffectiveName( string _name ,CallBackMethod _method, DIALOG_TYPE _type ) {

		// Stores the type and callback before checking, so the reopened dialog later gets the same
		// values.
		mDialogType = _type;
		mCallBack = _method;

		//エラーチェック
		if( _name.Length == 0 ) {
			// Passes this gameObject and the name "OpenDialog", the parameterless method below.
			SingletonCustom<Tk2dDialogManager>.Instance.OpenDialog( "文字を入力" + System.Environment.NewLine + "してください", gameObject, "OpenDialog", -1f, false, 1f );
			return true;
		}
		else if( IsCheckSpaceOnly( _name ) ) {
			SingletonCustom<Tk2dDialogManager>.Instance.OpenDialog( "空白文字以外を" + System.Environment.NewLine + "入力してください", gameObject, "OpenDialog", -1f, false, 1f );
			return true;
		}
		return false;

	}

	//名前入力ダイアログを開く
	void OpenDialog() {
		// Nothing in this class calls this method directly; IsNonEffectiveName gives its name to
		// the message dialog.
		StartCoroutine( _OpenDialog() );
	}

	IEnumerator _OpenDialog() {
		// Waits for the error message dialog to close before showing the name dialog again with
		// the stored callback and type.
		while(SingletonCustom<Tk2dDialogManager>.Instance.IsOpenDialog()) {
			yield return null;
		}
		OpenDialog( mCallBack, mDialogType );
	}
}

/*
 * Runs the popup for choosing the achievement held in one of the two profile slots. Show opens it
 * for slot 0 or 1 and finds which of five tag pages contains the achievement already in that slot.
 * It then marks the tags that hold new achievements, switches to the found page through ChangeTag
 * and moves the list toward the entry. Rows report clicks through ClickList, which stores the
 * chosen index in the slot and calls Hide. Hide shrinks the dialog and clears new flags, and after
 * a delay HideInvoke re-enables the profile screen and destroys this object.
 */
using UnityEngine;
using UnityEngine.UI;

//2014/08/12 実績表示/切替用クラス
public class OnlineAchieveList : MonoBehaviour {
	/// <summary>
	/// Slot being edited, set by Show and read by ClickList and ChangeTag, so Show must run before
	/// either of them.
	/// </summary>
	public ACHIEVE_TYPE StateType;
	public TAG_TYPE TagType;//タグボタンのタイプ

	public enum TAG_TYPE//タグの定義(5つに分ける)
	{
		TAG0 = 0,
		TAG1,
		TAG2,
		TAG3,
		TAG4
	}

	public enum ACHIEVE_TYPE {//実績タイプの初期化
		ACHIEVE1 = 0,
		ACHIEVE2,
	}

	//2014/08/12 実績変更ダイアログの色
	public Color[] ProfileColor;

	[SerializeField]
	public Scene_Online sceneOnline;
	public OnlineProfile	onlineProfile;

	public OnlineProfileUser	onlineProfileUser;

	[SerializeField]
	private GameObject dialog;//ダイアログオブジェクト

	[SerializeField]
	private GameObject Frame;//外枠
	[SerializeField]
	private OnlineSetAchieveList[] achieveList;//実績タグリスト
	[SerializeField]
	private UnityEngine.UI.ScrollRect[] scroll;//スクロールリスト
	[SerializeField]
	private GameObject[] tagList;//オープンしているタグリスト
	[SerializeField]
	private GameObject[] tagObject;//タグ本体
	[SerializeField]
	private Text[] tagNewList;//タグNEWフラグリスト

	//実績種類
	private string[] titleList = new string[] {
		"称号を選んでください",
		"称号を選んでください",
	};

	[SerializeField]
	private UnityEngine.UI.Text titleText;

	void Start () {
	}

	//2014/08/12 ダイアログを表示
	public void Show( int index ) {

		//SE
		SingletonCustom<AudioManager>.Instance.SePlay( AudioManager.SE_INDEX.BUTTON_OK01 );

		//プロフィールのインタラクションをOFFにする
		onlineProfile.Interactable( false );

		//外枠表示
		Frame.SetActive( true );

		//2014/08/12 タイトル設定
		titleText.text = titleList[index];

		//2014/08/12 画面表示(ポップアニメ付き)
		StateType = (ACHIEVE_TYPE)index;

		//ダイアログ表示
		dialog.transform.localScale = new Vector3( 0.0f, dialog.transform.localScale.y, dialog.transform.localScale.z );
		// Only the x scale animates: it is set to 0 just above and tweened to 0.5 over 0.2 s, with
		// y and z kept. Show also indexes titleList with its argument and casts that argument to
		// ACHIEVE_TYPE, so only 0 and 1 are valid.
		iTween.ScaleTo( dialog, iTween.Hash( "x",0.5f,
		                                                "time", 0.2f,
		                                                "islocal",true,
		                                                "easetype", iTween.EaseType.easeOutQuad ) );

		dialog.SetActive( true );

		//2014/10/01 選んでいる実績に合わせてページめくり
		int ind = 0;
		int ind_row = 0;
		int nindex = 0;
		int row = 0;
		// nindex is the AchiveList index stored in the slot. The searches below compare that
		// entry's column 0 text against each tag page in order, TAG0 to TAG4, and stop at the
		// first hit.
		if( StateType == ACHIEVE_TYPE.ACHIEVE1) {
			nindex = onlineProfileUser.achieve1;
		}
		if( StateType == ACHIEVE_TYPE.ACHIEVE2) {
			nindex = onlineProfileUser.achieve2;
		}

		//存在チェック
		bool check_flg = false;

		// Length / 2 is the row count because each tag row has two columns: the text at 0 and the
		// requirement at 1. row keeps the total element count, twice the number of rows, and the
		// scroll limit later halves it.
		for( int i = 0; i < OnlineUserData.AchiveTag0.Length / 2; i++ ) {
			if( OnlineUserData.AchiveTag0[i,0] == OnlineUserData.AchiveList[nindex,0] ) {
				ind_row = 0;
				ind = i;
				check_flg = true;
				row = OnlineUserData.AchiveTag0.Length;
				break;
			}
		}
				
		// If no page contains the entry, ind_row, ind and row all stay 0, so page 0 opens and the
		// scroll math below clamps to its limit.
		if( !check_flg ) {
			for( int i = 0; i < OnlineUserData.AchiveTag1.Length / 2; i++ ) {
				if( OnlineUserData.AchiveTag1[i,0] == OnlineUserData.AchiveList[nindex,0] ) {
					ind_row = 1;
					ind = i;
					check_flg = true;
					row = OnlineUserData.AchiveTag1.Length;
					break;
				}
			}
			if( !check_flg ) {
				for( int i = 0; i < OnlineUserData.AchiveTag2.Length / 2; i++ ) {
					if( OnlineUserData.AchiveTag2[i,0] == OnlineUserData.AchiveList[nindex,0] ) {
						ind_row = 2;
						ind = i;
						check_flg = true;
						row = OnlineUserData.AchiveTag2.Length;
						break;
					}
				}
				if( !check_flg ) {
					for( int i = 0; i < OnlineUserData.AchiveTag3.Length / 2; i++ ) {
						if( OnlineUserData.AchiveTag3[i,0] == OnlineUserData.AchiveList[nindex,0] ) {
							ind_row = 3;
							ind = i;
							check_flg = true;
							row = OnlineUserData.AchiveTag3.Length;
							break;
						}
					}
					if( !check_flg ) {
						for( int i = 0; i < OnlineUserData.AchiveTag4.Length / 2; i++ ) {
							if( OnlineUserData.AchiveTag4[i,0] == OnlineUserData.AchiveList[nindex,0] ) {
								ind_row = 4;
								ind = i;
								check_flg = true;
								row = OnlineUserData.AchiveTag4.Length;
								break;
							}
						}
					}
				}
			}
		}





				//NEWフラグをチェック
		bool[] newCheck = new bool[5];
		// Each new achievement marks only the first tag page whose table contains its text; the
		// continue statements skip the later pages once a match is found. newCheck has five
		// entries, so tagNewList may hold at most five.
		if( OnlineUserData.CheckNewAchieve() ) {
			for( int j = 0; j < OnlineUserData.newAchieveList.Count; j++ ) {
				bool check = false;
				//タグ0判定
				for( int i = 0; i < OnlineUserData.AchiveTag0.Length / 2; i++ ) {
					if( OnlineUserData.AchiveTag0[i,0] == OnlineUserData.AchiveList[OnlineUserData.newAchieveList[j],0] ) {
						newCheck[0] = true;
						check = true;
						break;
					}
				}
				if( check ) {
					continue;
				}


				//タグ1判定
				for( int i = 0; i < OnlineUserData.AchiveTag1.Length / 2; i++ ) {
					if( OnlineUserData.AchiveTag1[i,0] == OnlineUserData.AchiveList[OnlineUserData.newAchieveList[j],0] ) {
						newCheck[1] = true;
						check = true;
						break;
					}
				}
				if( check ) {
					continue;
				}

				//タグ2判定
				for( int i = 0; i < OnlineUserData.AchiveTag2.Length / 2; i++ ) {
					if( OnlineUserData.AchiveTag2[i,0] == OnlineUserData.AchiveList[OnlineUserData.newAchieveList[j],0] ) {
						newCheck[2] = true;
						check = true;
						break;
					}
				}
				if( check ) {
					continue;
				}

				//タグ3判定
				for( int i = 0; i < OnlineUserData.AchiveTag3.Length / 2; i++ ) {
					if( OnlineUserData.AchiveTag3[i,0] == OnlineUserData.AchiveList[OnlineUserData.newAchieveList[j],0] ) {
						newCheck[3] = true;
						check = true;
						break;
					}
				}
				if( check ) {
					continue;
				}

				//タグ4判定
				for( int i = 0; i < OnlineUserData.AchiveTag4.Length / 2; i++ ) {
					if( OnlineUserData.AchiveTag4[i,0] == OnlineUserData.AchiveList[OnlineUserData.newAchieveList[j],0] ) {
						newCheck[4] = true;
						check = true;
						break;
					}
				}
			}
		}

		// tagList is read with the same index, so it must be at least as long as tagNewList.
		for( int i = 0; i < tagNewList.Length; i++ ) {
			Debug.Log( "tagList:" + tagList[i] );
			if( newCheck[i] ) {
				tagNewList[i].text = "New";
			}
			else {
				tagNewList[i].text = string.Empty;
			}
		}

		//2014/08/21 タグモード切り替え
		ChangeTag( ind_row );

		//2014/08/21 スクロールリスト出し分け
		float posY = ( (float)( ind ) * 95.0f ) + 95.0f;
		// Example: entry ind 3 on a page of 10 rows (row 20) gives posY = 3*95+95 = 380 and limit
		// = 95*10-400 = 550. There is no clamp, and the final value is 380+325-250 = 455. When
		// nothing was found (ind 0, row 0), the limit is -400, so posY clamps to -400 and ends at
		// -325.
		float limit = 95.0f * ( row / 2 ) - 400.0f;
		if( posY > limit ) {
			posY = limit;
			Debug.Log( "RIMIT" );
		}
		posY += 325.0f;
		posY -= 250;

		achieveList[ind_row].transform.localPosition = new Vector3(	achieveList[ind_row].transform.localPosition.x,
		                                                           	posY,
		                                                           	achieveList[ind_row].transform.localPosition.z );
	}

	//2014/08/18 ダイアログ表示遅延処理
	private void ShowInvoke(){
		dialog.transform.localScale = new Vector3( 0.0f, dialog.transform.localScale.y, dialog.transform.localScale.z );
		iTween.ScaleTo( dialog, iTween.Hash( "x", 1,
		                                    "time", 0.2f,
		                                    "islocal",true,
		                                    "easetype", iTween.EaseType.easeOutQuad ) );

		dialog.SetActive( true );
	}

	//2014/08/12 ダイアログを非表示
	public void Hide() {
		//SE
		if( onlineProfileUser.seInterval <= 0.0f ) {
			// The sound plays only while seInterval is at or below zero. Setting it to 0.2 keeps
			// further Hide calls silent for as long as it stays above zero.
			SingletonCustom<AudioManager>.Instance.SePlay( AudioManager.SE_INDEX.BUTTON_OK01 );
			onlineProfileUser.seInterval = 0.2f;
		}

		//ダイアログ非表示
		iTween.ScaleTo( dialog, iTween.Hash( "x", 0,
			"time", 0.2f,
			"islocal",true,
			"easetype", iTween.EaseType.easeOutQuad ) );
		//外枠非表示
		Frame.SetActive( false );

		//2014/10/01 NEWフラグを下げる
		OnlineUserData.DeleteNewAchieve();

		// Invoke finds the method by its name, so renaming HideInvoke silently stops the cleanup.
		// The 0.3 s delay outlasts the 0.2 s shrink tween before the dialog is deactivated.
		Invoke( "HideInvoke", 0.3f );
	}

	//2014/08/12 ダイアログ非表示(遅延処理)
	public void HideInvoke() {
		dialog.SetActive( false );
		onlineProfile.Interactable( true );

		// Destroying the whole object means this popup instance serves a single choice; a new
		// instance is needed for the next one.
		Destroy( this.gameObject );
	}

	//2014/08/12 リストのボタンをクリックしたとき
	public void ClickList( int index ) {
		//選択タイプに合わせて格納
		if( StateType == ACHIEVE_TYPE.ACHIEVE1 ) {
			// index is the AchiveList number the row carried from SetData. It goes into the slot
			// chosen by StateType, and Hide then closes the popup.
			onlineProfileUser.SetAchieve1( index );
		}
		if( StateType == ACHIEVE_TYPE.ACHIEVE2 ) {
			onlineProfileUser.SetAchieve2( index );
		}

		Hide();
	}

	//2014/08/21 タグ変更処理
	public void ChangeTag( int index ) {
		// Stops scroll motion on every page and shows only the chosen page. It raises that page's
		// tag to local y 10 while the others sit at 0, then reloads only the chosen page. index
		// must be 0 to 4, the TAG_TYPE range.
		for( int i = 0; i < tagList.Length; i++ ) {
			//スクロール停止
			scroll[i].StopMovement();

			if( i == index ) {
				tagList[i].SetActive( true );
				tagObject[i].transform.localPosition = new Vector3 ( tagObject[i].transform.localPosition.x,
				                                                   10,
				                                                   tagObject[i].transform.localPosition.z );
			}
			else {
				tagList[i].SetActive( false );
				tagObject[i].transform.localPosition = new Vector3 ( tagObject[i].transform.localPosition.x,
				                                                    0,
				                                                    tagObject[i].transform.localPosition.z );
			}
		}
		TagType = (TAG_TYPE)index;
		// SetListType takes the row count and the selected entry from here, so StateType must
		// already hold the slot being edited.
		achieveList[index].SetListType( StateType, TagType, onlineProfileUser );
	}
}

/*
 * Pause menu logic. Resume rebuilds the menu's state (sound button image, endless best, save
 * button), and the click handlers resume play, change scene, toggle sound or store a continue
 * point. Every handler returns at once while SceneManager reports a fade. Endless progress and the
 * save button matter only when SINGLE_MODE_FLG is 1, and several exits rewrite the mode keys in
 * PlayerPrefs before leaving.
 */
using UnityEngine;

public class PauseMenuManager : StateBaseClass
{

	//---------------------------------
	// 宣言
	//---------------------------------

	public tk2dButtonController	mSoundButton;					// サウンドボタン
	public tk2dButtonController mSaveButton;					// セーブ禁止ボタン

	public NumberSpriteManager  mEndlessStageMax;				// エンドレスモード最大ステージ
	public NumberSpriteManager  mEndlessStageNum;				// エンドレスモード現在のステージ

	public GameObject			mSaveAnchor;					// セーブ完了表示

	//------------------------------------
	// フラッシュモードかつ
	// 一時停止からコンティニューをした時に
	// セーブ禁止ボタンを状態に反映させる。
	//------------------------------------
	public override void Resume()
	{
		// サウンドのオン/オフ状態にかかわらず
		// 停止しているすべてのサウンドに対して
		// Resume()をかけますので
		// サウンドをOFFにしたのちに一時停止をして
		// Resume()をかけた場合、
		// OFFにしていたサウンドがONになってしまいます。
		// ですので、ここで下記抜けのようにして修正を試みます。

		if(SingletonCustom<AudioManager>.Instance.GetSeFlg() == false)
		{
			// The button image is chosen from the SE flag alone, and BgmStop(MAX_NUM) runs
			// whenever that flag is off, so music stays stopped after the resume.
			if(Define.IsEnglishLanguage() == true)
			{
				mSoundButton.TextureName = "btn_sound_off_english";
			}
			else
			{
				mSoundButton.TextureName = "btn_sound_off";
			}
			SingletonCustom<AudioManager>.Instance.BgmStop(AudioManager.BGM_INDEX.MAX_NUM);
		}
		else
		{
			if(Define.IsEnglishLanguage() == true)
			{
				mSoundButton.TextureName = "btn_sound_on_english";
			}
			else
			{
				mSoundButton.TextureName = "btn_sound_on";
			}
		}

		// SE再生
		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_OK01, false);

		// 広告を表示する
		AdManager.Instance.ShowBanner(AdManager.BANNER_POS.BOTTOM,true);

		// The endless best is raised to the current stage; for example, current 7 over stored 5
		// saves 7, but only when GetStartFirstAreaFlg is true.
		if(PlayerPrefs.GetInt("SINGLE_MODE_FLG") == 1)
		{
			// 現在の最大値よりも高い場合は
			// ハイスコアを更新する
			if(GameSaveData.LoadEndlessNowData() > GameSaveData.LoadEndlessClearData() && Scene_SingleAreaSelect.GetStartFirstAreaFlg() == true)
			{
				GameSaveData.SaveEndlessClearData(GameSaveData.LoadEndlessNowData());
			}

			// プレイヤーが消しゴムを置いているかどうか
			if(MainEraserManager.Instance.IsEraserStandBy(0) == true)
			{
				// Saving is offered only while player 0's eraser is on standby. Otherwise the
				// button is dimmed to 0.3 alpha and disabled, the same check ClickSaveButton
				// repeats. In Round1 mode the button is hidden after this anyway.
				mSaveButton.ColorA = 1.0f;
				mSaveButton.Button.enabled = true;
			}
			else
			{
				mSaveButton.ColorA = 0.3f;
				mSaveButton.Button.enabled = false;
			}

			// セーブ完了表示を隠す
			mSaveAnchor.SetActive(false);
		}

		// ラウンドセーブモードの場合
		if(GameSaveData.IsRound1Mode())
		{
			// セーブボタン非表示
			mSaveButton.gameObject.SetActive(false);
		}

	}

	//---------------------------------
	// エンドレスモード最大ステージのセット
	//---------------------------------
	public void SetEndlessStageData()
	{
		// The stored best is shown as it is, while the current stage is shown one higher, so a
		// saved 0 displays as 1.
		mEndlessStageMax.SetNumber(GameSaveData.LoadEndlessClearData().ToString(), 0.45f, NumberSpriteManager.FONT_TYPE.MAX);
		mEndlessStageNum.SetNumber((GameSaveData.LoadEndlessNowData() + 1).ToString(), 0.45f, NumberSpriteManager.FONT_TYPE.MAX);
	}

	//---------------------------------
	// ゲーム再開
	//---------------------------------
	public void ClickResumeButton()
	{
		// フェード中は押せない
		if(SingletonCustom<SceneManager>.Instance.GetFadeFlg() == true)
		{
			return;
		}

		// SE再生
		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_OK01, false);

		// このオブジェクトを非表示
		gameObject.SetActive(false);

		// 一時停止解除
		SetPauseFlg(PAUSE_LEVEL.NONE);

		// 広告を非表示する
		AdManager.Instance.ShowBanner(AdManager.BANNER_POS.TOP,false);
		// The top banner is hidden and the bottom one stays shown, as Resume set it.
		AdManager.Instance.ShowBanner(AdManager.BANNER_POS.BOTTOM,true);
	}

	//---------------------------------
	// ゲームをリトライ
	//---------------------------------
	public void ClickRetryButton()
	{
		// フェード中は押せない
		if(SingletonCustom<SceneManager>.Instance.GetFadeFlg() == true)
		{
			return;
		}

		// SE再生
		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_OK01, false);

		// シーンを変える
		SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SCENE_TYPE.MAIN, LoadingManager.FADE_TYPE.OUT);

		// データを保存
		PlayerPrefs.Save();
	}

	//---------------------------------
	// ヘルプを表示
	//---------------------------------
	public void ClickHelpButton()
	{
		// フェード中は押せない
		if(SingletonCustom<SceneManager>.Instance.GetFadeFlg() == true)
		{
			return;
		}

		// SE再生
		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_OK01, false);

		// ヘルプ表示
		SingletonCustom<Scene_Help>.Instance.ShowHelp();
	}

	//---------------------------------
	// Button_ClickSound
	//---------------------------------
	public void ClickSoundButton()
	{
		// フェード中は押せない
		if(SingletonCustom<SceneManager>.Instance.GetFadeFlg() == true)
		{
			return;
		}

		// サウンドフラグ反転
		SingletonCustom<AudioManager>.Instance.ReverseBgmFlg();
		// Both flags flip together, and the rest of this method reads only the SE flag, so the two
		// must stay in step.
		SingletonCustom<AudioManager>.Instance.ReverseSeFlg();

		if(SingletonCustom<AudioManager>.Instance.GetSeFlg() == false)
		{
			if(Define.IsEnglishLanguage() == true)
			{
				mSoundButton.TextureName = "btn_sound_off_english";
			}
			else
			{
				mSoundButton.TextureName = "btn_sound_off";
			}

			// サウンド停止
			SingletonCustom<AudioManager>.Instance.BgmStop(AudioManager.BGM_INDEX.MAX_NUM);
		}
		else // サウンドオン
		{
			if(Define.IsEnglishLanguage() == true)
			{
				mSoundButton.TextureName = "btn_sound_on_english";
			}
			else
			{
				mSoundButton.TextureName = "btn_sound_on";
			}

			// BGM再開
			if(Scene_Main.mEndlessFlg == true)
			{
				// Music restarts from the area number: endless play uses Scene_Main's area, other
				// play uses the selected area. Values 0, 1 and 2 map to MAIN_00 to MAIN_02, and
				// any other value plays nothing.
				switch(Scene_Main.GetEndlessAreaNum())
				{
				case 0:
					SingletonCustom<AudioManager>.Instance.BgmPlay(AudioManager.BGM_INDEX.MAIN_00,true);
					break;
				case 1:
					SingletonCustom<AudioManager>.Instance.BgmPlay(AudioManager.BGM_INDEX.MAIN_01,true);
					break;
				case 2:
					SingletonCustom<AudioManager>.Instance.BgmPlay(AudioManager.BGM_INDEX.MAIN_02,true);
					break;
				}
			}
			else
			{
				switch(Main3DObjectManger.GetSelectAreaNo())
				{
				case 0:
					SingletonCustom<AudioManager>.Instance.BgmPlay(AudioManager.BGM_INDEX.MAIN_00,true);
					break;
				case 1:
					SingletonCustom<AudioManager>.Instance.BgmPlay(AudioManager.BGM_INDEX.MAIN_01,true);
					break;
				case 2:
					SingletonCustom<AudioManager>.Instance.BgmPlay(AudioManager.BGM_INDEX.MAIN_02,true);
					break;
				}
			}
		}

		// SE再生
		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_OK01, false);
	}

	//---------------------------------
	// Button_ClickToTitle
	//---------------------------------
	public void ClickTitleButton()
	{
		// フェード中は押せない
		if(SingletonCustom<SceneManager>.Instance.GetFadeFlg() == true)
		{
			return;
		}

		// SE再生
		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_OK01, false);

		// シーンを変える
		if(PlayerPrefs.GetInt("SINGLE_MODE_FLG") == 1)
		{
			// In SINGLE_MODE_FLG 1, leaving for the title resets the endless current stage to 0.
			GameSaveData.SaveEndlessNowData(0);
		}

		SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SCENE_TYPE.TITLE, LoadingManager.FADE_TYPE.OUT);
	}

	//---------------------------------
	// リトライ
	//---------------------------------
	public void ClickMultiRetryButton()
	{
		// フェード中は押せない
		if(SingletonCustom<SceneManager>.Instance.GetFadeFlg() == true)
		{
			// Returning here also skips the PlayerPrefs writes below, so no mode key changes while
			// a fade runs.
			return;
		}

		// SE再生
		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_OK01, false);

		// シーンを変える
		SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SCENE_TYPE.MAIN, LoadingManager.FADE_TYPE.OUT);

		// エンドレスモードフラグON
		PlayerPrefs.SetInt("ENDLESS_STAGE_FLG",1);

		// 1人モード(クリアステージの個数を変える為に使う)
		PlayerPrefs.SetInt("SINGLE_MODE_FLG",0);

		// データ保存
		PlayerPrefs.Save();

		// FilmScene再生済みフラグ
		Scene_Main.SetEndlessStartFlg(false);

		// パック選択シーンの種類をエンドレスにする
		Scene_PuckSelect.SetSceneType(Scene_PuckSelect.SCENE_TYPE.ENDLESS);
	}

	//---------------------------------
	// 消しゴム選択
	//---------------------------------
	public void ClickEraserSelectButton()
	{
		// フェード中は押せない
		if(SingletonCustom<SceneManager>.Instance.GetFadeFlg() == true)
		{
			// Same steps as ClickMultiRetryButton with ERASER_SELECT as the target. After the
			// scene request it sets ENDLESS_STAGE_FLG to 1 and SINGLE_MODE_FLG to 0, saves, clears
			// the endless start flag and sets the puck select type to ENDLESS.
			return;
		}

		// SE再生
		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_OK01, false);

		// シーンを変える
		SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SCENE_TYPE.ERASER_SELECT, LoadingManager.FADE_TYPE.OUT);

		// エンドレスモードフラグON
		PlayerPrefs.SetInt("ENDLESS_STAGE_FLG",1);

		// 1人モード(クリアステージの個数を変える為に使う)
		PlayerPrefs.SetInt("SINGLE_MODE_FLG",0);

		// データ保存
		PlayerPrefs.Save();

		// FilmScene再生済みフラグ
		Scene_Main.SetEndlessStartFlg(false);

		// パック選択シーンの種類をエンドレスにする
		Scene_PuckSelect.SetSceneType(Scene_PuckSelect.SCENE_TYPE.ENDLESS);
	}

	//---------------------------------
	// ステージ選択
	//---------------------------------
	public void ClickStageSelectButton()
	{
		// フェード中は押せない
		if(SingletonCustom<SceneManager>.Instance.GetFadeFlg() == true)
		{
			// Same sequence once more, with MULTI_STAGE_SELECT as the target.
			return;
		}

		// SE再生
		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_OK01, false);

		// シーンを変える
		SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SCENE_TYPE.MULTI_STAGE_SELECT, LoadingManager.FADE_TYPE.OUT);

		// エンドレスモードフラグON
		PlayerPrefs.SetInt("ENDLESS_STAGE_FLG",1);

		// 1人モード(クリアステージの個数を変える為に使う)
		PlayerPrefs.SetInt("SINGLE_MODE_FLG",0);

		// データ保存
		PlayerPrefs.Save();

		// FilmScene再生済みフラグ
		Scene_Main.SetEndlessStartFlg(false);

		// パック選択シーンの種類をエンドレスにする
		Scene_PuckSelect.SetSceneType(Scene_PuckSelect.SCENE_TYPE.ENDLESS);
	}

	//---------------------------------
	// セーブボタン
	//---------------------------------
	public void ClickSaveButton()
	{
		// フェード中は押せない
		if(SingletonCustom<SceneManager>.Instance.GetFadeFlg() == true)
		{
			// Past this guard, nothing happens unless player 0's eraser is on standby, not even
			// the click sound. Otherwise stage objects and game info are saved, CONTINUE_FLG is
			// set to 1 and PlayerPrefs is written. For a custom eraser (number at or above
			// ERASER_FIRST_NO), its data is copied into the continue slot only when that slot
			// holds the empty string, so an existing continue copy is kept.
			return;
		}

		// プレイヤーが消しゴムを置いているかどうか
		if(MainEraserManager.Instance.IsEraserStandBy(0) == true)
		{
			// SE再生
			SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_OK01, false);

			// ステージ情報を保存
			MainEraserManager.Instance.GetStageManager().SaveGameObject();

			// カスタム消しゴムを使っていた場合
			if( PuckStatusManager.GetUsePuckNo() >= CustomDataManager.ERASER_FIRST_NO )
			{
				// コンティニュー用カスタムデータがからの場合
				if( CustomDataManager.GetContinueCustomEraserData() == "" )
				{
					// コンティニュー用カスタムデータのデータに代入する
					CustomDataManager.SetContinueCustomEraserData( CustomDataManager.GetCustomEraserData( PuckStatusManager.GetUsePuckNo() ) );
				}
			}

			// ゲームステータスを保存
			MainEraserManager.Instance.SaveGameInfo();

			// コンティニューフラグ
			PlayerPrefs.SetInt("CONTINUE_FLG",1);

			// データを保存
			PlayerPrefs.Save();

			// セーブ完了表示
			mSaveAnchor.SetActive(true);
		}
	}

	//---------------------------------
	// OKボタン
	//---------------------------------
	public void ClickOKButton()
	{
		// フェード中は押せない
		if(SingletonCustom<SceneManager>.Instance.GetFadeFlg() == true)
		{
			// Same save sequence as ClickSaveButton without the custom eraser copy, then a return
			// to the title; without a standby eraser nothing happens.
			return;
		}

		// プレイヤーが消しゴムを置いているかどうか
		if(MainEraserManager.Instance.IsEraserStandBy(0) == true)
		{
			// SE再生
			SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_OK01, false);

			// ステージ情報を保存
			MainEraserManager.Instance.GetStageManager().SaveGameObject();

			// ゲームステータスを保存
			MainEraserManager.Instance.SaveGameInfo();

			// コンティニューフラグ
			PlayerPrefs.SetInt("CONTINUE_FLG",1);

			// データを保存
			PlayerPrefs.Save();

			// タイトルに戻る
			SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SCENE_TYPE.TITLE, LoadingManager.FADE_TYPE.OUT);
		}
	}
}

using UnityEngine;

/// <summary>
/// チャレンジ結果表示 (the "Challenge/UI/ResultAnchor" prefab). A clear is saved here for the stage that
/// was played; its buttons lead back to the title or to the select scene of the current type.
/// </summary>
public class Challenge_Result : MonoBehaviour
{
	[SerializeField]
	private GameObject mClearObject;		// クリア表示
	[SerializeField]
	private GameObject mFailedObject;		// 失敗表示

	// クリア
	public void ChallengeClear()
	{
		// Single stages are numbered flat; party stages by their area and index inside it.
		int no = Challenge_Data.GetSelectChallengeNo();
		if( !Challenge_Data.CheckChallengeType( Challenge_Data.ChallengeType.SINGLE ) )
			no += Challenge_Data.GetSelectChallengeAreaNo() * Challenge_Data.CHALLENGE_ONESET_NUM;
		Challenge_Data.SetChallengeClearData( Challenge_Data.GetChallengeTye(), no, true );

		ShowResult( true );
	}

	// 失敗
	public void ChallengeFailed()
	{
		ShowResult( false );
	}

	private void ShowResult( bool _clear )
	{
		mClearObject.SetActive( _clear );
		mFailedObject.SetActive( !_clear );
		SingletonCustom<AudioManager>.Instance.SePlay( _clear ? AudioManager.SE_INDEX.CHALLENGE_CLEAR : AudioManager.SE_INDEX.CHALLENGE_FAILED );

		AdManager.Instance.ShowIMobileIcon( 0, true );
		AdManager.Instance.ShowIMobileIcon( 1, true );
		AdManager.Instance.ShowNativeAd( true );
	}

	// タイトルボタン
	public void ClickTitleButton()
	{
		NextScene( SceneManager.SCENE_TYPE.TITLE );
	}

	// ステージ選択に戻るボタン
	public void ClickChallengeButton()
	{
		NextScene( Challenge_Data.CheckChallengeType( Challenge_Data.ChallengeType.SINGLE ) ? SceneManager.SCENE_TYPE.CHALLENGE_SELECT : SceneManager.SCENE_TYPE.PARTY_MODE_SELECT );
	}

	private void NextScene( SceneManager.SCENE_TYPE _scene )
	{
		if( SingletonCustom<SceneManager>.Instance.GetFadeFlg() )
			return;

		SingletonCustom<AudioManager>.Instance.SePlay( AudioManager.SE_INDEX.BUTTON_OK01 );
		SingletonCustom<SceneManager>.Instance.NextScene( _scene, LoadingManager.FADE_TYPE.OUT );

		AdManager.Instance.ShowIMobileIcon( 0, false );
		AdManager.Instance.ShowIMobileIcon( 1, false );
		AdManager.Instance.HideNativeAd( true );
	}
}

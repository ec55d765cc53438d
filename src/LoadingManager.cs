using UnityEngine;
using System.Collections;

/// <summary>
/// Scene transition of SceneManager: fades the screen out, has SceneManager drop the old scene and load the next,
/// shows the loading mark for the frames asked, fades back in, then lifts the game pause that NextScene set.
/// </summary>
public class LoadingManager : MonoBehaviour
{
	public enum FADE_TYPE
	{
		OUT,
	}

	private const float	FADE_TIME	= 0.25f;

	public tk2dSpriteController		mFadeSprite;		//画面を覆う黒
	public GameObject				mLoadingObject;		//読み込み中表示

	private bool					mFadeFlg;

	//フェード中か
	public bool GetFadeFlg()
	{
		return mFadeFlg;
	}

	//フェード開始（_loadingFrame: 読み込み表示を出すフレーム数）
	public void STATE_FADE(FADE_TYPE _type, bool _sceneChange, float _loadingFrame)
	{
		if(mFadeFlg)	return;
		mFadeFlg = true;
		StartCoroutine(Fade(_sceneChange, _loadingFrame));
	}

	private IEnumerator Fade(bool _sceneChange, float _loadingFrame)
	{
		mFadeSprite.gameObject.SetActive(true);
		for(float time = 0f; time < FADE_TIME; time += Time.unscaledDeltaTime)
		{
			mFadeSprite.ColorA = time / FADE_TIME;
			yield return null;
		}
		mFadeSprite.ColorA = 1f;

		if(_sceneChange)
		{
			SingletonCustom<SceneManager>.Instance.DestroyScene();
			// The old scene is gone at the frame's end; a scene that loads itself again wakes after it.
			yield return null;
			SingletonCustom<SceneManager>.Instance.LoadScene();
		}

		mLoadingObject.SetActive(_loadingFrame > 0f);
		for(int frame = 0; frame < _loadingFrame; ++frame)	yield return null;
		mLoadingObject.SetActive(false);

		for(float time = 0f; time < FADE_TIME; time += Time.unscaledDeltaTime)
		{
			mFadeSprite.ColorA = 1f - time / FADE_TIME;
			yield return null;
		}
		mFadeSprite.ColorA = 0f;
		mFadeSprite.gameObject.SetActive(false);

		mFadeFlg = false;
		StateBaseClass.SetPauseFlg(StateBaseClass.PAUSE_LEVEL.NONE);
	}
}

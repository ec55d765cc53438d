/*
 * Drops the failure panel in with a bounce when enabled and sends Retry back to the main scene,
 * ignoring clicks during a fade.
 */
using UnityEngine;

public class ResultFailedManager : MonoBehaviour {

	public GameObject mMoveObj;
	public Transform mMoveAnchor;
	
	public float MOVE_TIME = 2.0f;

	public void OnEnable () {
		// MoveFrom starts the object at the anchor's height and eases it back to its own placed
		// position over MOVE_TIME.
		iTween.MoveFrom(mMoveObj, iTween.Hash(
			"y", mMoveAnchor.position.y,
			"time", MOVE_TIME,
			"easetype", iTween.EaseType.easeOutBounce
		));

		Debug.Log("ResultFailedManager");
    }

    public void ClickRetryButton()
    {
        if (SingletonCustom<SceneManager>.Instance.GetFadeFlg())
        {
            return;
        }
        SingletonCustom<SceneManager>.Instance.NextScene(
            SceneManager.SCENE_TYPE.MAIN, LoadingManager.FADE_TYPE.OUT);
    }


}

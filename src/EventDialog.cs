/*
 * Shows a modal dialog over a background by scaling it up with iTween. A click scales it back
 * down, and after the same 0.5 seconds both objects are turned off and the callback from the last
 * Show runs.
 */
using UnityEngine;
using System.Collections;

public class EventDialog : MonoBehaviour
{
	[Header ("ダイアログ")]
	[SerializeField]
	private GameObject dialog;
	[Header ("背景")]
	[SerializeField]
	private GameObject back;

	private System.Action OnHideComp;

	private bool isHiding;

	public void Show (System.Action _OnHideComp = null)
	{
		// Each Show replaces the stored callback, and passing nothing clears it.
		OnHideComp = _OnHideComp;
		back.SetActive (true);
		iTween.ScaleTo (dialog, iTween.Hash (
			iTween.PARAM_LIST.X, 1f,
			iTween.PARAM_LIST.Y, 1f,
			iTween.PARAM_LIST.TIME, 0.5f,
			iTween.PARAM_LIST.EASE_TYPE, iTween.EaseType.easeOutBack
		));
		dialog.SetActive (true);
	}

	public void Click ()
	{
		Hide ();
		SingletonCustom<AudioManager>.Instance.SePlay (AudioManager.SE_INDEX.BUTTON_OK01);
	}

	public void Hide ()
	{
		// Repeated clicks during the shrink are ignored, so only one wait coroutine runs per hide.
		if (isHiding) {
			return;
		}
		isHiding = true;
		iTween.ScaleTo (dialog, iTween.Hash (
			iTween.PARAM_LIST.X, 0f,
			iTween.PARAM_LIST.Y, 0f,
			iTween.PARAM_LIST.TIME, 0.5f,
			iTween.PARAM_LIST.EASE_TYPE, iTween.EaseType.easeInBack
		));

		StartCoroutine (_HideComp (0.5f));
	}

	public IEnumerator _HideComp (float _waitTIme)
	{
		yield return new WaitForSeconds (_waitTIme);
		isHiding = false;
		dialog.SetActive (false);
		back.SetActive (false);

		if (OnHideComp != null) {
			OnHideComp ();
		}

	}

	public void OnDisable ()
	{
		// Clearing the flag here keeps a later Hide working if the object is turned off before the
		// wait ends.
		isHiding = false;
		dialog.SetActive (false);
		back.SetActive (false);
	}
}

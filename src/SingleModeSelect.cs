/*
 * Slides a dialog sideways in and out through state callbacks passed to the inherited SetState.
 * Enabling snaps the dialog to the initial anchor and eases it to the moved anchor's x, while the
 * return button eases it back and the object deactivates itself once the slide time has passed.
 */
using UnityEngine;

public class SingleModeSelect : StateBaseClass
{
	[SerializeField]
	public GameObject		mDialogObject;
	[SerializeField]
	public Transform		mInitDialogPosAnchor;
	[SerializeField]
	public Transform		mMoveDialogPosAnchor;

	private const float		BUTTON_MOVE_TIME	= 0.5f;

	void OnEnable()
	{
		// Uses the anchor's localPosition, whereas both tweens below read the anchors' world x.
		mDialogObject.transform.localPosition	= mInitDialogPosAnchor.localPosition;
		SetState( StateInButtonInit, true );
	}

	private void StateInButtonInit()
	{
		iTween.MoveTo(
			mDialogObject,
			iTween.Hash(
				iTween.PARAM_LIST.X,		mMoveDialogPosAnchor.position.x,
				iTween.PARAM_LIST.TIME,		BUTTON_MOVE_TIME,
				iTween.PARAM_LIST.EASE_TYPE,iTween.EaseType.easeOutBack
			)
		);

		SetState( null, true );
	}


	private void StateOutButtonInit()
	{
		iTween.MoveTo(
			mDialogObject.gameObject,
			iTween.Hash(
				iTween.PARAM_LIST.X,		mInitDialogPosAnchor.position.x,
				iTween.PARAM_LIST.TIME,		BUTTON_MOVE_TIME,
				iTween.PARAM_LIST.EASE_TYPE,iTween.EaseType.easeInBack
			)
		);
	}


	private void StateOutButton()
	{
		// Compares the inherited mStateTime with the 0.5 s tween length, so deactivation waits for
		// the slide-out to finish.
		if( mStateTime >= BUTTON_MOVE_TIME ){		gameObject.SetActive( false );		}
	}


	public void ClickReturnButton()
	{
		SetState( StateOutButtonInit, StateOutButton, false );
	}



}

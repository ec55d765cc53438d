using UnityEngine;
using System;
using RMC.Util;

/// <summary>
/// Button inside a dialog; the dialog is found by its place in the hierarchy.
/// </summary>
public class Tk2dDialogButton : MonoBehaviour
{
		public TextMesh mText;
		public tk2dSpriteController mTexture;

		/// <summary>
		/// Clicks the button.
		/// </summary>
		public void ClickButton ()
		{
				// The object three parents up must receive "ClickButton"; the button's number
				// comes from its name with BUTTON_BASE_NAME removed, so a name that isn't numeric
				// throws.
				transform.parent.parent.parent.gameObject.SendMessage ("ClickButton" , int .Parse (gameObject.name.Replace (Tk2dDialogManager.BUTTON_BASE_NAME , string.Empty)));
		}
	
		/// <summary>
		/// Sets the button text.
		/// </summary>
		/// <param name="_text">Text.</param>
		public void SetButtonText (string _text)
		{
				mText.text = _text;
		}

		public float GetWidth ()
		{
				return mTexture.GetSize ().x;
		}
}

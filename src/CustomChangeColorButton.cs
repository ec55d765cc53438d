/*
 * Holds a color number and a target object; a click forwards the number to the target's
 * ClickChangeColorButton by SendMessage, so both setters must run first.
 */
using UnityEngine;

public class CustomChangeColorButton : MonoBehaviour {

	int colorNo;
	GameObject sendTarget;

	public void SetColorNo(int _no){
		colorNo = _no;
	}
	public void SetSendTarget(GameObject _target){
		sendTarget = _target;
	}
	public void ClickChangeColorButton(){
		sendTarget.SendMessage("ClickChangeColorButton", colorNo);
	}
}

/*
 * Switches which outline is shown around a block (a normal frame, one of two stand frames, or one
 * of several scale frames) and tints it by setting the color on each direct child's tk2dSprite.
 * The Show methods hide every frame before enabling one, while the Change methods only recolor.
 */
using UnityEngine;

public class CustomFrameScript : MonoBehaviour {
	
	/// <summary>
	/// Frame roots assigned in the Inspector; each direct child of a root needs a tk2dSprite,
	/// because its color is set directly.
	/// </summary>
	[SerializeField]
	private GameObject normalFrame;
	[SerializeField]
	private GameObject standFrame_0;
	[SerializeField]
	private GameObject standFrame_1;
	[SerializeField]
	private GameObject[] scaleFrame;
	
	public enum OBJECT_FRAME_TYPE{
		NORMAL,
		STAND_0,
		STAND_1
	}
	
	/// <summary>
	/// Hides all frames first, so at most one is visible afterwards; a value outside the three enum
	/// members leaves all of them hidden.
	/// </summary>
	public void ShowFrame(OBJECT_FRAME_TYPE _type, Color _color){
		if(normalFrame){
			normalFrame.SetActive(false);
		}
		if(standFrame_0){
			standFrame_0.SetActive(false);
		}
		if(standFrame_1){
			standFrame_1.SetActive(false);
		}
		for(int i=0; i<scaleFrame.Length; i++){
			scaleFrame[i].SetActive(false);
		}
		
		switch(_type){
		case OBJECT_FRAME_TYPE.NORMAL:
			normalFrame.SetActive(true);
			foreach(Transform child in normalFrame.transform){
				child.GetComponent<tk2dSprite>().color = _color;
			}
			break;
		case OBJECT_FRAME_TYPE.STAND_0:
			standFrame_0.SetActive(true);
			foreach(Transform child in standFrame_0.transform){
				child.GetComponent<tk2dSprite>().color = _color;
			}
			break;
		case OBJECT_FRAME_TYPE.STAND_1:
			standFrame_1.SetActive(true);
			foreach(Transform child in standFrame_1.transform){
				child.GetComponent<tk2dSprite>().color = _color;
			}
			break;
		}
	}
	
	/// <summary>
	/// _scaleNo indexes scaleFrame directly, so it must be from 0 to scaleFrame.Length - 1; with
	/// three scale frames, 3 throws.
	/// </summary>
	public void ShowScaleFrame(int _scaleNo, Color _color){
		if(normalFrame){
			normalFrame.SetActive(false);
		}
		if(standFrame_0){
			standFrame_0.SetActive(false);
		}
		if(standFrame_1){
			standFrame_1.SetActive(false);
		}
		for(int i=0; i<scaleFrame.Length; i++){
			scaleFrame[i].SetActive(false);
		}
		
		scaleFrame[_scaleNo].SetActive(true);
		foreach(Transform child in scaleFrame[_scaleNo].transform){
			child.GetComponent<tk2dSprite>().color = _color;
		}
	}
	
	/// <summary>
	/// Recolors the chosen frame without changing which frame is active.
	/// </summary>
	public void ChangeFrameColor(OBJECT_FRAME_TYPE _type, Color _color){
		switch(_type){
		case OBJECT_FRAME_TYPE.NORMAL:
			foreach(Transform child in normalFrame.transform){
				child.GetComponent<tk2dSprite>().color = _color;
			}
			break;
		case OBJECT_FRAME_TYPE.STAND_0:
			foreach(Transform child in standFrame_0.transform){
				child.GetComponent<tk2dSprite>().color = _color;
			}
			break;
		case OBJECT_FRAME_TYPE.STAND_1:
			foreach(Transform child in standFrame_1.transform){
				child.GetComponent<tk2dSprite>().color = _color;
			}
			break;
		}
	}
	
	/// <summary>
	/// Takes the same index range as ShowScaleFrame.
	/// </summary>
	public void ChangeScaleFrameColor(int _scaleNo, Color _color){
			foreach(Transform child in scaleFrame[_scaleNo].transform){
				child.GetComponent<tk2dSprite>().color = _color;
			}
	}
}

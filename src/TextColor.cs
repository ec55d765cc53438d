/*
 * Sets the renderer material's color to mColor once, on Awake.
 */
using UnityEngine;

public class TextColor : MonoBehaviour
{
	public Color	mColor;
	
	void Awake(){
		gameObject.renderer.material.color = mColor;
	}
}

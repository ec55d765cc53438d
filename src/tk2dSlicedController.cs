/*
 * Exposes a sliced sprite's dimensions, whole or per axis, on top of the sprite controller,
 * fetching the component lazily and writing each new size through the CalcManager vector.
 */
using UnityEngine;

public class tk2dSlicedController : tk2dSpriteController
{
	protected tk2dSlicedSprite		mThisSliced;



	public tk2dSlicedSprite Sliced
	{
		get
		{
			if (null == mThisSliced)
				mThisSliced = GetComponent<tk2dSlicedSprite>();

			return mThisSliced;
		}
	}
	public Vector2 Dimensions
	{
		get{return Sliced.dimensions;}
		set
		{
			CalcManager.mCalcVector2 = value;

			Sliced.dimensions = CalcManager.mCalcVector2;
		}
	}
	public float DimensionsX
	{
		get{return Sliced.dimensions.x;}
		set
		{
			CalcManager.mCalcVector2.x = value;
			// The other axis is copied from the current size so only X changes.
			CalcManager.mCalcVector2.y = Sliced.dimensions.y;

			Sliced.dimensions = CalcManager.mCalcVector2;
		}
	}
	public float DimensionsY
	{
		get{return Sliced.dimensions.y;}
		set
		{
			CalcManager.mCalcVector2.x = Sliced.dimensions.x;
			CalcManager.mCalcVector2.y = value;

			Sliced.dimensions = CalcManager.mCalcVector2;
		}
	}
}

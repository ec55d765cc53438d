/*
 * Pulses an object's x/y scale between two values forever while it is enabled. Each tween's
 * completion callback starts the opposite tween on the same object, so the two methods call each
 * other in a loop. OnDisable stops the tween, which ends the loop, and enabling it again restarts
 * from the chosen side. With both values at their default 1.0 nothing visibly changes.
 */
using UnityEngine;

public class ScalingScript : MonoBehaviour
{
	[SerializeField]
	private	float	scaleUpValue	= 1.0f;
	[SerializeField]
	private	float	scaleDownValue	= 1.0f;
	[SerializeField]
	private	float	time			= 1.0f;
	[SerializeField]
	private	bool	isStartScaleUp	= true;
	
	
	private	void	OnEnable()
	{
		if(isStartScaleUp)	OnCompleteCheckScaleUp();
		else						OnCompleteCheckScaleDown();
	}
	
	
	private	void	OnDisable()
	{
		iTween.Stop(gameObject);
	}
	
	
	private	void	OnCompleteCheckScaleUp()
	{
		iTween.ScaleTo(
			gameObject,
			iTween.Hash(
				"x",				scaleUpValue,
				"y",				scaleUpValue,
				"time",				time,
				"easetype",			iTween.EaseType.linear,
				"oncomplete",		"OnCompleteCheckScaleDown",
				"oncompletetarget",	gameObject
			)
		);
	}
	
	
	private	void	OnCompleteCheckScaleDown()
	{
		iTween.ScaleTo(
			gameObject,
			iTween.Hash(
				"x",				scaleDownValue,
				"y",				scaleDownValue,
				"time",				time,
				"easetype",			iTween.EaseType.linear,
				"oncomplete",		"OnCompleteCheckScaleUp",
				"oncompletetarget",	gameObject
			)
		);
	}
}

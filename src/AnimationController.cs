/*
 * Plays animator states by name on this object's Animator, cached in Awake.
 */
using UnityEngine;

public class AnimationController : MonoBehaviour
{
	private Animator mAnimator;



	void Awake ()
	{
		mAnimator = GetComponent<Animator>();
	}



	public void Play(string _motion)
	{
		mAnimator.Play(_motion);
	}
}

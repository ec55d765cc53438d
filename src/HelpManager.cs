/*
 * Returns the inspector-assigned help object array itself, not a copy.
 */
using UnityEngine;

public class HelpManager : MonoBehaviour
{
	public GameObject[] mHelpList;

	public GameObject[] GetHelpList()
	{
		return mHelpList;
	}

}

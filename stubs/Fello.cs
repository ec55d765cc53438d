// Stand-in for the Fello ad plugin's FelloAd component: no ad or notification is ever shown.
using UnityEngine;

public class FelloAd : MonoBehaviour
{
	public void SetAdEnabled(bool enabled) { }

	public void SetNotificationsEnabled(bool enabled) { }
}

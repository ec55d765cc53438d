/*
 * Chooses the floor material on enable: index 1 when DEFINE_BATTLE equals 1, otherwise index 0.
 */
using UnityEngine;

public class FloorManager : MonoBehaviour {

	[SerializeField]
	private Material[] floorMaterial;

	void OnEnable()
	{
		if( PlayerPrefs.GetInt( "DEFINE_BATTLE" ) != 1 )
		{
			renderer.material = floorMaterial[0];
		}
		else
		{
			renderer.material = floorMaterial[1];
		}
	}
}

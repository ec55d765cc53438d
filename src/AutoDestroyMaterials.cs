/*
 * On destruction, immediately destroys every material in the attached Renderer's materials array,
 * if a Renderer exists.
 */
using UnityEngine;

public class AutoDestroyMaterials : MonoBehaviour
{
	[System.NonSerialized]
	public	bool	IsRoot = true;
	
	void OnDestroy()
	{
		var r = GetComponent<Renderer>();
		if (r != null && r.materials != null)
		{
			foreach (var m in r.materials)
			{
				DestroyImmediate(m);
			}
		}
	}
}

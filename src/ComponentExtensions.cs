/*
 * Returns the GameObjects of every descendant of the component's transform, not just direct
 * children, leaving out that transform itself; inactive ones are included only on request.
 */
using System.Linq;
using UnityEngine;

public static class ComponentExtensions {

	public static GameObject[] GetChildren( this Component self, bool includeInactive = false ) {
		return self.GetComponentsInChildren<Transform>( includeInactive ).Where( c => c != self.transform ).Select( c => c.gameObject ).ToArray();
	}

}

/*
 * Returns the GameObjects of every descendant Transform, not only direct children, leaving out the
 * object itself; inactive ones are included only on request.
 */
using System.Linq;
using UnityEngine;

public static class GameObjectExtensions {

	public static GameObject[] GetChildren( this GameObject self, bool includeInactive = false ) {
		return self.GetComponentsInChildren<Transform>( includeInactive ).Where( c => c != self.transform ).Select( c => c.gameObject ).ToArray();
	}

}

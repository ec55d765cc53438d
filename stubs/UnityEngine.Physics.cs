// Stand-in for the Unity engine's physics: rigidbodies and colliders are data holders (no simulation),
// raycasts and overlap tests hit nothing, collision callbacks run only when a test calls them.
using System;

namespace UnityEngine
{
	public class Rigidbody : Component
	{
		public Vector3 velocity, angularVelocity;
		public bool isKinematic, useGravity = true;
		public float mass = 1f;
	}
	public class Collider : Component
	{
		public bool enabled = true, isTrigger;
	}
	public static class Physics
	{
		public static Vector3 gravity = new Vector3(0f, -9.81f, 0f);
	}
}

// Stand-in for the Unity engine's physics: rigidbodies and colliders are data holders (no simulation: forces
// change the velocity, nothing moves by itself), 3D casts and overlap tests hit nothing, a 2D point test finds a
// Collider2D by the unit square of its transform, and collision/trigger callbacks run only when a test calls them
// (with a Collision it builds).
using System;

namespace UnityEngine
{
	[Flags]
	public enum RigidbodyConstraints
	{
		None = 0, FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8, FreezePosition = 14,
		FreezeRotationX = 16, FreezeRotationY = 32, FreezeRotationZ = 64, FreezeRotation = 112, FreezeAll = 126
	}
	public enum ForceMode { Force = 0, Impulse = 1 }

	public class Rigidbody : Component
	{
		public Vector3 velocity, angularVelocity, centerOfMass;
		public bool isKinematic, useGravity = true;
		public float mass = 1f, angularDrag = 0.05f;
		public RigidbodyConstraints constraints;

		/// <summary>The velocity change: an impulse at once, a force over one physics step.</summary>
		static Vector3 Change(Vector3 f, ForceMode mode, float mass) { return mode == ForceMode.Impulse ? f / mass : f / mass * Time.fixedDeltaTime; }
		public void AddForce(Vector3 force) { AddForce(force, ForceMode.Force); }
		public void AddForce(Vector3 force, ForceMode mode) { if (!isKinematic) velocity += Change(force, mode, mass); }
		public void AddForce(float x, float y, float z) { AddForce(new Vector3(x, y, z), ForceMode.Force); }
		public void AddForce(float x, float y, float z, ForceMode mode) { AddForce(new Vector3(x, y, z), mode); }
		public void AddTorque(Vector3 torque) { AddTorque(torque, ForceMode.Force); }
		public void AddTorque(float x, float y, float z) { AddTorque(new Vector3(x, y, z), ForceMode.Force); }
		public void AddTorque(float x, float y, float z, ForceMode mode) { AddTorque(new Vector3(x, y, z), mode); }
		public void AddTorque(Vector3 torque, ForceMode mode) { if (!isKinematic) angularVelocity += Change(torque, mode, mass); }
		public void MovePosition(Vector3 position) { transform.position = position; }
		public void WakeUp() { }
		/// <summary>Asleep while it has no motion.</summary>
		public bool IsSleeping() { return velocity == Vector3.zero && angularVelocity == Vector3.zero; }
	}

	public class Collider : Component
	{
		public bool enabled = true, isTrigger;
	}
	public class MeshCollider : Collider { public bool convex; }
	public class Collider2D : Behaviour
	{
		/// <summary>Its shape: the unit square of its transform (position ± lossyScale / 2 in x and y).</summary>
		internal bool Holds(Vector2 p)
		{
			Vector3 c = transform.position, s = transform.lossyScale;
			return Mathf.Abs(p.x - c.x) <= Mathf.Abs(s.x) / 2f && Mathf.Abs(p.y - c.y) <= Mathf.Abs(s.y) / 2f;
		}
	}

	public struct ContactPoint
	{
		public Vector3 point;
	}

	/// <summary>What OnCollision* receives: the other body. Tests build one with the stand-in's constructor.</summary>
	public class Collision
	{
		public Collision() { }
		public Collision(Collider other, params ContactPoint[] contacts) { collider = other; this.contacts = contacts; }
		public Collider collider { get; private set; }
		public GameObject gameObject { get { return collider == null ? null : collider.gameObject; } }
		public Transform transform { get { return collider == null ? null : collider.transform; } }
		public Rigidbody rigidbody { get { return collider == null ? null : collider.GetComponentInParent<Rigidbody>(); } }
		public ContactPoint[] contacts { get; private set; } = new ContactPoint[0];
	}

	public struct RaycastHit
	{
		public Vector3 point;
		public float distance;
		public Collider collider;
	}

	public struct LayerMask
	{
		int mask;
		public static implicit operator int(LayerMask m) { return m.mask; }
		public static implicit operator LayerMask(int i) { return new LayerMask { mask = i }; }
		static readonly string[] builtin = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI" };
		/// <summary>Unity's built-in layers; the project's own layer names are not known here (-1).</summary>
		public static int NameToLayer(string layerName) { return Array.IndexOf(builtin, layerName); }
	}

	/// <summary>No physics scene: every cast and test hits nothing.</summary>
	public static class Physics
	{
		public static Vector3 gravity = new Vector3(0f, -9.81f, 0f);
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = -1) { hitInfo = default(RaycastHit); return false; }
		public static bool CapsuleCast(Vector3 point1, Vector3 point2, float radius, Vector3 direction, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = -1) { hitInfo = default(RaycastHit); return false; }
		public static bool CheckSphere(Vector3 position, float radius, int layerMask = -1) { return false; }
	}

	public static class Physics2D
	{
		/// <summary>The first live, enabled Collider2D whose shape holds the point.</summary>
		public static Collider2D OverlapPoint(Vector2 point)
		{
			foreach (Collider2D c in Object.FindObjectsOfType<Collider2D>()) if (c.enabled && c.Holds(point)) return c;
			return null;
		}
	}
}

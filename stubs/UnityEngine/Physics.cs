// Stand-in for the Unity engine's physics: axis-aligned boxes, rigidbodies moved by velocity, triggers, collisions and raycasts.
namespace UnityEngine
{
	public class Collider : Component
	{
		public bool isTrigger;
		public Rigidbody attachedRigidbody { get { return GetComponentInParent<Rigidbody>(); } }
	}

	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;
		internal Vector3 min, max;

		internal void bounds(out Vector3 low, out Vector3 high)
		{
			Vector3 c = transform.position + center;
			low = c - size * 0.5f;
			high = c + size * 0.5f;
		}
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public bool isKinematic;
	}

	public struct ContactPoint
	{
		public Collider thisCollider, otherCollider;
	}

	public class Collision
	{
		public Collider collider;
		public ContactPoint[] contacts;
		internal Collision(Collider self, Collider other)
		{
			collider = other;
			contacts = new[] { new ContactPoint { thisCollider = self, otherCollider = other } };
		}
	}

	public static class Physics
	{
		/// <summary>The nearest box that is not a trigger, on a layer of the mask, within maxDistance.</summary>
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
		{
			return Engine.Raycast(ray, out hitInfo, maxDistance, layerMask);
		}
	}
}

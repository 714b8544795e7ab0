// Stand-in for the Unity engine (not Unity itself): colliders as boxes in world space, rays
// against enabled box colliders, bodies falling under gravity and a character controller that
// stands on the ground at y 0. Trigger, collision and mouse messages are not computed here: the
// host sends them, as the engine would.
using System;

namespace UnityEngine
{
	public class Collider : Component
	{
		public bool enabled { get; set; } = true;
		public bool isTrigger;
	}

	public sealed class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;

		/// <summary>
		/// Host-only: the box around the collider in world space; rotation is not applied.
		/// </summary>
		public void WorldBounds(out Vector3 min, out Vector3 max)
		{
			Vector3 scale = transform.lossyScale;
			Vector3 middle = transform.TransformPoint(center);
			Vector3 half = Vector3.Scale(size, new Vector3(Math.Abs(scale.x), Math.Abs(scale.y), Math.Abs(scale.z))) * 0.5f;
			min = middle - half;
			max = middle + half;
		}
	}

	public struct RaycastHit
	{
		public Vector3 point;
		public float distance;
		public Collider collider;

		public Transform transform { get { return collider == null ? null : collider.transform; } }
	}

	public static class Physics
	{
		public static Vector3 gravity = new Vector3(0f, -9.81f, 0f);

		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
		{
			return Raycast(ray.origin, ray.direction, out hitInfo, maxDistance);
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo)
		{
			return Raycast(origin, direction, out hitInfo, float.PositiveInfinity);
		}

		/// <summary>
		/// The nearest enabled box collider on an active object that is not on layer 2 (Ignore
		/// Raycast); a box the ray starts in is not hit.
		/// </summary>
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
		{
			hitInfo = new RaycastHit();
			Vector3 dir = direction.normalized;
			bool hit = false;
			foreach (GameObject go in Host.SceneObjects())
			{
				if (go.layer == 2)
					continue;
				foreach (BoxCollider box in go.GetComponents<BoxCollider>())
				{
					if (!box.enabled)
						continue;
					box.WorldBounds(out Vector3 min, out Vector3 max);
					if (RayBox(origin, dir, min, max, out float distance) && distance <= maxDistance && (!hit || distance < hitInfo.distance))
					{
						hit = true;
						hitInfo = new RaycastHit { point = origin + dir * distance, distance = distance, collider = box };
					}
				}
			}
			return hit;
		}

		static bool RayBox(Vector3 origin, Vector3 dir, Vector3 min, Vector3 max, out float distance)
		{
			distance = 0f;
			if (origin.x > min.x && origin.x < max.x && origin.y > min.y && origin.y < max.y && origin.z > min.z && origin.z < max.z)
				return false;
			float near = 0f;
			float far = float.PositiveInfinity;
			float[] o = { origin.x, origin.y, origin.z };
			float[] d = { dir.x, dir.y, dir.z };
			float[] lo = { min.x, min.y, min.z };
			float[] hi = { max.x, max.y, max.z };
			for (int axis = 0; axis < 3; axis++)
			{
				if (Math.Abs(d[axis]) < 1E-08f)
				{
					if (o[axis] < lo[axis] || o[axis] > hi[axis])
						return false;
					continue;
				}
				float t1 = (lo[axis] - o[axis]) / d[axis];
				float t2 = (hi[axis] - o[axis]) / d[axis];
				near = Math.Max(near, Math.Min(t1, t2));
				far = Math.Min(far, Math.Max(t1, t2));
			}
			distance = near;
			return near <= far;
		}
	}

	public sealed class Rigidbody : Component
	{
		[NonSerialized] Vector3 pendingForce;

		public Vector3 velocity;
		public bool isKinematic;

		/// <summary>
		/// The force acts over the next physics step on a body of mass 1.
		/// </summary>
		public void AddForce(Vector3 force)
		{
			pendingForce += force;
		}

		internal void Tick(float deltaTime)
		{
			if (isKinematic)
			{
				pendingForce = Vector3.zero;
				return;
			}
			velocity += pendingForce * Time.fixedDeltaTime + Physics.gravity * deltaTime;
			pendingForce = Vector3.zero;
			transform.position = transform.position + velocity * deltaTime;
		}
	}

	public sealed class CharacterController : Collider
	{
		public bool isGrounded { get; private set; }

		// Host-only: whether Move ran since the host last looked, for the collisions it reports.
		public bool moved;

		/// <summary>
		/// Moves by motion; the ground at y 0 stops a downward move and grounds the controller.
		/// </summary>
		public void Move(Vector3 motion)
		{
			moved = true;
			Vector3 next = transform.position + motion;
			isGrounded = next.y <= 0f && motion.y <= 0f;
			if (next.y < 0f)
				next.y = 0f;
			transform.position = next;
		}
	}

	public sealed class ControllerColliderHit
	{
		public Collider collider { get; private set; }
		public GameObject gameObject { get { return collider.gameObject; } }
		public Transform transform { get { return collider.transform; } }

		// Host-only: the engine makes these when a Move touches a collider.
		public ControllerColliderHit(Collider collider)
		{
			this.collider = collider;
		}
	}
}

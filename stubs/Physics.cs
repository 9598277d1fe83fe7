// Stand-in for the Unity engine's physics (not Unity's code): rigidbodies that move by their
// velocity and drag, axis-aligned boxes, and rays. No gravity and no collision response.
using System;
using System.Linq;

namespace UnityEngine
{
	public class Rigidbody : Component
	{
		public Vector3 velocity, centerOfMass, inertiaTensor;
		public Quaternion inertiaTensorRotation = Quaternion.identity;
		public float mass = 1, drag;
		public bool useGravity = true;
		private Vector3 force;

		public Vector3 position { get => transform.position; set => transform.position = value; }
		public void AddRelativeForce(float x, float y, float z) => force = force + transform.rotation * new Vector3(x, y, z);
		public void MoveRotation(Quaternion rot) => transform.rotation = rot;

		internal void Move(float dt)
		{
			velocity = (velocity + force * (dt / mass)) * MathF.Max(0, 1 - drag * dt);
			force = Vector3.zero;
			position = position + velocity * dt;
		}
	}

	// A box around center, in the object's space, that stays aligned with the world's axes.
	public class Collider : Component
	{
		public bool isTrigger;
		public Vector3 center;

		internal virtual Vector3 half => Vector3.zero;
		internal Vector3 min => transform.TransformPoint(center) - half;
		internal Vector3 max => transform.TransformPoint(center) + half;

		// Messages go to the scripts of the nearest rigidbody up the parents, else to its own.
		internal GameObject body
		{
			get
			{
				for (var t = transform; t != null; t = t.parent)
					if (t.rigidbody) return t.gameObject;
				return gameObject;
			}
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 size = new Vector3(1, 1, 1);

		internal override Vector3 half => size * 0.5f;
	}

	public class WheelCollider : Collider
	{
		public float radius = 0.5f, suspensionDistance = 0.3f, steerAngle, rpm;

		internal override Vector3 half => new Vector3(radius, radius, radius);

		public bool GetGroundHit(out WheelHit hit)
		{
			var grounded = Physics.Raycast(transform.TransformPoint(center), -transform.up, out var ray, suspensionDistance + radius);
			hit = new WheelHit { point = ray.point, collider = ray.collider };
			return grounded;
		}
	}

	public struct WheelHit
	{
		public Vector3 point;
		public Collider collider;
	}

	public class Collision
	{
		public Collider collider;
		public ContactPoint[] contacts;
	}

	public struct ContactPoint
	{
		public Collider thisCollider;
	}

	public struct RaycastHit
	{
		public Collider collider;
		public Vector3 point;
	}

	public static class Physics
	{
		// The nearest box on the given layers; a ray that starts inside a box does not hit it.
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask = -1)
		{
			hitInfo = default;
			var dir = direction * (1 / direction.magnitude);
			var found = false;
			foreach (var c in Host.Live<Collider>().Where(c => (layerMask & 1 << c.gameObject.layer) != 0))
			{
				Vector3 lo = c.min, hi = c.max;
				float near = 0, far = maxDistance;
				for (var a = 0; a < 3; a++)
				{
					if (dir[a] == 0)
					{
						if (origin[a] < lo[a] || origin[a] > hi[a]) far = -1;
						continue;
					}
					float t1 = (lo[a] - origin[a]) / dir[a], t2 = (hi[a] - origin[a]) / dir[a];
					near = MathF.Max(near, MathF.Min(t1, t2));
					far = MathF.Min(far, MathF.Max(t1, t2));
				}
				if (near > 0 && near <= far)
				{
					maxDistance = near;
					found = true;
					hitInfo = new RaycastHit { collider = c, point = origin + dir * near };
				}
			}
			return found;
		}
	}
}

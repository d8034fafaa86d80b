// Plain stand-in of the Unity engine's physics: gravity, raycasts against box colliders, and
// rigidbody velocities. Bodies do not move and contacts are the host's part (see Host.cs).
using System.Linq;

namespace UnityEngine
{
	public enum ForceMode { Impulse, VelocityChange }

	public struct RaycastHit
	{
		public float distance;
	}

	public static class Physics
	{
		public static Vector3 gravity = new Vector3(0f, -9.81f, 0f);

		// Each enabled collider of an active object is a box of its object's position and scale;
		// a ray that starts inside a box does not hit it.
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float distance)
		{
			hit = new RaycastHit { distance = float.MaxValue };
			foreach (GameObject go in Host.objects.Where(o => o.active))
			{
				foreach (Collider c in go.components.OfType<Collider>().Where(c => c.enabled))
				{
					Vector3 p = go.transform.position;
					Vector3 half = go.transform.localScale * 0.5f;
					float near = 0f, far = distance;
					bool inside = true;
					for (int i = 0; i < 3; i++)
					{
						float min = p[i] - Mathf.Abs(half[i]) - origin[i], max = p[i] + Mathf.Abs(half[i]) - origin[i];
						inside &= min <= 0f && max >= 0f;
						if (direction[i] == 0f)
						{
							if (min > 0f || max < 0f) far = -1f;
							continue;
						}
						float t1 = min / direction[i], t2 = max / direction[i];
						near = System.Math.Max(near, System.Math.Min(t1, t2));
						far = System.Math.Min(far, System.Math.Max(t1, t2));
					}
					if (!inside && near <= far && near < hit.distance)
					{
						hit.distance = near;
					}
				}
			}
			return hit.distance <= distance;
		}
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity;

		// Both modes change the velocity (the mass is 1); positions are not moved.
		public void AddForce(Vector3 force, ForceMode mode) { velocity += force; }
		public void AddForce(float x, float y, float z, ForceMode mode) { AddForce(new Vector3(x, y, z), mode); }
	}

	public class Collider : Behaviour
	{
	}

	public class Collision
	{
		public readonly GameObject gameObject;

		public Collision(GameObject gameObject) { this.gameObject = gameObject; }
	}
}

// Stand-in for the Unity engine, which cannot run here: plain physics with box colliders from
// position and scale, steps of 0.02 s, and a raycast along z.
using System.Linq;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public float mass = 1;
		public bool useGravity = true;
		public bool isKinematic;
		internal Vector3 m_force;

		// Adds force / mass * 0.02 to the velocity at the next step.
		public void AddForce(Vector3 force) => m_force += force;
	}

	public class Collider : Component
	{
		public bool isTrigger;

		internal Vector3 Min => transform.position - Size / 2;
		internal Vector3 Max => transform.position + Size / 2;
		Vector3 Size => new Vector3(System.Math.Abs(transform.localScale.x), System.Math.Abs(transform.localScale.y), System.Math.Abs(transform.localScale.z));

		internal bool Overlaps(Collider other) =>
			Min.x < other.Max.x && other.Min.x < Max.x && Min.y < other.Max.y && other.Min.y < Max.y && Min.z < other.Max.z && other.Min.z < Max.z;
	}

	public class BoxCollider : Collider
	{
	}

	public class Collision
	{
		public Collider collider { get; internal set; }
	}

	public struct Ray
	{
		public Vector3 origin, direction;

		public Ray(Vector3 origin, Vector3 direction)
		{
			this.origin = origin;
			this.direction = direction;
		}
	}

	public struct RaycastHit
	{
		public Collider collider;
		public Transform transform => collider?.transform;
	}

	public static class Physics
	{
		internal static HashSet<(Collider, Collider)> s_touching = new HashSet<(Collider, Collider)>();

		// Hits the nearest active collider whose box holds the ray's x and y.
		public static bool Raycast(Ray ray, out RaycastHit hit, float distance)
		{
			// Direction and distance are ignored, and nearest means smallest Min.z, unlike Unity,
			// which casts along the direction up to distance.
			hit = new RaycastHit
			{
				collider = Host.Live<Collider>()
					.Where(c => c.Min.x <= ray.origin.x && ray.origin.x <= c.Max.x && c.Min.y <= ray.origin.y && ray.origin.y <= c.Max.y)
					.OrderBy(c => c.Min.z).FirstOrDefault()
			};
			return hit.collider != null;
		}

		internal static void Step()
		{
			List<Collider> colliders = Host.Live<Collider>().ToList();
			foreach (Rigidbody body in Host.Live<Rigidbody>())
			{
				if (!body.isKinematic)
				{
					body.velocity += body.m_force / body.mass * 0.02f;
					if (body.useGravity) body.velocity.y -= 9.81f * 0.02f;
					body.transform.position += body.velocity * 0.02f;
					// A falling body that meets a static, solid collider rests on its top.
					Collider own = body.GetComponent<Collider>();
					Collider floor = own == null || own.isTrigger ? null : colliders.FirstOrDefault(c => !c.isTrigger && c.rigidbody == null && c.Overlaps(own));
					if (floor != null && body.velocity.y < 0)
					{
						body.transform.position += new Vector3(0, floor.Max.y - own.Min.y, 0);
						body.velocity.y = 0;
					}
				}
				body.m_force = Vector3.zero;
			}

			var touching = new HashSet<(Collider, Collider)>();
			for (int i = 0; i < colliders.Count; i++)
			{
				for (int j = i + 1; j < colliders.Count; j++)
				{
					Collider a = colliders[i], b = colliders[j];
					if (!a.Overlaps(b)) continue;
					touching.Add((a, b));
					if (!s_touching.Contains((a, b))) Contact(a, b);
				}
			}
			s_touching = touching;
		}

		static void Contact(Collider a, Collider b)
		{
			if (a.isTrigger || b.isTrigger)
			{
				if (a.rigidbody == null && b.rigidbody == null) return;
				a.gameObject.SendMessage("OnTriggerEnter", b);
				b.gameObject.SendMessage("OnTriggerEnter", a);
			}
			else if (IsMoving(a) || IsMoving(b))
			{
				// Only enter messages are sent; Unity also sends stay and exit messages, which
				// never happen here.
				a.gameObject.SendMessage("OnCollisionEnter", new Collision { collider = b });
				b.gameObject.SendMessage("OnCollisionEnter", new Collision { collider = a });
			}
		}

		static bool IsMoving(Collider c) => c.rigidbody != null && !c.rigidbody.isKinematic;
	}
}

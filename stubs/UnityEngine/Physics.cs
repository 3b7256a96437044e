// Stand-in for the engine's physics: rigidbodies move by their velocity (no gravity), box and sphere
// colliders are taken as world-aligned boxes, new contacts send OnCollisionEnter to both objects and
// bounce the bodies that move into them; Raycast and SphereCast find the nearest collider in a mask.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Rigidbody : Component
	{
		public Vector3 velocity;
	}

	public abstract class Collider : Component
	{
		internal abstract Vector3 extent { get; }

		internal Vector3 half
		{
			get
			{
				Vector3 s = Vector3.Scale(extent, transform.lossyScale) * 0.5f;
				return new Vector3(System.Math.Abs(s.x), System.Math.Abs(s.y), System.Math.Abs(s.z));
			}
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 size = Vector3.one;
		internal override Vector3 extent => size;
	}

	public class SphereCollider : Collider
	{
		public float radius = 0.5f;
		internal override Vector3 extent => Vector3.one * (radius * 2);
	}

	public class Collision
	{
		/// <summary>
		/// Only the other object is given, while Unity's Collision also reports contacts, relative
		/// velocity and impulse.
		/// </summary>
		public GameObject gameObject { get; internal set; }
	}

	public struct RaycastHit
	{
		/// <summary>
		/// Only the collider is filled, while Unity's RaycastHit also carries point, normal and
		/// distance.
		/// </summary>
		public Collider collider { get; internal set; }
	}

	public struct LayerMask
	{
		public int value;

		public static implicit operator int(LayerMask mask) => mask.value;
		public static implicit operator LayerMask(int value) => new LayerMask { value = value };
	}

	public static class Physics
	{
		internal static HashSet<(Collider, Collider)> contacts = new HashSet<(Collider, Collider)>();
		const float Touch = 1e-3f;

		static T[] Live<T>() => Engine.objects.Where(go => go.activeInHierarchy).SelectMany(go => go.components.OfType<T>()).ToArray();

		internal static void Step(float dt)
		{
			foreach (Rigidbody body in Live<Rigidbody>())
			{
				body.transform.position += body.velocity * dt;
			}
			Collider[] colliders = Live<Collider>();
			var touching = new HashSet<(Collider, Collider)>();
			for (int i = 0; i < colliders.Length; i++)
			{
				for (int j = i + 1; j < colliders.Length; j++)
				{
					Collider a = colliders[i], b = colliders[j];
					Rigidbody ra = a.rigidbody, rb = b.rigidbody;
					if (ra == null && rb == null || !a.gameObject.activeInHierarchy || !b.gameObject.activeInHierarchy) continue;
					Vector3 d = b.transform.position - a.transform.position, ha = a.half, hb = b.half;
					float[] overlap = { ha.x + hb.x - System.Math.Abs(d.x), ha.y + hb.y - System.Math.Abs(d.y), ha.z + hb.z - System.Math.Abs(d.z) };
					float least = overlap.Min();
					if (least < -Touch) continue;
					touching.Add((a, b));
					int axis = System.Array.IndexOf(overlap, least);
					var normal = new Vector3(axis == 0 ? 1 : 0, axis == 1 ? 1 : 0, axis == 2 ? 1 : 0);
					if ((axis == 0 ? d.x : axis == 1 ? d.y : d.z) < 0) normal = -normal;
					Separate(ra, rb, normal, overlap[axis]);
					if (contacts.Contains((a, b))) continue;
					a.SendMessage("OnCollisionEnter", new Collision { gameObject = b.gameObject }, SendMessageOptions.DontRequireReceiver);
					b.SendMessage("OnCollisionEnter", new Collision { gameObject = a.gameObject }, SendMessageOptions.DontRequireReceiver);
				}
			}
			// Pairs that stop touching are dropped without a message, where Unity would send
			// OnCollisionExit, and OnCollisionStay while they touch; neither is sent here.
			contacts = touching;
		}

		/// <summary>
		/// The bodies moving into the contact (all of them if none is) share the push out, and
		/// reverse their velocity into it.
		/// </summary>
		static void Separate(Rigidbody a, Rigidbody b, Vector3 normal, float depth)
		{
			if (depth <= 0) return;
			var bodies = new List<(Rigidbody body, Vector3 n)>();
			if (a != null) bodies.Add((a, normal));
			if (b != null) bodies.Add((b, -normal));
			var moving = bodies.Where(x => Vector3.Dot(x.body.velocity, x.n) > 0).ToList();
			if (moving.Count > 0) bodies = moving;
			foreach (var (body, n) in bodies)
			{
				body.transform.position -= n * (depth / bodies.Count);
				float into = Vector3.Dot(body.velocity, n);
				if (into > 0) body.velocity -= n * (2 * into);
			}
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask) =>
			SphereCast(origin, 0, direction, out hitInfo, maxDistance, layerMask);

		/// <summary>The nearest collider along the segment, never one the cast starts inside.</summary>
		public static bool SphereCast(Vector3 origin, float radius, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
		{
			hitInfo = default(RaycastHit);
			Vector3 dir = direction.normalized;
			if (dir.sqrMagnitude == 0) return false;
			float best = maxDistance;
			foreach (Collider c in Live<Collider>())
			{
				if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
				Vector3 half = c.half + Vector3.one * radius, p = origin - c.transform.position;
				float[] o = { p.x, p.y, p.z }, h = { half.x, half.y, half.z }, v = { dir.x, dir.y, dir.z };
				if (Enumerable.Range(0, 3).All(k => System.Math.Abs(o[k]) < h[k])) continue;
				float enter = 0, exit = float.MaxValue;
				for (int k = 0; k < 3; k++)
				{
					if (v[k] == 0)
					{
						if (System.Math.Abs(o[k]) > h[k]) exit = -1;
						continue;
					}
					float t1 = (-h[k] - o[k]) / v[k], t2 = (h[k] - o[k]) / v[k];
					enter = System.Math.Max(enter, System.Math.Min(t1, t2));
					exit = System.Math.Min(exit, System.Math.Max(t1, t2));
				}
				if (enter <= exit && enter <= best)
				{
					best = enter;
					hitInfo.collider = c;
				}
			}
			return hitInfo.collider != null;
		}
	}
}

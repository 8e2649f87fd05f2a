/*
 * Stand-in for the Unity engine (not the engine itself): plain physics. Sphere colliders only; a
 * body that is not kinematic moves by its velocity each fixed step and forces change that velocity;
 * no gravity; a moving body stops where it touches a kinematic one, without bounce or friction.
 * Overlaps send the collision and trigger messages, and a click sends OnMouseDown/OnMouseUp to the
 * collider under the mouse.
 */
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Imitates the engine's rigid bodies, sphere colliders, joints, raycasts and contact messages
	/// with a simple stepping of its own.
	/// </summary>
	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public float mass = 1, drag, angularDrag = 0.05f;
		public bool isKinematic;

		/// <summary>
		/// This is always zero and read-only in this stub, unlike Unity, which computes the center
		/// of mass from the attached colliders and lets it be set.
		/// </summary>
		public Vector3 centerOfMass { get { return Vector3.zero; } }

		// A continuous force over one fixed step, as the engine's default force mode.
		public void AddForce(Vector3 force)
		{
			velocity = velocity + force * (Engine.fixedDeltaTime / mass);
		}

		public void AddRelativeForce(Vector3 force) { AddForce(transform.rotation * force); }
	}

	public class Collider : Component
	{
		public bool isTrigger;
		bool isEnabled = true;

		public bool enabled { get { return isEnabled; } set { isEnabled = value; } }

		internal virtual float WorldRadius { get { return 0; } }
	}

	public class SphereCollider : Collider
	{
		public float radius = 0.5f;

		internal override float WorldRadius
		{
			get
			{
				Vector3 s = transform.lossyScale;
				return radius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z)));
			}
		}
	}

	public class SpringJoint : Component
	{
		public float spring, damper, maxDistance;
		public Rigidbody connectedBody;
		public Vector3 anchor;
	}

	public class Collision
	{
		internal Collider other;

		public GameObject gameObject { get { return other.gameObject; } }
		public Transform transform { get { return other.transform; } }
	}

	public struct RaycastHit
	{
		internal Collider hitCollider;

		public Collider collider { get { return hitCollider; } }
		public Rigidbody rigidbody { get { return hitCollider.rigidbody; } }
		public Transform transform { get { return hitCollider.transform; } }
		public Vector3 point;
		public float distance;
	}

	public static class Physics
	{
		static readonly HashSet<long> ignored = new HashSet<long>();
		static Dictionary<long, KeyValuePair<Collider, Collider>> touching = new Dictionary<long, KeyValuePair<Collider, Collider>>();
		static GameObject pressed;

		internal static void Reset()
		{
			ignored.Clear();
			touching.Clear();
			pressed = null;
		}

		static long Key(Collider a, Collider b)
		{
			int x = a.GetHashCode(), y = b.GetHashCode();
			return x < y ? ((long)x << 32) | (uint)y : ((long)y << 32) | (uint)x;
		}

		static List<Collider> Live()
		{
			List<Collider> all = new List<Collider>();
			foreach (Component c in Engine.Components())
				if (c is Collider && ((Collider)c).enabled && c.gameObject.activeInHierarchy) all.Add((Collider)c);
			return all;
		}

		public static void IgnoreCollision(Collider a, Collider b) { ignored.Add(Key(a, b)); }

		public static Collider[] OverlapSphere(Vector3 position, float radius)
		{
			List<Collider> found = new List<Collider>();
			foreach (Collider c in Live())
				if (Vector3.Distance(c.transform.position, position) <= radius + c.WorldRadius) found.Add(c);
			return found.ToArray();
		}

		public static bool Raycast(Ray ray, out RaycastHit hit, float distance, int layerMask)
		{
			hit = new RaycastHit();
			bool any = false;
			foreach (Collider c in Live())
			{
				if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
				// Nearest crossing of the ray with the collider's sphere.
				Vector3 m = ray.origin - c.transform.position;
				float b = Vector3.Dot(m, ray.direction), r = c.WorldRadius;
				float q = Vector3.Dot(m, m) - r * r, disc = b * b - q;
				if (disc < 0) continue;
				float t = -b - (float)Math.Sqrt(disc);
				if (t < 0) t = 0;
				// A ray whose origin lies inside a sphere reports a hit at distance 0 here, unlike
				// Unity, where a raycast does not detect a collider it starts inside.
				if (q > 0 && b > 0 || t > distance || (any && t >= hit.distance)) continue;
				hit = new RaycastHit { hitCollider = c, distance = t, point = ray.GetPoint(t) };
				any = true;
			}
			return any;
		}

		internal static void Step(float dt)
		{
			List<Collider> all = Live();
			foreach (Component c in Engine.Components())
			{
				Rigidbody body = c as Rigidbody;
				if (body != null && !body.isKinematic && body.gameObject.activeInHierarchy)
				{
					body.velocity = body.velocity * Math.Max(0, 1 - body.drag * dt);
					body.transform.position = body.transform.position + body.velocity * dt;
				}
				SpringJoint joint = c as SpringJoint;
				if (joint != null && joint.connectedBody && !joint.connectedBody.isKinematic)
				{
					Vector3 pull = joint.transform.TransformPoint(joint.anchor) - joint.connectedBody.transform.position;
					if (pull.magnitude > joint.maxDistance)
						joint.connectedBody.AddForce(pull * joint.spring - joint.connectedBody.velocity * joint.damper);
				}
			}
			Dictionary<long, KeyValuePair<Collider, Collider>> now = new Dictionary<long, KeyValuePair<Collider, Collider>>();
			List<KeyValuePair<Collider, Collider>> entered = new List<KeyValuePair<Collider, Collider>>(), stayed = new List<KeyValuePair<Collider, Collider>>();
			Vector3[] at = new Vector3[all.Count];
			float[] radius = new float[all.Count];
			bool[] bodied = new bool[all.Count];
			for (int i = 0; i < all.Count; i++)
			{
				at[i] = all[i].transform.position;
				radius[i] = all[i].WorldRadius;
				bodied[i] = all[i].rigidbody;
			}
			for (int i = 0; i < all.Count; i++)
				for (int j = i + 1; j < all.Count; j++)
				{
					if (!bodied[i] && !bodied[j] || Vector3.Distance(at[i], at[j]) > radius[i] + radius[j]) continue;
					Collider a = all[i], b = all[j];
					long key = Key(a, b);
					if (ignored.Contains(key) || a.gameObject == b.gameObject) continue;
					now[key] = new KeyValuePair<Collider, Collider>(a, b);
					(touching.ContainsKey(key) ? stayed : entered).Add(now[key]);
					if (!a.isTrigger && !b.isTrigger) Separate(a, b, radius[i] + radius[j]);
				}
			foreach (KeyValuePair<Collider, Collider> p in entered) Contact(p.Key, p.Value, "Enter");
			foreach (KeyValuePair<Collider, Collider> p in stayed) Contact(p.Key, p.Value, "Stay");
			HashSet<Collider> live = new HashSet<Collider>(all);
			foreach (KeyValuePair<long, KeyValuePair<Collider, Collider>> p in touching)
			{
				Collider a = p.Value.Key, b = p.Value.Value;
				if (!now.ContainsKey(p.Key) && live.Contains(a) && live.Contains(b) && (a.isTrigger || b.isTrigger)) Contact(a, b, "Exit");
			}
			touching = now;
		}

		// A moving body doesn't pass into a kinematic one: it is pushed back until the two just touch
		// and loses the speed it had toward it (no bounce or friction).
		static void Separate(Collider a, Collider b, float reach)
		{
			Rigidbody ra = a.rigidbody, rb = b.rigidbody;
			if (!ra || !rb || ra.isKinematic == rb.isKinematic) return;
			if (ra.isKinematic)
			{
				Separate(b, a, reach);
				return;
			}
			Vector3 d = a.transform.position - b.transform.position;
			float dist = d.magnitude;
			if (dist < 1e-6f) return;
			Vector3 n = d / dist;
			a.transform.position = a.transform.position + n * (reach - dist);
			ra.velocity = ra.velocity - n * Math.Min(0, Vector3.Dot(ra.velocity, n));
		}

		static void Contact(Collider a, Collider b, string phase)
		{
			if (a.isTrigger || b.isTrigger)
			{
				Message(a.gameObject, "OnTrigger" + phase, b);
				Message(b.gameObject, "OnTrigger" + phase, a);
			}
			else if (phase == "Enter" && (a.rigidbody && !a.rigidbody.isKinematic || b.rigidbody && !b.rigidbody.isKinematic))
			{
				Message(a.gameObject, "OnCollisionEnter", new Collision { other = b });
				Message(b.gameObject, "OnCollisionEnter", new Collision { other = a });
			}
		}

		static void Message(GameObject go, string name, object arg)
		{
			foreach (Component c in go.components.ToArray())
				if (c is MonoBehaviour && !c.destroyed && ((MonoBehaviour)c).enabled) Engine.Call(c, name, arg);
		}

		internal static void MouseEvents()
		{
			if (Input.GetMouseButtonDown(0))
			{
				Camera cam = Camera.main;
				RaycastHit hit;
				pressed = cam != null && Raycast(cam.ScreenPointToRay(Input.mousePosition), out hit, float.MaxValue, -1) ? hit.collider.gameObject : null;
				if (pressed != null) Message(pressed, "OnMouseDown", null);
			}
			if (Input.GetMouseButtonUp(0) && pressed)
			{
				Message(pressed, "OnMouseUp", null);
				pressed = null;
			}
		}
	}
}

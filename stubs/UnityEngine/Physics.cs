// Stands in for the Unity engine: simple physics. Bodies move by their velocity each fixed step,
// colliders are axis-aligned boxes, and overlapping triggers get enter, stay and exit messages.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public Vector3 angularVelocity;
		public bool useGravity;
		Vector3 force;

		public Quaternion rotation { get { return transform.rotation; } set { transform.rotation = value; } }

		/// <summary>A continuous force: it changes the velocity over the next fixed step (mass 1).</summary>
		public void AddForce(Vector3 f) { force += f; }

		public void AddTorque(Vector3 torque, ForceMode mode)
		{
			// Unity divides torque by the body's inertia tensor for Force and Impulse; this stub
			// adds it as if the inertia were one, and Integrate applies no angular drag, where
			// Unity's default is 0.05.
			angularVelocity += mode == ForceMode.Impulse || mode == ForceMode.VelocityChange ? torque : torque * Engine.FixedStep;
		}

		internal void Integrate(float dt)
		{
			velocity += force * dt;
			force = Vector3.zero;
			if (useGravity) velocity += new Vector3(0, -9.81f, 0) * dt;
			transform.position += velocity * dt;
			float turn = angularVelocity.magnitude * dt * Mathf.Rad2Deg;
			if (turn > 0) transform.rotation = Quaternion.AngleAxis(turn, angularVelocity) * transform.rotation;
		}
	}

	/// <summary>An axis-aligned box of the given size around the object's position.</summary>
	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;
		public Vector3 center;
		public Vector3 size = new Vector3(1, 1, 1);

		internal bool Active { get { return enabled && !destroyed && gameObject.activeInHierarchy && !gameObject.isPrefab; } }

		/// <summary>
		/// The box ignores the transform's scale and rotation, which a Unity BoxCollider follows.
		/// </summary>
		internal void Bounds(out Vector3 min, out Vector3 max)
		{
			Vector3 c = transform.position + center, h = size * 0.5f;
			min = c - h;
			max = c + h;
		}
	}

	public struct RaycastHit
	{
		public Collider collider;
		public float distance;
		public Vector3 point;
	}

	public static class Physics
	{
		static HashSet<KeyValuePair<Collider, Collider>> touching = new HashSet<KeyValuePair<Collider, Collider>>();

		internal static void Clear() { touching.Clear(); }

		/// <summary>The colliders a ray crosses within maxDistance, in no set order (the order the colliders were made); one it starts inside is left out.</summary>
		public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance)
		{
			Vector3 d = direction.normalized;
			List<RaycastHit> hits = new List<RaycastHit>();
			foreach (Collider c in Engine.FindAll<Collider>())
			{
				if (!c.Active) continue;
				c.Bounds(out Vector3 min, out Vector3 max);
				float near = float.NegativeInfinity, far = float.PositiveInfinity;
				if (Slab(origin.x, d.x, min.x, max.x, ref near, ref far) && Slab(origin.y, d.y, min.y, max.y, ref near, ref far)
					&& Slab(origin.z, d.z, min.z, max.z, ref near, ref far) && near >= 0 && near <= maxDistance)
					hits.Add(new RaycastHit { collider = c, distance = near, point = origin + d * near });
			}
			return hits.ToArray();
		}

		static bool Slab(float o, float d, float min, float max, ref float near, ref float far)
		{
			if (Math.Abs(d) < 1e-9f) return o >= min && o <= max;
			float t1 = (min - o) / d, t2 = (max - o) / d;
			near = Math.Max(near, Math.Min(t1, t2));
			far = Math.Min(far, Math.Max(t1, t2));
			return near <= far;
		}

		internal static void Step(float dt)
		{
			foreach (Rigidbody body in Engine.FindAll<Rigidbody>()) body.Integrate(dt);

			List<Collider> colliders = Engine.FindAll<Collider>().FindAll(c => c.Active);
			List<bool> bodies = colliders.ConvertAll(c => c.GetComponent<Rigidbody>() != null);
			HashSet<KeyValuePair<Collider, Collider>> now = new HashSet<KeyValuePair<Collider, Collider>>();
			for (int i = 0; i < colliders.Count; i++)
			{
				Collider a = colliders[i];
				a.Bounds(out Vector3 amin, out Vector3 amax);
				for (int j = i + 1; j < colliders.Count; j++)
				{
					Collider b = colliders[j];
					// Pairs without a trigger are only skipped: solid colliders are never pushed
					// apart and get no OnCollision messages, unlike in Unity.
					if (!(a.isTrigger || b.isTrigger) || !(bodies[i] || bodies[j]) || a.gameObject == b.gameObject) continue;
					b.Bounds(out Vector3 bmin, out Vector3 bmax);
					if (amin.x <= bmax.x && bmin.x <= amax.x && amin.y <= bmax.y && bmin.y <= amax.y && amin.z <= bmax.z && bmin.z <= amax.z)
						now.Add(new KeyValuePair<Collider, Collider>(a, b));
				}
			}
			foreach (KeyValuePair<Collider, Collider> pair in now)
				Notify(pair, touching.Contains(pair) ? "OnTriggerStay" : "OnTriggerEnter");
			foreach (KeyValuePair<Collider, Collider> pair in touching)
				if (!now.Contains(pair) && pair.Key.Active && pair.Value.Active) Notify(pair, "OnTriggerExit");
			touching = now;
		}

		static void Notify(KeyValuePair<Collider, Collider> pair, string message)
		{
			Engine.SendMessage(pair.Key.gameObject, message, pair.Value);
			Engine.SendMessage(pair.Value.gameObject, message, pair.Key);
		}
	}
}

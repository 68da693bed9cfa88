// Stand-in for the Unity engine's physics and navigation: box colliders, raycasts, collision messages, and a NavMesh that is one flat square.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Collider : Component
	{
		public bool enabled = true;
	}

	/// <summary>An axis-aligned box of the given size around the transform's position.</summary>
	public class BoxCollider : Collider
	{
		public Vector3 size = Vector3.one;
		internal Vector3 Min { get { return transform.position - size / 2; } }
		internal Vector3 Max { get { return transform.position + size / 2; } }
	}

	public struct RaycastHit
	{
		public float distance;
		public Collider collider;
	}

	public class Collision
	{
		public Collider collider;
	}

	public static class Physics
	{
		static HashSet<(BoxCollider, BoxCollider)> touching = new HashSet<(BoxCollider, BoxCollider)>();

		static List<BoxCollider> Boxes()
		{
			return Engine.Components(true).OfType<BoxCollider>().Where(b => b.enabled).ToList();
		}

		static float Axis(float o, float d, float min, float max, ref float near, ref float far)
		{
			if (Math.Abs(d) < 1e-9f) return o < min || o > max ? -1 : 0;
			float t1 = (min - o) / d, t2 = (max - o) / d;
			near = Math.Max(near, Math.Min(t1, t2));
			far = Math.Min(far, Math.Max(t1, t2));
			return 0;
		}

		/// <summary>The nearest enabled box along the ray, leaving out boxes that hold the ray's origin.</summary>
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity)
		{
			hitInfo = new RaycastHit();
			Vector3 d = direction.normalized;
			float best = maxDistance;
			foreach (BoxCollider b in Boxes())
			{
				Vector3 min = b.Min, max = b.Max;
				float near = float.NegativeInfinity, far = float.PositiveInfinity;
				if (Axis(origin.x, d.x, min.x, max.x, ref near, ref far) < 0 || Axis(origin.y, d.y, min.y, max.y, ref near, ref far) < 0
					|| Axis(origin.z, d.z, min.z, max.z, ref near, ref far) < 0) continue;
				if (near <= 0 || near > far || near > best) continue;
				best = near;
				hitInfo = new RaycastHit { distance = near, collider = b };
			}
			return hitInfo.collider != null;
		}

		static bool Overlap(BoxCollider a, BoxCollider b)
		{
			Vector3 amin = a.Min, amax = a.Max, bmin = b.Min, bmax = b.Max;
			return amin.x <= bmax.x && amax.x >= bmin.x && amin.y <= bmax.y && amax.y >= bmin.y && amin.z <= bmax.z && amax.z >= bmin.z;
		}

		/// <summary>Sends OnCollisionEnter to both objects once when two boxes begin to overlap.</summary>
		internal static void Contacts()
		{
			List<BoxCollider> boxes = Boxes();
			var now = new HashSet<(BoxCollider, BoxCollider)>();
			for (int i = 0; i < boxes.Count; i++)
				for (int j = i + 1; j < boxes.Count; j++)
					if (boxes[i].gameObject != boxes[j].gameObject && Overlap(boxes[i], boxes[j])) now.Add((boxes[i], boxes[j]));
			foreach (var pair in now.Where(p => !touching.Contains(p)).ToList())
			{
				pair.Item1.gameObject.SendMessage("OnCollisionEnter", new Collision { collider = pair.Item2 }, SendMessageOptions.DontRequireReceiver);
				pair.Item2.gameObject.SendMessage("OnCollisionEnter", new Collision { collider = pair.Item1 }, SendMessageOptions.DontRequireReceiver);
			}
			touching = now;
		}
	}

	public struct NavMeshHit
	{
		public Vector3 position;
	}

	public enum NavMeshPathStatus { PathComplete, PathPartial, PathInvalid }

	public class NavMeshPath
	{
		public NavMeshPathStatus status = NavMeshPathStatus.PathInvalid;
	}

	/// <summary>One flat walkable square, x and z from -100 to 100 at y 0.</summary>
	public static class NavMesh
	{
		public const float Half = 100f;
		public const int AllAreas = -1;
		static Vector3 Nearest(Vector3 p)
		{
			return new Vector3(Math.Max(-Half, Math.Min(Half, p.x)), 0, Math.Max(-Half, Math.Min(Half, p.z)));
		}
		static bool Inside(Vector3 p) { return Math.Abs(p.x) <= Half && Math.Abs(p.z) <= Half; }

		/// <summary>
		/// areaMask is ignored and the whole square counts, where Unity samples only the areas in
		/// the mask.
		/// </summary>
		public static bool SamplePosition(Vector3 sourcePosition, out NavMeshHit hit, float maxDistance, int areaMask)
		{
			Vector3 p = Nearest(sourcePosition);
			bool found = Vector3.Distance(p, sourcePosition) <= maxDistance;
			hit = new NavMeshHit { position = found ? p : new Vector3(Mathf.Infinity, Mathf.Infinity, Mathf.Infinity) };
			return found;
		}

		public static bool CalculatePath(Vector3 sourcePosition, Vector3 targetPosition, int areaMask, NavMeshPath path)
		{
			path.status = !Inside(sourcePosition) ? NavMeshPathStatus.PathInvalid : Inside(targetPosition) ? NavMeshPathStatus.PathComplete : NavMeshPathStatus.PathPartial;
			return path.status != NavMeshPathStatus.PathInvalid;
		}
	}

	/// <summary>Moves its transform toward the destination at speed each frame.</summary>
	public class NavMeshAgent : Behaviour
	{
		public float speed = 3.5f;
		public float acceleration = 8f;
		public bool updateRotation = true;
		[NonSerialized] Vector3? target;
		[NonSerialized] public NavMeshPath path = new NavMeshPath();

		public Vector3 destination
		{
			get { return target ?? transform.position; }
			set { SetDestination(value); }
		}
		public bool SetDestination(Vector3 target)
		{
			this.target = target;
			return NavMesh.CalculatePath(transform.position, target, -1, path);
		}
		public float remainingDistance { get { return Vector3.Distance(destination, transform.position); } }

		/// <summary>
		/// acceleration is ignored: the agent moves straight at full speed and ends exactly on the
		/// target, where Unity speeds up, follows the computed path and slows down at the end.
		/// </summary>
		internal override void Tick()
		{
			if (!enabled || target == null) return;
			Vector3 to = target.Value - transform.position;
			to.y = 0;
			float step = speed * Time.deltaTime;
			if (to.magnitude < 1e-4f) return;
			if (updateRotation) transform.rotation = Quaternion.LookRotation(to);
			transform.position = transform.position + (to.magnitude <= step ? to : to.normalized * step);
		}
	}
}

// Stand-in for the Unity engine (not Unity itself): sphere colliders, rigid bodies, raycasts and the camera.
using System;
using System.Linq;

namespace UnityEngine
{
	public class Collider : Component
	{
		public bool enabled = true, isTrigger;

		internal bool HasBody { get { return GetComponent<Rigidbody>() != null; } }

		internal virtual bool Overlaps(Collider other) { return false; }

		internal virtual float Hit(Ray ray) { return float.PositiveInfinity; }
	}

	// Colliders are spheres round the object's position.
	public class SphereCollider : Collider
	{
		public float radius = 0.5f;

		internal override bool Overlaps(Collider other)
		{
			var sphere = other as SphereCollider;
			return sphere != null && Vector3.Distance(transform.position, sphere.transform.position) < radius + sphere.radius;
		}

		internal override float Hit(Ray ray)
		{
			Vector3 toCentre = transform.position - ray.origin;
			float along = Vector3.Dot(toCentre, ray.direction);
			float miss = toCentre.magnitude * toCentre.magnitude - along * along;
			if (miss > radius * radius)
			{
				return float.PositiveInfinity;
			}
			float half = (float)Math.Sqrt(radius * radius - miss);
			// A ray that starts inside the sphere hits it at distance 0. Unity's raycasts do not
			// detect a collider that holds the ray's origin.
			return along - half >= 0 ? along - half : along + half >= 0 ? 0 : float.PositiveInfinity;
		}
	}

	public class Rigidbody : Component
	{
		public bool useGravity = true;
		public float drag;
	}

	public struct RaycastHit
	{
		public Collider collider;
		public float distance;

		public Transform transform { get { return collider.transform; } }
	}

	public static class Physics
	{
		// The nearest collider on the layers of the mask that the ray meets within the distance.
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
		{
			hitInfo = new RaycastHit { distance = float.PositiveInfinity };
			foreach (Collider collider in Engine.Objects.Where(o => (layerMask & 1 << o.layer) != 0).SelectMany(o => o.components.OfType<Collider>()))
			{
				float distance = collider.enabled ? collider.Hit(ray) : float.PositiveInfinity;
				if (distance <= maxDistance && distance < hitInfo.distance)
				{
					hitInfo = new RaycastHit { collider = collider, distance = distance };
				}
			}
			return hitInfo.collider != null;
		}
	}

	// A perspective camera over Screen.width x Screen.height.
	public class Camera : Behaviour
	{
		public float fieldOfView = 60;

		public static Camera main
		{
			// Unlike Unity, the tagged camera need not be enabled to be found here.
			get { return Engine.Objects.Where(o => o.tag == "MainCamera").Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c != null); }
		}

		float Spread { get { return (float)Math.Tan(fieldOfView * Math.PI / 360); } }

		public Ray ScreenPointToRay(Vector3 position)
		{
			float aspect = (float)Screen.width / Screen.height;
			var local = new Vector3((position.x / Screen.width * 2 - 1) * Spread * aspect, (position.y / Screen.height * 2 - 1) * Spread, 1);
			return new Ray(transform.position, transform.rotation * local);
		}

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			float aspect = (float)Screen.width / Screen.height;
			Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			return new Vector3((local.x / (local.z * Spread * aspect) + 1) / 2 * Screen.width, (local.y / (local.z * Spread) + 1) / 2 * Screen.height, local.z);
		}
	}
}

// Stand-in for the Unity engine (UnityEngine): raycasts against box and sphere colliders, and the
// rigidbody's position.
using System;

namespace UnityEngine {

public struct RaycastHit {
	public Collider collider;
	public float distance;
	public Transform transform { get { return collider.transform; } }
}

public abstract class Collider : Component {
	/// <summary>The distance along the unit direction to the surface; false from inside.</summary>
	internal abstract bool Hit(Vector3 origin, Vector3 direction, out float distance);
}

/// <summary>An axis-aligned box about the object's position.</summary>
public class BoxCollider : Collider {
	public Vector3 center;
	public Vector3 size = new Vector3(1, 1, 1);

	internal override bool Hit(Vector3 origin, Vector3 direction, out float distance) {
		// The box ignores the object's rotation and scale, unlike Unity's BoxCollider.
		var min = transform.position + center - size / 2;
		var max = transform.position + center + size / 2;
		float near = 0, far = float.MaxValue;
		bool inside = true;
		distance = 0;
		for (int i = 0; i < 3; i++) {
			if (origin[i] <= min[i] || origin[i] >= max[i]) inside = false;
			if (Math.Abs(direction[i]) < 1e-6f) {
				if (origin[i] < min[i] || origin[i] > max[i]) return false;
				continue;
			}
			float t1 = (min[i] - origin[i]) / direction[i], t2 = (max[i] - origin[i]) / direction[i];
			near = Math.Max(near, Math.Min(t1, t2));
			far = Math.Min(far, Math.Max(t1, t2));
			if (near > far) return false;
		}
		distance = near;
		return !inside;
	}
}

public class SphereCollider : Collider {
	public float radius = 0.5f;

	internal override bool Hit(Vector3 origin, Vector3 direction, out float distance) {
		// The radius ignores the object's scale, unlike Unity's SphereCollider.
		var offset = origin - transform.position;
		float b = Vector3.Dot(offset, direction), c = offset.sqrMagnitude - radius * radius;
		distance = 0;
		if (c < 0 || b * b - c < 0) return false;
		distance = -b - (float)Math.Sqrt(b * b - c);
		return distance >= 0;
	}
}

public class Rigidbody : Component {
	public Vector3 position { get { return transform.position; } set { transform.position = value; } }
}

public static class Physics {
	/// <summary>The nearest collider hit, skipping inactive objects and layer 2 (Ignore Raycast).</summary>
	public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float maxDistance = Mathf.Infinity) {
		hit = new RaycastHit { distance = maxDistance };
		var unit = direction.normalized;
		foreach (var o in Loop.objects) {
			if (!o.active || o.layer == 2) continue;
			foreach (var c in o.components) {
				float d;
				var collider = c as Collider;
				if (collider != null && collider.Hit(origin, unit, out d) && d <= hit.distance)
					hit = new RaycastHit { collider = collider, distance = d };
			}
		}
		return hit.collider != null;
	}
}
}

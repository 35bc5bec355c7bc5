// Stand-in for the game engine's 2D physics: falling bodies, box colliders, trigger enter and
// raycasts, only as much as the scripts count on. See shared/ENGINE.md.
namespace UnityEngine;

public class Rigidbody2D : Component {
	public bool isKinematic;
	public Vector2 velocity;
	public float rotation;
}

public class Collider2D : Component {
	public bool isTrigger;
}

public class BoxCollider2D : Collider2D {
	public Vector2 size;
}

public struct RaycastHit2D {
	public float distance;
	public Collider2D collider;
}

public struct LayerMask {
	public int value;

	public static implicit operator int (LayerMask mask) { return mask.value; }
	public static implicit operator LayerMask (int value) { return new LayerMask { value = value }; }
}

public static class Physics2D {
	const float gravity = -9.81f;
	static HashSet<(BoxCollider2D, BoxCollider2D)> touching = new HashSet<(BoxCollider2D, BoxCollider2D)> ();

	// Bodies that are not kinematic fall; a trigger that starts to overlap sends OnTriggerEnter2D
	// to both objects.
	internal static void Step () {
		// Unlike Unity, bodies here only fall: colliders that are not triggers never stop them or
		// send collision messages, and there is no gravity scale or drag.
		foreach (var body in Engine.Live<Rigidbody2D> ().Where (b => !b.isKinematic)) {
			body.velocity = new Vector2 (body.velocity.x, body.velocity.y + gravity * Time.deltaTime);
			var at = body.transform.position;
			body.transform.position = new Vector3 (at.x + body.velocity.x * Time.deltaTime, at.y + body.velocity.y * Time.deltaTime, at.z);
		}
		var boxes = Engine.Live<BoxCollider2D> ();
		var now = new HashSet<(BoxCollider2D, BoxCollider2D)> ();
		for (int i = 0; i < boxes.Count; i++) {
			for (int j = i + 1; j < boxes.Count; j++) {
				BoxCollider2D a = boxes [i], b = boxes [j];
				if (!a.isTrigger && !b.isTrigger || a.GetComponent<Rigidbody2D> () == null && b.GetComponent<Rigidbody2D> () == null) continue;
				if (MathF.Abs (a.transform.position.x - b.transform.position.x) >= (a.size.x + b.size.x) / 2 || MathF.Abs (a.transform.position.y - b.transform.position.y) >= (a.size.y + b.size.y) / 2) continue;
				now.Add ((a, b));
				if (touching.Contains ((a, b))) continue;
				Engine.Send (new[] { a.gameObject }, "OnTriggerEnter2D", b);
				Engine.Send (new[] { b.gameObject }, "OnTriggerEnter2D", a);
			}
		}
		touching = now;
	}

	// The nearest box on the mask along the ray; one that holds the origin is hit at distance 0.
	public static RaycastHit2D Raycast (Vector2 origin, Vector2 direction, float distance, int layerMask) {
		var hit = new RaycastHit2D ();
		foreach (var box in Engine.Live<BoxCollider2D> ()) {
			if ((layerMask & 1 << box.gameObject.layer) == 0) continue;
			float near = 0, far = distance;
			if (!Slab (origin.x, direction.x, box.transform.position.x, box.size.x / 2, ref near, ref far)) continue;
			if (!Slab (origin.y, direction.y, box.transform.position.y, box.size.y / 2, ref near, ref far)) continue;
			if (hit.collider == null || near < hit.distance) hit = new RaycastHit2D { distance = near, collider = box };
		}
		return hit;
	}

	static bool Slab (float origin, float direction, float center, float half, ref float near, ref float far) {
		if (direction == 0) return MathF.Abs (origin - center) <= half;
		float enter = (center - half - origin) / direction, leave = (center + half - origin) / direction;
		near = MathF.Max (near, MathF.Min (enter, leave));
		far = MathF.Min (far, MathF.Max (enter, leave));
		return near <= far;
	}
}

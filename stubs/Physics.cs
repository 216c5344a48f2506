// Stand-in for the Unity engine's physics (not a physics engine): bodies moved by gravity, box
// colliders, overlap messages and sphere checks, in plain form.
using System;
using System.Collections.Generic;

namespace UnityEngine {
	public enum ForceMode { Impulse }

	public class Rigidbody : Component {
		public Vector3 velocity;
		public bool useGravity = true;
		public bool isKinematic;
		public void AddForce(Vector3 force, ForceMode mode) {
			// The mode is ignored and the force is added to velocity as is; Unity divides an
			// impulse by the body's mass.
			velocity = velocity + force;
		}
	}

	// A box: its bounds come from the position, size and scale.
	public class Collider : Component {
		public bool enabled = true;
		public bool isTrigger;
		public Vector3 center;
		public Vector3 size = new Vector3(1, 1, 1);
		public Bounds bounds {
			get {
				Vector3 s = transform.localScale;
				Vector3 scale = new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z));
				return new Bounds(transform.position + Vector3.Scale(center, s), Vector3.Scale(size, scale));
			}
		}
	}

	public class Collision {
		public Transform transform;
	}

	public struct Bounds {
		public Vector3 center;
		public Vector3 size;
		public Bounds(Vector3 center, Vector3 size) {
			this.center = center;
			this.size = size;
		}
		internal Vector3 min { get { return center - size * 0.5f; } }
		internal Vector3 max { get { return center + size * 0.5f; } }
		internal bool Intersects(Bounds b) {
			return min.x <= b.max.x && max.x >= b.min.x && min.y <= b.max.y && max.y >= b.min.y && min.z <= b.max.z && max.z >= b.min.z;
		}
	}

	public static class Physics {
		internal static Vector3 gravity = new Vector3(0, -9.81f, 0);
		internal static HashSet<KeyValuePair<Collider, Collider>> contacts = new HashSet<KeyValuePair<Collider, Collider>>();

		static List<Collider> Colliders() {
			List<Collider> found = new List<Collider>();
			foreach (GameObject go in Engine.objects) {
				Collider c = go.collider;
				if (c && c.enabled && go.activeInHierarchy) {
					found.Add(c);
				}
			}
			return found;
		}
		// A body that moves, on the collider's object or an ancestor.
		static bool Moving(Collider c) {
			for (Transform t = c.transform; t; t = t.parent) {
				Rigidbody r = t.rigidbody;
				if (r) {
					return !r.isKinematic;
				}
			}
			return false;
		}
		internal static void Step() {
			foreach (GameObject go in Engine.objects.ToArray()) {
				Rigidbody r = go.rigidbody;
				if (r && !r.isKinematic && go.activeInHierarchy) {
					if (r.useGravity) {
						r.velocity = r.velocity + gravity * Time.deltaTime;
					}
					go.transform.position = go.transform.position + r.velocity * Time.deltaTime;
				}
			}
			List<Collider> all = Colliders();
			HashSet<KeyValuePair<Collider, Collider>> now = new HashSet<KeyValuePair<Collider, Collider>>();
			for (int i = 0; i < all.Count; i++) {
				for (int j = i + 1; j < all.Count; j++) {
					Collider a = all[i];
					Collider b = all[j];
					// Overlaps only raise messages; bodies pass through each other, whereas Unity
					// pushes them apart.
					if ((Moving(a) || Moving(b)) && a.bounds.Intersects(b.bounds)) {
						now.Add(new KeyValuePair<Collider, Collider>(a, b));
					}
				}
			}
			foreach (KeyValuePair<Collider, Collider> pair in now) {
				Collider a = pair.Key;
				Collider b = pair.Value;
				bool before = contacts.Contains(pair);
				// Triggers get only OnTriggerEnter, and no pair gets an exit message; Unity also
				// sends OnTriggerStay, OnTriggerExit and OnCollisionExit.
				if (a.isTrigger || b.isTrigger) {
					if (!before) {
						Notify(a, "OnTriggerEnter", b);
						Notify(b, "OnTriggerEnter", a);
					}
				} else {
					string message = before ? "OnCollisionStay" : "OnCollisionEnter";
					Notify(a, message, new Collision { transform = b.transform });
					Notify(b, message, new Collision { transform = a.transform });
				}
			}
			contacts = now;
		}
		static void Notify(Collider c, string message, object other) {
			if (c && c.gameObject) {
				c.gameObject.SendMessage(message, other, SendMessageOptions.DontRequireReceiver);
			}
		}

		public static bool CheckSphere(Vector3 position, float radius) {
			return CheckSphere(position, radius, -1);
		}
		public static bool CheckSphere(Vector3 position, float radius, int layerMask) {
			foreach (Collider c in Colliders()) {
				if ((layerMask & (1 << c.gameObject.layer)) == 0) {
					continue;
				}
				Bounds b = c.bounds;
				Vector3 near = new Vector3(Mathf.Clamp(position.x, b.min.x, b.max.x), Mathf.Clamp(position.y, b.min.y, b.max.y), Mathf.Clamp(position.z, b.min.z, b.max.z));
				Vector3 d = near - position;
				if (d.x * d.x + d.y * d.y + d.z * d.z <= radius * radius) {
					return true;
				}
			}
			return false;
		}
	}
}

// Stand-in for Unity's physics (UnityEngine): Rigidbody, colliders, PhysicMaterial, Collision and a plain
// physics world (moving bodies, sphere/box overlaps, bounces, collision and trigger messages). Own code,
// not Unity's. World units are screen pixels.
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	/// <summary>
	/// Only Force and VelocityChange exist in this stub, while Unity's ForceMode also has Impulse
	/// and Acceleration.
	/// </summary>
	public enum ForceMode
	{
		Force = 0,
		VelocityChange = 2
	}

	[Flags]
	public enum RigidbodyConstraints
	{
		None = 0,
		FreezePositionX = 2,
		FreezePositionY = 4,
		FreezePositionZ = 8,
		FreezeRotationX = 16,
		FreezeRotationY = 32,
		FreezeRotationZ = 64,
		FreezePosition = 14,
		FreezeRotation = 112,
		FreezeAll = 126
	}

	public class PhysicMaterial : Object
	{
		/// <summary>
		/// Only bounciness is kept, and no friction is simulated anywhere in this stub, unlike
		/// Unity's PhysicMaterial, whose friction values the physics engine applies at contacts.
		/// </summary>
		public float bounciness;

		public PhysicMaterial ()
		{
		}
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		// only z is simulated: the body turns about its own z axis
		public Vector3 angularVelocity;
		public float mass = 1f;
		public float drag;
		public float angularDrag = 0.05f;
		public bool useGravity = true;
		public RigidbodyConstraints constraints;
		// kept for the callers; bodies turn about their transform's origin
		public Vector3 centerOfMass;
		// accumulated acceleration from Force, used up by the next physics step
		internal Vector3 pendingAcceleration;

		static Rigidbody ()
		{
			Physics.Hook ();
		}

		public bool freezeRotation {
			get { return (constraints & RigidbodyConstraints.FreezeRotation) == RigidbodyConstraints.FreezeRotation; }
			set {
				if (value) {
					constraints |= RigidbodyConstraints.FreezeRotation;
				} else {
					constraints &= ~RigidbodyConstraints.FreezeRotation;
				}
			}
		}

		public void AddForce (Vector3 force)
		{
			AddForce (force, ForceMode.Force);
		}

		public void AddForce (Vector3 force, ForceMode mode)
		{
			switch (mode) {
			case ForceMode.Force:
				pendingAcceleration = pendingAcceleration + force * (1f / mass);
				break;
			case ForceMode.VelocityChange:
				velocity = Physics.Constrain (velocity + force, constraints);
				break;
			}
		}
	}

	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;
		public PhysicMaterial material;

		static Collider ()
		{
			Physics.Hook ();
		}
	}

	public class SphereCollider : Collider
	{
		public float radius = 0.5f;
		public Vector3 center;
	}

	public class BoxCollider : Collider
	{
		public Vector3 size = new Vector3 (1f, 1f, 1f);
		public Vector3 center;
	}

	public class Collision
	{
		/// <summary>
		/// Only the other object is filled in here, whereas Unity's Collision also carries the
		/// contact points, relative velocity and the other collider, rigidbody and transform.
		/// </summary>
		public GameObject gameObject { get; internal set; }
	}

	public static class Physics
	{
		public static Vector3 gravity = new Vector3 (0f, -9.81f, 0f);

		// a body moves at most this many pixels per substep
		const float MaxTravel = 5f;
		const int MaxSubsteps = 200;
		// shapes closer than this count as touching
		const float ContactOffset = 0.01f;
		const float MaxAngularVelocity = 7f;

		class Body
		{
			public Rigidbody rb;
			public List<Shape> shapes = new List<Shape> ();
			public bool stopped;
			public bool stopAfterSubstep;
			// inverse mass per axis (0 on frozen axes) and inverse inertia about z
			public float ix, iy, iz, invI;
		}

		class Shape
		{
			public Collider col;
			public Body body;
			public bool sphere;
			public Vector3 c;
			public float r;
			public Quaternion rot;
			public Vector3 half;
			public Vector3 min, max;
		}

		class Pair
		{
			public Collider a, b;
			public bool trigger;
		}

		class Message
		{
			public GameObject target;
			public string method;
			public object arg;
		}

		static readonly Dictionary<long, Pair> pairs = new Dictionary<long, Pair> ();
		// a number for each collider and rigidbody, kept outside it (Instantiate copies a stand-in's every field)
		static readonly ConditionalWeakTable<Component, object> ids = new ConditionalWeakTable<Component, object> ();
		static int lastId;

		// registers the engine hooks (called by the static constructors of Rigidbody, Collider, Input)
		internal static void Hook ()
		{
			Engine.InputStep = Input.Step;
			Engine.PhysicsStep = Step;
			Engine.EndFrameStep -= Input.EndFrame;
			Engine.EndFrameStep += Input.EndFrame;
			Engine.ResetHooks -= Forget;
			Engine.ResetHooks += Forget;
		}

		static void Forget ()
		{
			pairs.Clear ();
			Input.Clear ();
		}

		static int Id (Component c)
		{
			return (int)ids.GetValue (c, k => ++lastId);
		}

		internal static Vector3 Constrain (Vector3 v, RigidbodyConstraints k)
		{
			return new Vector3 ((k & RigidbodyConstraints.FreezePositionX) != 0 ? 0f : v.x,
				(k & RigidbodyConstraints.FreezePositionY) != 0 ? 0f : v.y,
				(k & RigidbodyConstraints.FreezePositionZ) != 0 ? 0f : v.z);
		}

		static List<Shape> Gather (List<Body> bodies)
		{
			Dictionary<Rigidbody, Body> byRb = new Dictionary<Rigidbody, Body> ();
			List<Shape> shapes = new List<Shape> ();
			foreach (GameObject go in Engine.SceneObjects) {
				if (!go.activeInHierarchy) {
					continue;
				}
				Rigidbody own = go.GetComponent<Rigidbody> ();
				if (own != null) {
					BodyOf (own, byRb, bodies);
				}
				foreach (Collider col in go.GetComponents<Collider> ()) {
					if (col == null || !col.enabled || !(col is SphereCollider || col is BoxCollider)) {
						continue;
					}
					Shape s = new Shape ();
					s.col = col;
					s.sphere = col is SphereCollider;
					for (Transform t = go.transform; t != null; t = t.parent) {
						Rigidbody rb = t.gameObject.GetComponent<Rigidbody> ();
						if (rb != null) {
							s.body = BodyOf (rb, byRb, bodies);
							s.body.shapes.Add (s);
							break;
						}
					}
					Place (s);
					shapes.Add (s);
				}
			}
			return shapes;
		}

		static Body BodyOf (Rigidbody rb, Dictionary<Rigidbody, Body> byRb, List<Body> bodies)
		{
			Body b;
			if (!byRb.TryGetValue (rb, out b)) {
				b = new Body ();
				b.rb = rb;
				byRb [rb] = b;
				bodies.Add (b);
			}
			return b;
		}

		// world geometry of a shape from its transform (scale is the product of the local scales)
		static void Place (Shape s)
		{
			Transform tr = s.col.transform;
			Vector3 scale = tr.lossyScale;
			s.rot = tr.rotation;
			Vector3 p = tr.position;
			if (s.sphere) {
				SphereCollider sc = (SphereCollider)s.col;
				s.c = p + s.rot * Vector3.Scale (sc.center, scale);
				s.r = sc.radius * Math.Max (Math.Abs (scale.x), Math.Max (Math.Abs (scale.y), Math.Abs (scale.z)));
				Vector3 e = new Vector3 (s.r, s.r, s.r);
				s.min = s.c - e;
				s.max = s.c + e;
			} else {
				BoxCollider bc = (BoxCollider)s.col;
				s.c = p + s.rot * Vector3.Scale (bc.center, scale);
				Vector3 h = Vector3.Scale (bc.size, scale);
				s.half = new Vector3 (Math.Abs (h.x) * 0.5f, Math.Abs (h.y) * 0.5f, Math.Abs (h.z) * 0.5f);
				Vector3 ax = s.rot * new Vector3 (s.half.x, 0f, 0f);
				Vector3 ay = s.rot * new Vector3 (0f, s.half.y, 0f);
				Vector3 az = s.rot * new Vector3 (0f, 0f, s.half.z);
				Vector3 e = new Vector3 (Math.Abs (ax.x) + Math.Abs (ay.x) + Math.Abs (az.x),
					Math.Abs (ax.y) + Math.Abs (ay.y) + Math.Abs (az.y),
					Math.Abs (ax.z) + Math.Abs (ay.z) + Math.Abs (az.z));
				s.min = s.c - e;
				s.max = s.c + e;
			}
		}

		static void Step (float dt)
		{
			if (dt <= 0f) {
				return;
			}
			List<Body> bodies = new List<Body> ();
			List<Shape> shapes = Gather (bodies);
			if (bodies.Count == 0 && pairs.Count == 0) {
				return;
			}
			List<Message> messages = new List<Message> ();

			float travel = 0f;
			foreach (Body b in bodies) {
				Rigidbody rb = b.rb;
				RigidbodyConstraints k = rb.constraints;
				Vector3 v = rb.velocity + rb.pendingAcceleration * dt;
				if (rb.useGravity) {
					v = v + gravity * dt;
				}
				rb.pendingAcceleration = new Vector3 (0f, 0f, 0f);
				v = Constrain (v * Math.Max (0f, 1f - rb.drag * dt), k);
				rb.velocity = v;
				float w = rb.angularVelocity.z * Math.Max (0f, 1f - rb.angularDrag * dt);
				if ((k & RigidbodyConstraints.FreezeRotationZ) != 0) {
					w = 0f;
				}
				w = Math.Max (-MaxAngularVelocity, Math.Min (MaxAngularVelocity, w));
				rb.angularVelocity = new Vector3 (rb.angularVelocity.x, rb.angularVelocity.y, w);

				float im = 1f / rb.mass;
				b.ix = (k & RigidbodyConstraints.FreezePositionX) != 0 ? 0f : im;
				b.iy = (k & RigidbodyConstraints.FreezePositionY) != 0 ? 0f : im;
				b.iz = (k & RigidbodyConstraints.FreezePositionZ) != 0 ? 0f : im;
				Vector3 pivot = rb.transform.position;
				float inertia = 0f;
				float reach = 0f;
				foreach (Shape s in b.shapes) {
					float dx = s.c.x - pivot.x;
					float dy = s.c.y - pivot.y;
					float own = s.sphere ? 0.4f * s.r * s.r : (s.half.x * s.half.x + s.half.y * s.half.y) / 3f;
					inertia += rb.mass / b.shapes.Count * (own + dx * dx + dy * dy);
					reach = Math.Max (reach, (float)Math.Sqrt (dx * dx + dy * dy) + Math.Max (s.r, Math.Max (s.half.x, s.half.y)));
				}
				b.invI = (k & RigidbodyConstraints.FreezeRotationZ) != 0 || inertia <= 0f ? 0f : 1f / inertia;
				travel = Math.Max (travel, (v.magnitude + Math.Abs (w) * reach) * dt);
			}

			int n = Math.Min (MaxSubsteps, Math.Max (1, (int)Math.Ceiling (travel / MaxTravel)));
			float h = dt / n;
			Dictionary<int, Shape> byId = new Dictionary<int, Shape> ();
			foreach (Shape s in shapes) {
				byId [Id (s.col)] = s;
			}
			for (int step = 0; step < n; step++) {
				foreach (Body b in bodies) {
					if (!b.stopped) {
						Move (b, h);
					}
				}
				foreach (Shape s in shapes) {
					if (s.body != null) {
						Place (s);
					}
				}
				Detect (shapes, byId, messages);
				foreach (Body b in bodies) {
					if (b.stopAfterSubstep) {
						b.stopped = true;
					}
				}
			}
			foreach (Pair p in pairs.Values) {
				if (p.trigger) {
					Notify (messages, byId, p.a, p.b, "OnTriggerStay");
				}
			}
			foreach (Message m in messages) {
				if (m.target != null && m.target.activeInHierarchy) {
					m.target.SendMessage (m.method, m.arg, SendMessageOptions.DontRequireReceiver);
				}
			}
		}

		static void Move (Body b, float h)
		{
			Rigidbody rb = b.rb;
			Transform t = rb.transform;
			Vector3 v = Constrain (rb.velocity, rb.constraints);
			if (v.x != 0f || v.y != 0f || v.z != 0f) {
				t.position = t.position + v * h;
			}
			float w = rb.angularVelocity.z;
			if (w != 0f && (rb.constraints & RigidbodyConstraints.FreezeRotationZ) == 0) {
				t.rotation = Quaternion.Euler (0f, 0f, w * h * Mathf.Rad2Deg) * t.rotation;
			}
		}

		static void Detect (List<Shape> shapes, Dictionary<int, Shape> byId, List<Message> messages)
		{
			HashSet<long> touched = new HashSet<long> ();
			for (int i = 0; i < shapes.Count; i++) {
				Shape a = shapes [i];
				for (int j = i + 1; j < shapes.Count; j++) {
					Shape b = shapes [j];
					if (a.body == b.body || (a.body != null && a.body.stopped) || (b.body != null && b.body.stopped)) {
						continue;
					}
					if (a.max.x + ContactOffset < b.min.x || b.max.x + ContactOffset < a.min.x
						|| a.max.y + ContactOffset < b.min.y || b.max.y + ContactOffset < a.min.y
						|| a.max.z + ContactOffset < b.min.z || b.max.z + ContactOffset < a.min.z) {
						continue;
					}
					Vector3 normal, point;
					float depth;
					if (!Overlap (a, b, out normal, out depth, out point) || depth <= -ContactOffset) {
						continue;
					}
					bool trigger = a.col.isTrigger || b.col.isTrigger;
					// triggers pair colliders; collisions pair bodies (a rigidbody with all its colliders, or a lone collider)
					long key = trigger ? Key (a.col, b.col) : Key (Owner (a), Owner (b));
					touched.Add (key);
					Pair p;
					if (pairs.TryGetValue (key, out p) && p.trigger != trigger) {
						if (p.trigger) {
							Notify (messages, byId, p.a, p.b, "OnTriggerExit");
						}
						pairs.Remove (key);
						p = null;
					}
					if (!trigger) {
						Resolve (a, b, normal, depth, point);
					}
					if (p == null) {
						p = new Pair ();
						p.a = a.col;
						p.b = b.col;
						p.trigger = trigger;
						pairs [key] = p;
						// Collisions only ever get OnCollisionEnter in this stub, and no
						// OnCollisionStay or OnCollisionExit is sent as Unity does. Trigger pairs
						// get enter, stay and exit.
						Notify (messages, byId, a.col, b.col, trigger ? "OnTriggerEnter" : "OnCollisionEnter");
						// a moving body that meets something stays there for the rest of the frame,
						// so the scripts' answer (snap, stop, destroy) happens where the contact was
						StopMover (a, trigger);
						StopMover (b, trigger);
					}
				}
			}
			List<long> gone = new List<long> ();
			foreach (KeyValuePair<long, Pair> kv in pairs) {
				if (touched.Contains (kv.Key)) {
					continue;
				}
				// pairs of a body that sits out the rest of the frame keep their state while both stay
				Shape a, b;
				if (byId.TryGetValue (Id (kv.Value.a), out a) && byId.TryGetValue (Id (kv.Value.b), out b) && a.body != b.body
					&& ((a.body != null && a.body.stopped) || (b.body != null && b.body.stopped))) {
					continue;
				}
				gone.Add (kv.Key);
			}
			foreach (long key in gone) {
				Pair p = pairs [key];
				pairs.Remove (key);
				if (p.trigger) {
					Notify (messages, byId, p.a, p.b, "OnTriggerExit");
				}
			}
		}

		static void StopMover (Shape s, bool trigger)
		{
			Body b = s.body;
			if (b == null || (trigger && !s.col.isTrigger)) {
				return;
			}
			if (b.ix != 0f || b.iy != 0f) {
				b.stopAfterSubstep = true;
			}
		}

		static Component Owner (Shape s)
		{
			return s.body != null ? (Component)s.body.rb : s.col;
		}

		static long Key (Component a, Component b)
		{
			int lo = Math.Min (Id (a), Id (b));
			int hi = Math.Max (Id (a), Id (b));
			return ((long)lo << 32) | (uint)hi;
		}

		// queues a message to both sides: the body's object and the collider's own object
		static void Notify (List<Message> messages, Dictionary<int, Shape> byId, Collider a, Collider b, string method)
		{
			Shape sa, sb;
			byId.TryGetValue (Id (a), out sa);
			byId.TryGetValue (Id (b), out sb);
			Side (messages, sa, a, b, sb, method);
			Side (messages, sb, b, a, sa, method);
		}

		static void Side (List<Message> messages, Shape self, Collider col, Collider other, Shape otherShape, string method)
		{
			if (self == null || self.col != col) {
				return;
			}
			object arg = other;
			if (method == "OnCollisionEnter") {
				Collision c = new Collision ();
				Rigidbody orb = otherShape != null && otherShape.body != null ? otherShape.body.rb : null;
				c.gameObject = orb != null ? orb.gameObject : other.gameObject;
				arg = c;
			}
			GameObject own = col.gameObject;
			if (self.body != null && self.body.rb.gameObject != own) {
				messages.Add (new Message { target = self.body.rb.gameObject, method = method, arg = arg });
			}
			messages.Add (new Message { target = own, method = method, arg = arg });
		}

		// normal points from b to a; depth > 0 is overlap
		static bool Overlap (Shape a, Shape b, out Vector3 normal, out float depth, out Vector3 point)
		{
			if (a.sphere && b.sphere) {
				Vector3 d = a.c - b.c;
				float dist = d.magnitude;
				normal = dist > 1e-6f ? d * (1f / dist) : new Vector3 (0f, 1f, 0f);
				depth = a.r + b.r - dist;
				point = b.c + normal * b.r;
				return true;
			}
			if (a.sphere && !b.sphere) {
				return SphereBox (a, b, out normal, out depth, out point);
			}
			if (!a.sphere && b.sphere) {
				bool hit = SphereBox (b, a, out normal, out depth, out point);
				normal = normal * -1f;
				return hit;
			}
			// Two boxes never overlap in this stub, so they neither collide nor trigger, while
			// Unity detects box-against-box contacts.
			normal = point = new Vector3 (0f, 0f, 0f);
			depth = 0f;
			return false;
		}

		// normal points from the box to the sphere
		static bool SphereBox (Shape s, Shape box, out Vector3 normal, out float depth, out Vector3 point)
		{
			Vector3 l = Quaternion.Inverse (box.rot) * (s.c - box.c);
			Vector3 hf = box.half;
			Vector3 q = new Vector3 (Clamp (l.x, hf.x), Clamp (l.y, hf.y), Clamp (l.z, hf.z));
			Vector3 d = l - q;
			float dist = d.magnitude;
			Vector3 nl;
			if (dist > 1e-6f) {
				nl = d * (1f / dist);
				depth = s.r - dist;
			} else {
				float px = hf.x - Math.Abs (l.x);
				float py = hf.y - Math.Abs (l.y);
				float pz = hf.z - Math.Abs (l.z);
				if (px <= py && px <= pz) {
					nl = new Vector3 (l.x < 0f ? -1f : 1f, 0f, 0f);
					q = new Vector3 (nl.x * hf.x, l.y, l.z);
					depth = s.r + px;
				} else if (py <= pz) {
					nl = new Vector3 (0f, l.y < 0f ? -1f : 1f, 0f);
					q = new Vector3 (l.x, nl.y * hf.y, l.z);
					depth = s.r + py;
				} else {
					nl = new Vector3 (0f, 0f, l.z < 0f ? -1f : 1f);
					q = new Vector3 (l.x, l.y, nl.z * hf.z);
					depth = s.r + pz;
				}
			}
			normal = box.rot * nl;
			point = box.c + box.rot * q;
			return true;
		}

		// pushes the bodies apart along the normal and bounces them (impulse with the larger bounciness;
		// a body turns about its origin when hit off-centre)
		static void Resolve (Shape a, Shape b, Vector3 n, float depth, Vector3 point)
		{
			// Unity's default bounce combine mode averages the two bounciness values instead of
			// taking the larger one.
			float e = Math.Max (Bounce (a.col), Bounce (b.col));
			float la, ca, wa, lb, cb, wb;
			Vector3 va = PointVelocity (a.body, point, n, out la, out ca, out wa);
			Vector3 vb = PointVelocity (b.body, point, n, out lb, out cb, out wb);
			float k = la + ca * ca * wa + lb + cb * cb * wb;
			float vn = Vector3.Dot (va - vb, n);
			if (vn < 0f && k > 0f) {
				float j = -(1f + e) * vn / k;
				Push (a.body, n, j, ca, true);
				Push (b.body, n, -j, cb, true);
			}
			float lin = la + lb;
			if (depth > 0f && lin > 0f) {
				Push (a.body, n, depth / lin, 0f, false);
				Push (b.body, n, -depth / lin, 0f, false);
			}
		}

		static float Bounce (Collider c)
		{
			return c.material != null ? c.material.bounciness : 0f;
		}

		static Vector3 PointVelocity (Body b, Vector3 point, Vector3 n, out float lin, out float arm, out float invI)
		{
			lin = arm = invI = 0f;
			if (b == null) {
				return new Vector3 (0f, 0f, 0f);
			}
			Vector3 r = point - b.rb.transform.position;
			lin = n.x * n.x * b.ix + n.y * n.y * b.iy + n.z * n.z * b.iz;
			arm = r.x * n.y - r.y * n.x;
			invI = b.invI;
			float w = b.rb.angularVelocity.z;
			return b.rb.velocity + new Vector3 (-w * r.y, w * r.x, 0f);
		}

		// impulse (changes velocity and spin) or displacement (moves the body)
		static void Push (Body b, Vector3 n, float amount, float arm, bool impulse)
		{
			if (b == null) {
				return;
			}
			Vector3 d = new Vector3 (n.x * b.ix, n.y * b.iy, n.z * b.iz) * amount;
			Rigidbody rb = b.rb;
			if (impulse) {
				rb.velocity = rb.velocity + d;
				if (b.invI != 0f) {
					float w = rb.angularVelocity.z + amount * arm * b.invI;
					w = Math.Max (-MaxAngularVelocity, Math.Min (MaxAngularVelocity, w));
					rb.angularVelocity = new Vector3 (rb.angularVelocity.x, rb.angularVelocity.y, w);
				}
			} else if (d.x != 0f || d.y != 0f || d.z != 0f) {
				rb.transform.position = rb.transform.position + d;
				foreach (Shape s in b.shapes) {
					Place (s);
				}
			}
		}

		// the collider under a screen point nearest the camera (smallest z; later objects win ties)
		internal static GameObject Pick (float x, float y)
		{
			GameObject best = null;
			float bestZ = 0f;
			foreach (Shape s in Gather (new List<Body> ())) {
				bool inside;
				if (s.sphere) {
					float dx = x - s.c.x;
					float dy = y - s.c.y;
					inside = dx * dx + dy * dy <= s.r * s.r;
				} else {
					Vector3 l = Quaternion.Inverse (s.rot) * (new Vector3 (x, y, s.c.z) - s.c);
					inside = Math.Abs (l.x) <= s.half.x && Math.Abs (l.y) <= s.half.y;
				}
				if (inside && (best == null || s.c.z <= bestZ)) {
					best = s.col.gameObject;
					bestZ = s.c.z;
				}
			}
			return best;
		}

		static float Clamp (float v, float h)
		{
			return Math.Max (-h, Math.Min (h, v));
		}
	}
}

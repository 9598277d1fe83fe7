// Stand-in for the Unity engine's host loop (not Unity's code): steps the scene frame by frame,
// 0.02 s each before Time.timeScale, feeds mouse and touches, and clears the scene.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Host
	{
		internal static readonly List<GameObject> objects = new List<GameObject>();
		private static readonly List<(IEnumerator routine, float until)> routines = new List<(IEnumerator, float)>();
		private static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
		private static List<GUITexture> pressed = new List<GUITexture>();
		private static bool held;

		public static void Clear()
		{
			objects.Clear();
			routines.Clear();
			touching.Clear();
			pressed.Clear();
			held = Input.mouseHeld = false;
			Input.touches = new Touch[0];
			Time.time = 0;
			Time.timeScale = 1;
		}

		public static void Step(int frames = 1)
		{
			for (var frame = 0; frame < frames; frame++)
			{
				Time.deltaTime = 0.02f * Time.timeScale;
				Time.time += Time.deltaTime;
				var behaviours = Live<MonoBehaviour>().ToList();
				behaviours.ForEach(Awake);
				foreach (var b in behaviours.Where(b => !b.started && Runs(b)))
				{
					b.started = true;
					Send(b, "Start");
				}
				Each(behaviours, "FixedUpdate");
				foreach (var body in Live<Rigidbody>().ToList()) body.Move(Time.deltaTime);
				Contacts();
				Mouse();
				Each(behaviours, "Update");
				var due = routines.Where(r => Time.time >= r.until).ToList();
				routines.RemoveAll(due.Contains);
				due.ForEach(r => Run(r.routine));
				foreach (var agent in Live<NavMeshAgent>().ToList()) agent.Walk();
				Input.touches = new Touch[0];
				Input.pressed = false;
			}
		}

		public static bool StepUntil(Func<bool> done, int maxFrames)
		{
			for (var frame = 0; !done(); frame++, Step())
				if (frame == maxFrames) return false;
			return true;
		}

		// The mouse pressed at a screen point for one frame, then released.
		public static void Click(Vector2 at)
		{
			Input.mousePosition = at;
			Input.mouseHeld = true;
			Step();
			Input.mouseHeld = false;
			Step();
		}

		// A touch that begins at a screen point on one frame and ends there on the next.
		public static void Tap(Vector2 at)
		{
			Input.touches = new[] { new Touch { phase = TouchPhase.Began, position = at } };
			Step();
			Input.touches = new[] { new Touch { phase = TouchPhase.Ended, position = at } };
			Step();
		}

		internal static IEnumerable<T> Live<T>() where T : Component =>
			objects.ToList().Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<T>().ToList())
				.Where(c => c is not Behaviour b || b.enabled);

		private static bool Runs(MonoBehaviour b) => b.enabled && b.gameObject.activeInHierarchy;

		internal static void Awake(MonoBehaviour b)
		{
			if (b.awoken) return;
			b.awoken = true;
			Send(b, "Awake");
		}

		private static void Each(List<MonoBehaviour> behaviours, string message)
		{
			foreach (var b in behaviours.Where(b => b.started && Runs(b))) Send(b, message);
		}

		internal static void Send(MonoBehaviour b, string message, object arg = null)
		{
			var method = b.GetType().GetMethod(message, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
			var args = method?.GetParameters().Length > 0 ? new[] { arg } : null;
			if (method?.Invoke(b, BindingFlags.DoNotWrapExceptions, null, args, null) is IEnumerator routine) Run(routine);
		}

		// A coroutine runs to its first yield at once; WaitForSeconds counts scaled time.
		internal static void Run(IEnumerator routine)
		{
			if (routine.MoveNext()) routines.Add((routine, Time.time + (routine.Current is WaitForSeconds w ? w.seconds : 0)));
		}

		// Boxes that begin to overlap send OnTriggerEnter when either is a trigger, else OnCollisionEnter,
		// then OnCollisionStay while they last.
		private static void Contacts()
		{
			var colliders = Live<Collider>().ToList();
			var now = new HashSet<(Collider, Collider)>();
			for (var i = 0; i < colliders.Count; i++)
				for (var j = i + 1; j < colliders.Count; j++)
				{
					Collider a = colliders[i], b = colliders[j];
					if (a.body == b.body || !a.gameObject.activeInHierarchy || !b.gameObject.activeInHierarchy || !Overlap(a, b)) continue;
					now.Add((a, b));
					var begun = !touching.Contains((a, b));
					if (a.isTrigger || b.isTrigger)
					{
						if (begun) { a.body.SendMessage("OnTriggerEnter", b); b.body.SendMessage("OnTriggerEnter", a); }
						continue;
					}
					var message = begun ? "OnCollisionEnter" : "OnCollisionStay";
					a.body.SendMessage(message, new Collision { collider = b, contacts = new[] { new ContactPoint { thisCollider = a } } });
					b.body.SendMessage(message, new Collision { collider = a, contacts = new[] { new ContactPoint { thisCollider = b } } });
				}
			touching = now;
		}

		private static bool Overlap(Collider a, Collider b)
		{
			Vector3 aMin = a.min, aMax = a.max, bMin = b.min, bMax = b.max;
			return Enumerable.Range(0, 3).All(k => aMin[k] < bMax[k] && bMin[k] < aMax[k]);
		}

		// A press sends OnMouseDown to the GUITextures under the mouse, the release OnMouseUp to them.
		private static void Mouse()
		{
			Input.pressed = Input.mouseHeld && !held;
			if (Input.pressed)
			{
				pressed = Live<GUITexture>().Where(g => g.HitTest(Input.mousePosition)).ToList();
				pressed.ForEach(g => g.gameObject.SendMessage("OnMouseDown"));
			}
			else if (held && !Input.mouseHeld)
			{
				pressed.ForEach(g => g.gameObject.SendMessage("OnMouseUp"));
				pressed.Clear();
			}
			held = Input.mouseHeld;
		}
	}
}

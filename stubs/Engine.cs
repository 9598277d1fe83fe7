// Stand-in for the Unity engine (not Unity's code): the objects, components and values that src/
// calls, a few set-up members under the engine's own names, and Host, the loop that plays the host's
// part. No rendering, no real sound, no scenes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Object
	{
		public virtual string name { get; set; }

		/// <summary>
		/// Any non-null reference tests true, and == compares references, unlike Unity, where a
		/// destroyed object also tests false and equals null.
		/// </summary>
		public static implicit operator bool(Object o) => o is not null;
		public static bool operator ==(Object a, Object b) => ReferenceEquals(a, b);
		public static bool operator !=(Object a, Object b) => !ReferenceEquals(a, b);
		public override bool Equals(object o) => ReferenceEquals(this, o);
		public override int GetHashCode() => base.GetHashCode();
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		private bool self = true;
		public string tag = "Untagged";
		public int layer;
		public Transform transform { get; }

		public GameObject(string name = "GameObject")
		{
			this.name = name;
			transform = AddComponent<Transform>();
			Host.objects.Add(this);
		}

		public bool active { get => self; set => self = value; }
		public bool activeSelf => self;
		public bool activeInHierarchy => self && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
		/// <summary>
		/// Only sets the flag, so a script that has not yet woken gets Awake on the next Host.Step,
		/// unlike Unity, where SetActive(true) runs it at once.
		/// </summary>
		public void SetActive(bool value) => self = value;
		public Rigidbody rigidbody => GetComponent<Rigidbody>();
		public AudioSource audio => GetComponent<AudioSource>();
		public T GetComponent<T>() where T : Component => components.OfType<T>().FirstOrDefault();

		// A behaviour added to an inactive object wakes when the object is first active.
		public T AddComponent<T>() where T : Component, new()
		{
			var component = new T { gameObject = this };
			components.Add(component);
			if (component is MonoBehaviour behaviour && activeInHierarchy) Host.Awake(behaviour);
			return component;
		}

		public void SendMessage(string methodName, object value = null)
		{
			// A behaviour without the method is skipped silently, unlike Unity's SendMessage,
			// which by default logs an error when nothing receives it.
			foreach (var behaviour in components.OfType<MonoBehaviour>().ToList()) Host.Send(behaviour, methodName, value);
		}

		public static GameObject Find(string name) => Host.objects.FirstOrDefault(o => o.activeInHierarchy && o.name == name);
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public Rigidbody rigidbody => gameObject.rigidbody;
		public AudioSource audio => gameObject.audio;
		public Collider collider => gameObject.GetComponent<Collider>();
		public Animation animation => gameObject.GetComponent<Animation>();
		public bool active { get => gameObject.active; set => gameObject.active = value; }
		public override string name { get => gameObject.name; set => gameObject.name = value; }
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;

		public void StartCoroutine(IEnumerator routine) => Host.Run(routine);
	}

	public class Transform : Component
	{
		private Transform parentTransform;
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;

		// Keeps the world position and rotation, as the engine does.
		public Transform parent
		{
			get => parentTransform;
			set { var p = position; var r = rotation; parentTransform = value; position = p; rotation = r; }
		}

		public Vector3 position
		{
			get => parent == null ? localPosition : parent.TransformPoint(localPosition);
			set => localPosition = parent == null ? value : parent.InverseTransformPoint(value);
		}

		public Quaternion rotation
		{
			get => parent == null ? localRotation : parent.rotation * localRotation;
			set => localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value;
		}

		public Vector3 localEulerAngles { set => localRotation = Quaternion.Euler(value.x, value.y, value.z); }
		public Vector3 forward => rotation * new Vector3(0, 0, 1);
		public Vector3 up => rotation * new Vector3(0, 1, 0);
		public Vector3 TransformPoint(Vector3 point) => position + rotation * point;
		public Vector3 InverseTransformPoint(Vector3 point) => Quaternion.Inverse(rotation) * (point - position);
	}

	public struct Vector2
	{
		public float x, y;

		public Vector2(float x, float y) { this.x = x; this.y = y; }

		public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
	}

	public struct Vector3
	{
		public float x, y, z;

		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

		public static Vector3 zero => new Vector3(0, 0, 0);
		public float magnitude => MathF.Sqrt(x * x + y * y + z * z);
		/// <summary>
		/// Any index other than 0 or 1 reads z, unlike Unity, which throws for an index outside 0
		/// to 2.
		/// </summary>
		public float this[int index] => index == 0 ? x : index == 1 ? y : z;
		public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		public static Vector3 operator -(Vector3 a) => new Vector3(-a.x, -a.y, -a.z);
		public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
		public static float Distance(Vector3 a, Vector3 b) => (a - b).magnitude;

		public static Vector3 MoveTowards(Vector3 current, Vector3 target, float maxDistanceDelta)
		{
			var distance = Distance(current, target);
			return distance <= maxDistanceDelta ? target : current + (target - current) * (maxDistanceDelta / distance);
		}
	}

	public struct Quaternion
	{
		public float x, y, z, w;

		public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }

		public static Quaternion identity => new Quaternion(0, 0, 0, 1);

		// Degrees, turned about z first, then x, then y, as the engine does.
		public static Quaternion Euler(float x, float y, float z) => Turn(y, 0, 1, 0) * Turn(x, 1, 0, 0) * Turn(z, 0, 0, 1);

		private static Quaternion Turn(float degrees, float ax, float ay, float az)
		{
			var sin = MathF.Sin(degrees * MathF.PI / 360);
			return new Quaternion(ax * sin, ay * sin, az * sin, MathF.Cos(degrees * MathF.PI / 360));
		}

		public static Quaternion Inverse(Quaternion q) => new Quaternion(-q.x, -q.y, -q.z, q.w);

		public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion(
			a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
			a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
			a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
			a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);

		public static Vector3 operator *(Quaternion q, Vector3 v)
		{
			var turned = q * new Quaternion(v.x, v.y, v.z, 0) * Inverse(q);
			return new Vector3(turned.x, turned.y, turned.z);
		}
	}

	public struct Rect
	{
		public float x, y, width, height;

		public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
	}

	public struct Color
	{
		public float r, g, b, a;

		public static Color green => new Color { g = 1, a = 1 };
	}

	public static class Mathf
	{
		public const float Rad2Deg = 180f / MathF.PI;

		public static float Atan2(float y, float x) => MathF.Atan2(y, x);
		public static float Clamp(float value, float min, float max) => Math.Clamp(value, min, max);
		public static float Abs(float f) => Math.Abs(f);
	}

	public static class Time
	{
		public static float time, deltaTime, timeScale = 1;
	}

	public class WaitForSeconds
	{
		internal readonly float seconds;

		public WaitForSeconds(float seconds) => this.seconds = seconds;
	}

	public static class Debug
	{
		public static void Log(object message) => Console.WriteLine(message);
		public static void DrawLine(Vector3 start, Vector3 end) { }
	}

	public static class Gizmos
	{
		public static Color color;
		public static void DrawIcon(Vector3 center, string name) { }
		public static void DrawLine(Vector3 from, Vector3 to) { }
	}

	public class HideInInspector : Attribute { }

	// Kept in memory for the run.
	public static class PlayerPrefs
	{
		private static readonly Dictionary<string, int> values = new Dictionary<string, int>();

		public static int GetInt(string key) => values.GetValueOrDefault(key);
		public static void SetInt(string key, int value) => values[key] = value;
		public static void DeleteAll() => values.Clear();
	}

	// No scenes: LoadLevel records in levelAsked what was asked for.
	public static class Application
	{
		public static int loadedLevel;
		public static object levelAsked;

		public static void LoadLevel(int index) => levelAsked = index;
		public static void LoadLevel(string name) => levelAsked = name;
	}

	public class Texture2D : Object { }

	public class AudioClip : Object { }

	public class GUIText : Behaviour
	{
		public string text;
	}

	// The button's place on the screen, in pixels, is its pixelInset.
	public class GUITexture : Behaviour
	{
		public Texture2D texture;
		public Rect pixelInset;

		public bool HitTest(Vector3 screenPosition) =>
			screenPosition.x >= pixelInset.x && screenPosition.x < pixelInset.x + pixelInset.width &&
			screenPosition.y >= pixelInset.y && screenPosition.y < pixelInset.y + pixelInset.height;
	}

	// No real sound: what plays is seen in isPlaying and in the last one-shot clip.
	public class AudioSource : Behaviour
	{
		public AudioClip clip, lastOneShot;
		public bool isPlaying;

		public void Play() => isPlaying = true;
		public void Stop() => isPlaying = false;
		public void PlayOneShot(AudioClip clip) => lastOneShot = clip;
	}

	public static class AudioListener
	{
		public static float volume = 1;
	}

	public enum TouchPhase { Began, Ended }

	public struct Touch
	{
		public TouchPhase phase;
		public Vector2 position;
	}

	// Fed by the host: mouseHeld and mousePosition, and the touches of one frame.
	public static class Input
	{
		public static Touch[] touches = new Touch[0];
		public static Vector3 mousePosition;
		public static bool mouseHeld;
		internal static bool pressed;

		public static int touchCount => touches.Length;
		/// <summary>
		/// Only button 0 can be down in this stub; Unity also reports buttons 1 and 2.
		/// </summary>
		public static bool GetMouseButtonDown(int button) => button == 0 && pressed;
	}

	// Walks straight toward its destination.
	public class NavMeshAgent : Behaviour
	{
		public float speed = 3.5f;
		private Vector3? destination;

		public bool SetDestination(Vector3 target)
		{
			destination = target;
			return true;
		}

		public float remainingDistance => destination is Vector3 d ? Vector3.Distance(transform.position, d) : 0;

		internal void Walk()
		{
			if (destination is Vector3 d) transform.position = Vector3.MoveTowards(transform.position, d, speed * Time.deltaTime);
		}
	}

	public class Animation : Behaviour
	{
		private string playing;

		/// <summary>
		/// Accepts any name and reports it as playing until the next Play, unlike Unity, which
		/// returns false for a clip it lacks and stops when the clip ends.
		/// </summary>
		public bool Play(string animation)
		{
			playing = animation;
			return true;
		}

		public bool IsPlaying(string name) => playing == name;
	}
}

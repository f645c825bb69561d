/*
 * Stand-in for the Unity engine's built-in components and assets (not the engine): sound, plain
 * physics on a flat ground at y = 0, the animator's state, the Android bridge and the UI widgets.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute { }

	public class Material : Object { }
	public class Sprite : Object { }

	public class TextAsset : Object
	{
		public TextAsset(string text) { this.text = text; }
		public string text { get; }
	}

	/// <summary>A blank placeholder sound of a given length.</summary>
	public class AudioClip : Object
	{
		public AudioClip(string name, float length) { this.name = name; this.length = length; }
		public float length { get; }
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop;
		public float volume = 1f;
		public float time;
		/// <summary>Play on awake, the engine's default: a source that has its clip when its object wakes starts playing.</summary>
		[NonSerialized] internal bool awoken;
		public bool isPlaying { get; private set; }

		public void Play()
		{
			time = 0f;
			isPlaying = clip != null;
		}

		public void Stop()
		{
			time = 0f;
			isPlaying = false;
		}

		/// <summary>Time runs with the frames while it plays; at the clip's end it stops, or starts again when it loops.</summary>
		internal void Tick(float seconds)
		{
			if (!isPlaying) return;
			time += seconds;
			if (time < clip.length) return;
			if (loop) time -= clip.length;
			else Stop();
		}
	}

	public class Collider : Component { }

	/// <summary>Moves its transform; the ground is flat at y = 0, and a move that ends on or below it lands there.</summary>
	public class CharacterController : Collider
	{
		public bool isGrounded { get; private set; }
		public float height = 2f, radius = 0.5f, slopeLimit = 45f, stepOffset = 0.3f;

		public void Move(Vector3 motion)
		{
			var p = transform.position + motion;
			isGrounded = p.y <= 0f;
			if (isGrounded) p.y = 0f;
			transform.position = p;
		}
	}

	public class ControllerColliderHit
	{
		public ControllerColliderHit(GameObject other) { gameObject = other; }
		public GameObject gameObject { get; }
		public Collider collider => gameObject.GetComponent<Collider>();
	}

	public struct RaycastHit
	{
		public Transform transform;
		public Vector3 point;
	}

	public static class Physics
	{
		/// <summary>There are no colliders to hit.</summary>
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float maxDistance)
		{
			hit = default;
			return false;
		}
	}

	public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force) => velocity = velocity + force;
	}

	/// <summary>Keeps what it was told: the state played, the last trigger and the bools.</summary>
	public class Animator : Behaviour
	{
		public string state = "", trigger = "";
		public readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
		public void SetTrigger(string name) => trigger = name;
		public void SetBool(string name, bool value) => bools[name] = value;
		public void Play(string stateName) => state = stateName;
	}

	/// <summary>Calls the static method of the stand-in class whose full name is the Java class name.</summary>
	public class AndroidJavaClass
	{
		readonly Type type;

		public AndroidJavaClass(string className)
		{
			type = AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(className)).First(t => t != null);
		}

		public void CallStatic(string methodName, params object[] args) => type.GetMethod(methodName).Invoke(null, args);
	}
}

namespace UnityEngine.SocialPlatforms
{
	/// <summary>Placeholder: the namespace is imported, nothing in it is used.</summary>
	internal static class Placeholder { }
}

namespace UnityEngine.UI
{
	public class Text : Behaviour
	{
		public string text = "";
		public Color color = Color.white;
	}

	public class Image : Behaviour
	{
		public Color color = Color.white;
		public Sprite sprite;
	}

	public class InputField : Behaviour { public string text = ""; }
	public class Slider : Behaviour { public float value; }
	public class Toggle : Behaviour { }
}

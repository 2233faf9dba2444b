// Stand-in for the Unity engine: vectors and the components that src/ uses, with simple 2D overlap.
using System;
using System.Collections.Generic;

namespace UnityEngine {

	public struct Vector2 {

		public float x, y;
		public static Vector2 zero;

		public Vector2(float x, float y)
		{
			this.x = x;
			this.y = y;
		}

		public float sqrMagnitude
		{
			get { return x * x + y * y; }
		}

		public static Vector2 operator *(Vector2 a, float d)
		{
			return new Vector2(a.x * d, a.y * d);
		}

		public static implicit operator Vector2(Vector3 v)
		{
			return new Vector2(v.x, v.y);
		}
	}

	public struct Vector3 {

		public float x, y, z;

		public Vector3(float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public float sqrMagnitude
		{
			get { return x * x + y * y + z * z; }
		}

		public Vector3 normalized
		{
			get
			{
				float m = (float)Math.Sqrt(sqrMagnitude);
				return m > 1e-5f ? this * (1 / m) : new Vector3();
			}
		}

		public static Vector3 operator +(Vector3 a, Vector3 b)
		{
			return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		}

		public static Vector3 operator -(Vector3 a, Vector3 b)
		{
			return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		}

		public static Vector3 operator *(Vector3 a, float d)
		{
			return new Vector3(a.x * d, a.y * d, a.z * d);
		}

		public static Vector3 Lerp(Vector3 a, Vector3 b, float t)
		{
			return a + (b - a) * Math.Clamp(t, 0, 1);
		}
	}

	public struct Quaternion {

		public static Quaternion identity;
	}

	public struct LayerMask {

		public int value;

		public static implicit operator LayerMask(int value)
		{
			return new LayerMask { value = value };
		}
	}

	public class Camera : Component {

		public float orthographicSize = 5;
	}

	public class Rigidbody2D : Component {

		public Vector2 velocity;
		public bool isKinematic;
	}

	public class Collider2D : Behaviour {

		// A circle about the object's position.
		public float radius = 0.5f;
	}

	public static class Physics2D {

		/// <summary>
		/// The first enabled collider of an active object in the mask whose circle meets the given one.
		/// </summary>
		public static Collider2D OverlapCircle(Vector2 point, float radius, int layerMask)
		{
			foreach (Collider2D c in Application.Live<Collider2D>())
			{
				Vector2 p = c.transform.position;
				float reach = radius + c.radius;
				// Every object sits on the default layer, 0.
				if (c.enabled && (layerMask & 1) != 0 && new Vector2(p.x - point.x, p.y - point.y).sqrMagnitude <= reach * reach)
					return c;
			}
			return null;
		}
	}

	public struct AnimatorStateInfo {

		internal string state;

		public bool IsName(string name)
		{
			return name == state;
		}
	}

	/// <summary>
	/// Records the triggers and bools set on it; its state is none until the host plays one.
	/// </summary>
	public class Animator : Behaviour {

		public string trigger = "";
		string state = "";
		// Made on first use, so that the clones of a prefab do not share it.
		Dictionary<string, bool> bools;

		public void SetTrigger(string name)
		{
			trigger = name;
		}

		public void SetBool(string name, bool value)
		{
			(bools ??= new Dictionary<string, bool>())[name] = value;
		}

		public bool GetBool(string name)
		{
			return bools != null && bools.GetValueOrDefault(name);
		}

		public void Play(string stateName)
		{
			state = stateName;
		}

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
		{
			return new AnimatorStateInfo { state = state };
		}
	}

	public class SpriteRenderer : Behaviour {

		public bool flipX;
		int order;

		/// <summary>
		/// Held in the engine's 16-bit range: larger values are clamped.
		/// </summary>
		public int sortingOrder {
			get { return order; }
			set { order = Math.Clamp(value, short.MinValue, short.MaxValue); }
		}
	}

	public class AudioClip : Object {
	}

	public class AudioSource : Behaviour {

		public void PlayOneShot(AudioClip clip)
		{
			Console.WriteLine("sound: " + clip.name);
		}
	}

	public class ExecuteInEditMode : Attribute {
	}

	public class RequireComponent : Attribute {

		public RequireComponent(Type type)
		{
		}
	}
}

namespace UnityEngine.UI {

	public class Image : Behaviour {

		public float fillAmount = 1;
	}
}

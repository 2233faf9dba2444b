// Stand-in for the Unity engine: objects, components and transforms, as the scripts in src/ use them.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {

#pragma warning disable 660, 661
	public class Object {

		public string name;
		internal bool destroyed;

		// False when null or destroyed, as the engine compares its objects.
		public static implicit operator bool(Object o)
		{
			return !ReferenceEquals(o, null) && !o.destroyed;
		}

		public static bool operator ==(Object a, Object b)
		{
			bool x = a, y = b;
			return (x || y) ? ReferenceEquals(a, b) : true;
		}

		public static bool operator !=(Object a, Object b)
		{
			return !(a == b);
		}

		internal Object Copy()
		{
			return (Object)MemberwiseClone();
		}

		public static void Destroy(Object obj)
		{
			Application.doomed.Add((GameObject)obj);
		}

		public static void DestroyObject(Object obj)
		{
			Destroy(obj);
		}

		/// <summary>
		/// Clones the object with its children and components, points references inside the clone at
		/// the cloned parts, places it and puts it in play.
		/// </summary>
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			GameObject clone = ((GameObject)original).Clone(null, map);
			foreach (Object part in map.Values)
				for (Type t = part.GetType(); t != typeof(Object); t = t.BaseType)
					foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if (f.GetValue(part) is Object v && map.TryGetValue(v, out Object c))
							f.SetValue(part, c);
			clone.transform.position = position;
			Application.Enter(map.Values.OfType<GameObject>().ToList());
			return clone;
		}
	}

	public class Component : Object {

		public GameObject gameObject;

		public Transform transform
		{
			get { return gameObject.transform; }
		}

		public string tag
		{
			get { return gameObject.tag; }
		}

		public T GetComponent<T>()
		{
			return gameObject.GetComponent<T>();
		}

		public T[] GetComponents<T>()
		{
			return gameObject.components.OfType<T>().ToArray();
		}

		public T GetComponentInChildren<T>()
		{
			return gameObject.GetComponentInChildren<T>();
		}

		public T[] GetComponentsInChildren<T>()
		{
			return gameObject.Tree().SelectMany(g => g.components).OfType<T>().ToArray();
		}

		// Messages are found by name, public or private, as the engine finds them.
		internal void Call(string method)
		{
			MethodInfo m = GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
			if (m != null)
				m.Invoke(this, BindingFlags.DoNotWrapExceptions, null, null, null);
		}
	}

	public class Behaviour : Component {

		bool on = true;

		public bool enabled
		{
			get { return on; }
			set
			{
				if (on == value)
					return;
				on = value;
				if (gameObject.inPlay)
					Call(value ? "OnEnable" : "OnDisable");
			}
		}
	}

	public class MonoBehaviour : Behaviour {

		internal bool started;

		/// <summary>
		/// Calls the named method after the delay in game time, even while disabled.
		/// </summary>
		public void Invoke(string methodName, float time)
		{
			Application.invokes.Add((this, methodName, Application.time + time));
		}

		/// <summary>
		/// True while a call of the named method waits for its time.
		/// </summary>
		public bool IsInvoking(string methodName)
		{
			return Application.invokes.Exists(i => i.behaviour == this && i.method == methodName);
		}
	}

	public class GameObject : Object {

		public string tag = "Untagged";
		// A prefab never enters play itself; Instantiate puts its clones in play.
		public bool prefab;
		public Transform transform;
		internal bool active = true;
		internal bool inPlay;
		internal List<Component> components = new List<Component>();

		/// <summary>
		/// Built by the host's scene builder; enters play when the builder returns.
		/// </summary>
		public GameObject(string name, GameObject parent = null)
		{
			this.name = name;
			transform = AddComponent<Transform>();
			if (parent)
			{
				transform.parent = parent.transform;
				parent.transform.children.Add(transform);
			}
			Application.built.Add(this);
		}

		public T AddComponent<T>() where T : Component, new()
		{
			T c = new T();
			c.gameObject = this;
			components.Add(c);
			return c;
		}

		public bool activeInHierarchy
		{
			get { return active && (!transform.parent || transform.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive(bool value)
		{
			active = value;
		}

		public T GetComponent<T>()
		{
			return components.OfType<T>().FirstOrDefault();
		}

		public T GetComponentInChildren<T>()
		{
			return Tree().SelectMany(g => g.components).OfType<T>().FirstOrDefault();
		}

		public static GameObject FindGameObjectWithTag(string tag)
		{
			return Application.objects.FirstOrDefault(g => g.tag == tag && g.activeInHierarchy);
		}

		/// <summary>
		/// Calls the named method on each behaviour of this object that has one.
		/// </summary>
		public void SendMessage(string methodName)
		{
			foreach (MonoBehaviour b in components.OfType<MonoBehaviour>().ToList())
				b.Call(methodName);
		}

		internal IEnumerable<GameObject> Tree()
		{
			yield return this;
			foreach (Transform child in transform.children)
				foreach (GameObject g in child.gameObject.Tree())
					yield return g;
		}

		internal GameObject Root()
		{
			return transform.parent ? transform.parent.gameObject.Root() : this;
		}

		internal GameObject Clone(Transform parent, Dictionary<Object, Object> map)
		{
			GameObject c = (GameObject)Copy();
			c.prefab = false;
			c.components = new List<Component>();
			map[this] = c;
			foreach (Component k in components)
			{
				Component kc = (Component)k.Copy();
				kc.gameObject = c;
				c.components.Add(kc);
				map[k] = kc;
			}
			c.transform = (Transform)map[transform];
			c.transform.parent = parent;
			c.transform.children = transform.children.Select(t => t.gameObject.Clone(c.transform, map).transform).ToList();
			return c;
		}
	}

	public class Transform : Component {

		public Transform parent { get; internal set; }
		internal List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Vector3 localScale = new Vector3(1, 1, 1);

		// A child's offset is stretched or mirrored by the scale of its parents.
		public Vector3 position
		{
			get { return parent ? parent.position + parent.Scale(localPosition, false) : localPosition; }
			set { localPosition = parent ? parent.Scale(value - parent.position, true) : value; }
		}

		Vector3 Scale(Vector3 v, bool inverse)
		{
			for (Transform t = this; t; t = t.parent)
			{
				Vector3 s = t.localScale;
				v = inverse ? new Vector3(v.x / s.x, v.y / s.y, v.z / s.z) : new Vector3(v.x * s.x, v.y * s.y, v.z * s.z);
			}
			return v;
		}
	}
}

// Stand-in for the Unity engine: the frame loop that the host steps, scene loads, time, input and logging.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {

	public static class Application {

		// Scene builders that the host registers under the indexes that the scripts load.
		public static Dictionary<int, Action> scenes = new Dictionary<int, Action>();
		public static int loadedLevel = -1;
		public static bool quitting;
		// Every object in play, in the order it entered.
		public static List<GameObject> objects = new List<GameObject>();
		internal static List<GameObject> built = new List<GameObject>();
		internal static List<GameObject> doomed = new List<GameObject>();
		internal static List<(MonoBehaviour behaviour, string method, double at)> invokes = new List<(MonoBehaviour, string, double)>();
		internal static double time;
		static int level = -1;

		public static void LoadLevel(int index)
		{
			level = index;
		}

		public static void Quit()
		{
			quitting = true;
			Console.WriteLine("quit");
		}

		internal static IEnumerable<T> Live<T>()
		{
			foreach (GameObject g in objects.ToList())
				foreach (T c in g.components.OfType<T>())
					if (g.inPlay && g.activeInHierarchy)
						yield return c;
		}

		internal static void Enter(List<GameObject> list)
		{
			foreach (GameObject g in list)
			{
				g.inPlay = true;
				objects.Add(g);
			}
			foreach (GameObject g in list)
				foreach (MonoBehaviour b in g.components.OfType<MonoBehaviour>().ToList())
					b.Call("Awake");
		}

		/// <summary>
		/// One frame: Start where due, Update, due invokes, rigidbodies moved by their velocity, then
		/// the end of the frame.
		/// </summary>
		public static void Frame()
		{
			time += Time.deltaTime;
			foreach (MonoBehaviour b in Live<MonoBehaviour>())
				if (b.enabled && !b.started)
				{
					b.started = true;
					b.Call("Start");
				}
			foreach (MonoBehaviour b in Live<MonoBehaviour>())
				if (b.enabled && b.started)
					b.Call("Update");
			var due = invokes.Where(i => i.at <= time + 1e-4).ToList();
			invokes.RemoveAll(due.Contains);
			foreach (var i in due)
				if (i.behaviour)
					i.behaviour.Call(i.method);
			foreach (Rigidbody2D r in Live<Rigidbody2D>())
				if (!r.isKinematic)
					r.transform.position += new Vector3(r.velocity.x, r.velocity.y, 0) * Time.deltaTime;
			EndOfFrame();
		}

		/// <summary>
		/// Takes destroyed objects out of play, then loads the scene asked for, if any.
		/// </summary>
		public static void EndOfFrame()
		{
			doomed.ForEach(Remove);
			doomed.Clear();
			if (level < 0)
				return;
			Console.WriteLine("load: scene " + level);
			objects.ToList().ForEach(Remove);
			invokes.Clear();
			loadedLevel = level;
			level = -1;
			built.Clear();
			scenes[loadedLevel]();
			Enter(built.Where(g => !g.Root().prefab).ToList());
		}

		static void Remove(GameObject g)
		{
			foreach (GameObject d in g.Tree().ToList())
			{
				d.destroyed = true;
				d.inPlay = false;
				objects.Remove(d);
				d.components.ForEach(c => c.destroyed = true);
			}
			if (g.transform.parent)
				g.transform.parent.children.Remove(g.transform);
		}
	}

	public static class Time {

		// The host's fixed step.
		public static float deltaTime = 0.02f;
	}

	public enum KeyCode { F, I, KeypadEnter, Escape }

	public static class Input {

		// What the host set for this frame: axes held, buttons and keys down.
		public static Dictionary<string, float> axes = new Dictionary<string, float>();
		public static HashSet<string> down = new HashSet<string>();

		public static float GetAxis(string axisName)
		{
			return axes.TryGetValue(axisName, out float v) ? v : 0;
		}

		public static bool GetButtonDown(string buttonName)
		{
			return down.Contains(buttonName);
		}

		public static bool GetKeyDown(KeyCode key)
		{
			return down.Contains(key.ToString());
		}
	}

	public static class Screen {

		public static int width = 1920;
		public static int height = 1080;
	}

	public static class Debug {

		public static void Log(object message)
		{
			Console.WriteLine(message);
		}
	}

	public static class Random {

		// Seeded, so that a run of the host repeats.
		static System.Random generator = new System.Random(1);

		public static int Range(int min, int max)
		{
			return generator.Next(min, max);
		}
	}

	public static class Mathf {

		public static float Abs(float f)
		{
			return Math.Abs(f);
		}

		public static float Min(float a, float b)
		{
			return Math.Min(a, b);
		}

		public static float Max(float a, float b)
		{
			return Math.Max(a, b);
		}

		public static float Lerp(float a, float b, float t)
		{
			return a + (b - a) * Math.Clamp(t, 0, 1);
		}
	}
}

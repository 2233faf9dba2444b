using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The host: loads scene 0, runs one line of typed input at a time and prints what the frames left.
/// A line is an optional count of frames, then words: Axis=value holds an axis for those frames, !Method
/// fires an animation event, Name:state plays a state on that object's animator, and any other word
/// presses that button or key on the first frame.
/// </summary>
class Program {

	static void Main()
	{
		Scenes.Register();
		Application.LoadLevel(0);
		Application.EndOfFrame();
		int frame = 0;
		string line;
		while (!Application.quitting && (line = Console.ReadLine()) != null)
		{
			string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
			int count = 1;
			if (words.Length > 0 && int.TryParse(words[0], out count))
				words = words.Skip(1).ToArray();
			else
				count = 1;
			Input.axes.Clear();
			foreach (string word in words)
				Apply(word);
			for (int i = 0; i < count && !Application.quitting; i++, frame++)
			{
				Application.Frame();
				Input.down.Clear();
			}
			Print(frame);
		}
	}

	static void Apply(string word)
	{
		string[] axis = word.Split('=');
		string[] state = word.Split(':');
		if (axis.Length == 2)
			Input.axes[axis[0]] = float.Parse(axis[1], CultureInfo.InvariantCulture);
		else if (word[0] == '!')
			Application.objects.ToList().ForEach(g => g.SendMessage(word.Substring(1)));
		else if (state.Length == 2)
			Application.objects.FirstOrDefault(g => g.name == state[0])?.GetComponent<Animator>()?.Play(state[1]);
		else
			Input.down.Add(word);
	}

	static string Text(string format, params object[] args)
	{
		return string.Format(CultureInfo.InvariantCulture, format, args);
	}

	static void Print(int frame)
	{
		Console.WriteLine(Text("frame {0} scene {1}", frame, Application.loadedLevel));
		foreach (GameObject g in Application.objects)
		{
			Vector3 p = g.transform.position;
			string line = Text("  {0} ({1:F2}, {2:F2}, {3:F2})", g.name, p.x, p.y, p.z);
			if (g.transform.localScale.x < 0)
				line += " mirrored";
			if (!g.activeInHierarchy)
				line += " inactive";
			PlayerController player = g.GetComponent<PlayerController>();
			if (player)
				line += Text(" mEnergy={0:F2} bar={1:F2}", player.mEnergy, player.energyProgresbar.fillAmount);
			TotenController totem = g.GetComponent<TotenController>();
			if (totem)
				line += Text(" mEnergy={0:F2}", totem.mEnergy);
			NpcController npc = g.GetComponent<NpcController>();
			if (npc)
				line += Text(" energy={0:F2} state={1}", npc.energy, g.GetComponent<StateMachine>().CurrentState.GetType().Name);
			Camera camera = g.GetComponent<Camera>();
			if (camera)
				line += Text(" size={0:F2}", camera.orthographicSize);
			Image image = g.GetComponent<Image>();
			if (image)
				line += Text(" fill={0:F2}", image.fillAmount);
			Animator animator = g.GetComponent<Animator>();
			if (animator)
				line += Text(" trigger={0} Run={1} animator={2}", animator.trigger, animator.GetBool("Run"), animator.enabled ? "on" : "off");
			SpriteRenderer sprite = g.GetComponent<SpriteRenderer>();
			if (sprite)
				line += Text(" order={0} sprite={1}", sprite.sortingOrder, sprite.enabled ? "shown" : "hidden");
			Console.WriteLine(line);
		}
	}
}

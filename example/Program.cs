// The one program: does the engine's part. It registers the scenes, loads "Tutorial" first, reads typed
// commands from standard input and after each prints what a player sees and hears.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
	public static void Main()
	{
		Scenes.Register();
		PlayerPrefs.Open("game.prefs");
		SceneManager.LoadScene("Tutorial");
		Engine.Frame();
		Console.WriteLine(Screen());
		for (string line; !Engine.quitRequested && (line = Console.ReadLine()) != null;)
		{
			string[] words = line.Trim().Split(' ', 2);
			try
			{
				Console.WriteLine(Do(words[0], words.Length > 1 ? words[1] : "") ?? Screen());
			}
			catch (FormatException)
			{
				Console.WriteLine("? " + line);
			}
		}
		if (Engine.quitRequested)
		{
			Console.WriteLine("The game quit.");
		}
	}

	static float Number(string text)
	{
		return float.Parse(text, CultureInfo.InvariantCulture);
	}

	// Runs one command; returns a message instead of the screen where nothing was done.
	public static string Do(string command, string rest)
	{
		string[] args = rest.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		switch (command)
		{
			case "wait":
				Engine.Run(Number(rest));
				return null;
			case "key":
				Input.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), rest));
				Engine.Frame();
				return null;
			case "drag":
				Input.SetButton(true);
				Engine.Frame();
				Input.MovePointer(Input.mousePosition + new Vector3(Number(args[0]), Number(args[1]), 0));
				Engine.Frame();
				Input.SetButton(false);
				Engine.Frame();
				return null;
			case "click":
				float x, y;
				if (args.Length == 2 && float.TryParse(args[0], NumberStyles.Float, CultureInfo.InvariantCulture, out x)
					&& float.TryParse(args[1], NumberStyles.Float, CultureInfo.InvariantCulture, out y))
				{
					return Click(new Vector3(x, y, 0));
				}
				return Click(rest);
		}
		return "Commands: wait S | key Escape | drag DX DY | click NAME | click X Y";
	}

	// A UI button by its object's name, pressed only if active and enabled; any other object where the camera shows it.
	static string Click(string name)
	{
		GameObject target = Engine.Objects.FirstOrDefault(o => o.name == name);
		if (target == null)
		{
			return "Nothing called " + name + " is shown.";
		}
		Button button = target.GetComponent<Button>();
		if (button != null)
		{
			if (!button.enabled)
			{
				return name + " can't be pressed now.";
			}
			button.onClick.Invoke();
			Engine.Frame();
			return null;
		}
		if (Camera.main == null)
		{
			return name + " can't be clicked.";
		}
		return Click(Camera.main.WorldToScreenPoint(target.transform.position));
	}

	static string Click(Vector3 at)
	{
		Input.MovePointer(new Vector3(at.x, at.y, 0));
		Engine.Frame();
		Input.SetButton(true);
		Engine.Frame();
		Input.SetButton(false);
		Engine.Frame();
		return null;
	}

	// The animator flags that light a menu button, the ring and the score.
	static readonly string[] Flags = { "NewGame", "Best_Off", "Exit", "RingScale", "ScoreFlash" };

	public static string Screen()
	{
		var shown = Engine.Objects.ToList();
		string Names<T>(Func<T, bool> visible, Func<T, string> show) where T : Component
		{
			return string.Join(", ", shown.SelectMany(o => o.GetComponents<T>()).Where(visible).Select(show));
		}
		return string.Join(Environment.NewLine, new[]
		{
			"== " + SceneManager.GetActiveScene().name + " (" + Engine.frame + ") ==",
			"texts: " + Names<Text>(t => t.enabled && t.text != "", t => t.name + " \"" + t.text + "\""),
			"buttons: " + Names<Button>(b => b.enabled, b => b.name),
			"images: " + Names<Image>(i => i.enabled, i => i.name),
			"lit: " + Names<Animator>(a => Flags.Any(a.GetBool), a => a.name),
			"effects: " + Names<ParticleSystem>(p => p.isPlaying, p => p.name),
			"sounds: " + Names<AudioSource>(a => a.isPlaying, a => a.playing.name + (a.mute ? " (muted)" : "")),
			"objects: " + Names<Transform>(t => t.tag.StartsWith("player") || t.parent == null && new[] { "Hand", "Spot", "Ring" }.Contains(t.name),
				t => t.name + " at " + t.position + " turned " + t.rotation.eulerAngles),
		});
	}
}

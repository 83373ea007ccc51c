// Plays the engine: loads the scene named by the argument ("Title" by default), then reads lines
// from standard input. "N KEY..." runs N frames of 1/60 s holding those keys (KeyCode names, or
// Pad.Command, Pad.Action1 ... for the pad); "send OBJECT METHOD [INT]" sends a message, as an
// animation event would. After each line it prints the scene's state.
using System;
using System.Collections.Generic;
using System.Linq;
using InControl;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Runs the engine from standard input: each line steps frames with held keys or sends a message,
/// and the scene's state is printed after it.
/// </summary>
public static class Program
{
	public static void Main(string[] args)
	{
		// Setup has to come before the first load: it makes Scenes.Build the scene builder and
		// creates the SoundManager whose AudioSources Print reads.
		Scenes.Setup();
		SceneManager.LoadScene(args.Length > 0 ? args[0] : "Title");
		Print();
		string line;
		while((line = Console.ReadLine()) != null)
		{
			// RemoveEmptyEntries lets any run of spaces separate words; a blank line yields no
			// words and is reported as not taken.
			string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
			// A send needs at least an object and a method; "send X" alone falls through and, as
			// "send" is no number, is rejected.
			if(words.Length >= 3 && words[0] == "send")
				Send(words);
			else if(words.Length >= 1 && int.TryParse(words[0], out int frames))
				Run(frames, words.Skip(1));
			else
				Console.WriteLine("cannot take: " + line);
			Print();
		}
	}

	static void Run(int frames, IEnumerable<string> names)
	{
		List<KeyCode> keys = new List<KeyCode>();
		List<InputControlType> controls = new List<InputControlType>();
		foreach(string name in names)
		{
			if(name.StartsWith("Pad.") && Enum.TryParse(name.Substring(4), out InputControlType control))
				controls.Add(control);
			else if(Enum.TryParse(name, out KeyCode key))
				keys.Add(key);
			else
			{
				Console.WriteLine("unknown key: " + name);
				// One bad name drops the whole line before any holds change or any frame runs.
				return;
			}
		}
		Input.Hold(keys);
		// Hold sets every control of the active device, pressing those listed and releasing the
		// rest, so each line names the full set.
		InputManager.ActiveDevice.Hold(controls);
		// Each frame is 1/60 s, so 60 covers one second; a count of zero or less steps nothing,
		// though the holds above still apply.
		for(int i = 0; i < frames; i++)
			Engine.Step(1f / 60f);
	}

	static void Send(string[] words)
	{
		GameObject target = GameObject.Find(words[1]);
		if(target == null)
		{
			Console.WriteLine("no object: " + words[1]);
			return;
		}
		try
		{
			// A fourth word is parsed as an int and passed as the message's argument, like an
			// animation event's int parameter; a word that is no number throws, and the catch
			// below reports it instead of ending the loop.
			target.SendMessage(words[2], words.Length > 3 ? int.Parse(words[3]) : null);
		}
		catch(Exception e)
		{
			Console.WriteLine(words[2] + " failed: " + e.Message);
		}
	}

	static void Print()
	{
		AudioSource[] sources = SoundManager.instance.GetComponentsInChildren<AudioSource>();
		string music = string.Join(",", sources.Where(s => s.isPlaying).Select(s => s.name));
		string sounds = string.Concat(sources.Where(s => s.oneShotCount > 0).Select(s => $" {s.name} played {s.oneShotCount}x"));
		Console.WriteLine($"t={Time.time:F2} scene={SceneManager.GetActiveScene().name} music={music}{sounds}");
		// Only root objects get a line; Describe folds each child's components into its root's
		// line.
		foreach(GameObject go in SceneManager.GetActiveScene().GetRootGameObjects())
			Console.WriteLine("  " + Describe(go));
	}

	static string Describe(GameObject go)
	{
		List<string> parts = new List<string> { go.name, "at " + go.transform.position };
		if(go.transform.localScale != Vector3.one)
			parts.Add("scale " + go.transform.localScale);
		if(!go.activeSelf)
			parts.Add("inactive");
		if(go.transform.localRotation.eulerAngles != Vector3.zero)
			parts.Add("rotation " + go.transform.localRotation.eulerAngles);
		foreach(Component c in go.GetComponentsInChildren<Component>())
		{
			// Each component is matched to the first case its type fits; for a Princess, every
			// true public field named can... is listed without the prefix, so canAttack and
			// canDash give "can Attack,Dash".
			if(c is Animator animator)
				parts.Add(animator.name + " plays " + animator.currentState + (animator.transform.localScale != Vector3.one ? " scale " + animator.transform.localScale : ""));
			else if(c is Health health)
				parts.Add($"health {health.health}/{health.maxHealth}" + (health.healthSlider != null ? " slider " + health.healthSlider.value : ""));
			else if(c is Princess princess)
				parts.Add("can " + string.Join(",", typeof(Princess).GetFields().Where(f => f.Name.StartsWith("can") && (bool)f.GetValue(princess)).Select(f => f.Name.Substring(3))));
			else if(c is SpriteRenderer renderer && renderer.sprite != null)
				parts.Add(renderer.name + " shows " + renderer.sprite.name);
			else if(c is Image image)
				parts.Add("shows " + image.sprite?.name);
			else if(c is Slider slider)
				parts.Add("value " + slider.value);
			else if(c is Rigidbody2D body)
				parts.Add("velocity " + body.velocity);
			else if(c is LineRenderer line)
				parts.Add("line " + string.Join(" ", Enumerable.Range(0, line.positionCount).Select(line.GetPosition)) + $" alpha {line.startColor.a:F2}");
		}
		return string.Join(" | ", parts);
	}
}

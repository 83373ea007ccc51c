using System.Linq;
using InControl;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// The engine stand-in is global: every test loads a scene as the example builds it, then steps
// frames holding keys and pad controls.
public static class World
{
	public static readonly InputDevice pad = InputManager.ActiveDevice;

	static World()
	{
		Scenes.Setup();
	}

	public static string scene => SceneManager.GetActiveScene().name;

	// Loads the scene with the device picked at the title, runs its first frame and returns the Player.
	public static GameObject Load(string name, InputDevice device = null)
	{
		Random.InitState(1);
		InputManager.ActiveDevice = pad;
		TitleScreen.selectedDevice = device;
		SceneManager.LoadScene(name);
		Run(1);
		return GameObject.Find("Player");
	}

	// Runs frames holding the KeyCodes and the pad's InputControlTypes given.
	public static void Run(int frames, params object[] held)
	{
		Input.Hold(held.OfType<KeyCode>());
		pad.Hold(held.OfType<InputControlType>());
		for(int i = 0; i < frames; i++)
			Engine.Step(1f / 60f);
	}

	public static void Send(string path, string method, object value = null) => GameObject.Find(path).SendMessage(method, value);

	public static string State(GameObject go) => go.GetComponentInChildren<Animator>().currentState;

	public static AudioSource Sound(string name) => SoundManager.instance.GetComponentsInChildren<AudioSource>().Single(s => s.name == name);
}

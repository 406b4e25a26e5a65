// The start: plays Unity's part with the stand-in engine, reading a player's actions from standard input, one a line.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using Invector.CharacterController;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public static class Program
{
	/// <summary>
	/// One frame's length; "wait" turns seconds into frames at 60 a second, so "wait 1.5" runs 90
	/// frames of this length.
	/// </summary>
	const float FrameLength = 1 / 60f;

	public static void Main(string[] args)
	{
		Scenes.Register();
		// The first argument picks the level saved as CurrentLevel, which GamePlay and LevelManger
		// read later; with no argument it is 1.
		PlayerPrefs.SetInt("CurrentLevel", args.Length > 0 ? int.Parse(args[0]) : 1);
		SceneManager.LoadScene(0);
		// LoadScene only records the index, and SceneManager builds the scene at the end of a
		// frame, so this frame builds MainMenu before any input is read.
		Host.Frame(FrameLength);
		string line;
		// Input ends at end of stream or once Application.Quit clears isPlaying, for example after
		// "key Escape" in the menu.
		while (Application.isPlaying && (line = Console.ReadLine()) != null)
		{
			Act(line);
			// After each action, prints the active scene's name and everything active under the
			// first live Canvas.
			Console.WriteLine("[" + SceneManager.GetActiveScene().name + "]" + Shown(GameObject.Find("Canvas").transform));
		}
	}

	/// <summary>
	/// Takes one action, then runs one frame.
	/// </summary>
	public static void Act(string line)
	{
		string[] words = line.Split(' ');
		KeyCode[] keys = { };
		switch (words[0])
		{
			case "wait":
				// Frames are rounded from seconds: "wait 0.1" runs 6, and "wait 0" runs none;
				// either way the frame at the end of Act adds one more.
				for (int i = (int)Math.Round(Number(words[1]) * 60); i > 0; i--)
				{
					Host.Frame(FrameLength);
				}
				break;
			case "slide":
				GameObject.Find(words[1]).GetComponent<Slider>().value = Number(words[2]);
				break;
			case "kill":
				GameObject enemy = GameObject.FindGameObjectWithTag("Enemy");
				// The death check runs first because Destroy only queues the enemy for removal at
				// the end of the next frame.
				enemy.GetComponent<CheckDead>().OnDeadCheck();
				Object.Destroy(enemy);
				break;
			case "hit":
				vThirdPersonMotor player = (vThirdPersonMotor)Object.FindObjectOfType(typeof(vThirdPersonMotor));
				player.currentHealth -= Number(words[1]);
				Scenes.HitEffect(player.transform.position);
				break;
			case "key":
				// The key is held only during the closing frame, since Host.Frame clears the held
				// keys at its end.
				keys = new[] { Enum.Parse<KeyCode>(words[1]) };
				break;
			default:
				// Any other word is "Type.Method", as in "GamePlay.LevelUP 1": the type comes from
				// the game's assembly, it is called on the first live component of that type, and
				// every parameter gets the second word converted to its type; methods with no
				// parameters ignore it.
				string[] call = words[0].Split('.');
				Type type = typeof(GamePlay).Assembly.GetType(call[0]);
				MethodInfo method = type.GetMethod(call[1]);
				method.Invoke(Object.FindObjectOfType(type), method.GetParameters().Select(p => Convert.ChangeType(words[1], p.ParameterType, CultureInfo.InvariantCulture)).ToArray());
				break;
		}
		// Every action ends with exactly one frame.
		Host.Frame(FrameLength, keys);
	}

	static float Number(string word)
	{
		return float.Parse(word, CultureInfo.InvariantCulture);
	}

	/// <summary>
	/// Each active object under parent, with its text, slider value or fill.
	/// </summary>
	static string Shown(Transform parent)
	{
		string shown = "";
		foreach (Transform child in parent)
		{
			if (child.gameObject.activeSelf)
			{
				Text text = child.GetComponent<Text>();
				Slider slider = child.GetComponent<Slider>();
				Image image = child.GetComponent<Image>();
				// Shows text if the object has it, else the slider value, else the image fill to
				// two decimals; children follow their parent, so the nesting reads left to right.
				shown += " | " + child.gameObject.name + (text ? ": " + text.text : slider ? ": " + slider.value : image ? ": " + image.fillAmount.ToString("0.00") : "") + Shown(child);
			}
		}
		return shown;
	}
}

// Stand-in for the Unity engine: the members the game's scripts call, and Host, the loop that runs frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public static class Host
	{
		internal static List<GameObject> objects = new();
		internal static List<(MonoBehaviour owner, IEnumerator routine, float due)> routines = new();
		internal static List<(GameObject item, float due)> doomed = new();
		internal static KeyCode[] keys = { };

		internal static IEnumerable<GameObject> Live => objects.Where(g => g.activeInHierarchy);
		internal static IEnumerable<Component> LiveComponents => Live.SelectMany(g => g.comps);

		public static void Frame(float seconds, params KeyCode[] held)
		{
			keys = held;
			Time.deltaTime = seconds * Time.timeScale;
			Time.time += Time.deltaTime;
			var live = LiveComponents.OfType<MonoBehaviour>().Where(b => b.enabled).ToList();
			foreach (var b in live.Where(b => !b.started))
			{
				b.started = true;
				b.Send("Start");
			}
			// FixedUpdate runs exactly once per frame here, just before Update, whatever the frame
			// length; Unity runs it on its own fixed step, zero or more times a frame.
			live.ForEach(b => b.Send("FixedUpdate"));
			live.ForEach(b => b.Send("Update"));
			foreach (var r in routines.Where(r => r.due <= Time.time).ToList())
			{
				routines.Remove(r);
				if (r.owner)
				{
					Step(r.owner, r.routine);
				}
			}
			foreach (var d in doomed.Where(d => d.due <= Time.time).ToList())
			{
				doomed.Remove(d);
				d.item.Kill();
			}
			objects.RemoveAll(g => g.destroyed);
			keys = new KeyCode[0];
			SceneManager.Load();
		}

		internal static void Step(MonoBehaviour owner, IEnumerator routine)
		{
			if (routine.MoveNext())
			{
				routines.Add((owner, routine, Time.time + ((routine.Current as WaitForSeconds)?.seconds ?? 0)));
			}
		}
	}

	public class Object
	{
		public string name;
		internal bool destroyed;

		public static implicit operator bool(Object o) => o != null && !o.destroyed;

		public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
		{
			GameObject copy = original.Copy();
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			copy.Wake();
			return copy;
		}

		public static void Destroy(GameObject item, float delay = 0) => Host.doomed.Add((item, Time.time + delay));

		public static Object FindObjectOfType(Type type) => Host.LiveComponents.FirstOrDefault(type.IsInstanceOfType);
	}

	public class GameObject : Object
	{
		public string tag = "Untagged";
		bool active = true;
		internal List<Component> comps = new();

		public GameObject(string name)
		{
			this.name = name;
			AddComponent<Transform>();
			Host.objects.Add(this);
		}

		public Transform transform => (Transform)comps[0];
		public bool activeSelf => active;
		public bool activeInHierarchy => active && (!transform.parent || transform.parent.gameObject.activeInHierarchy);

		public void SetActive(bool value)
		{
			active = value;
			Wake();
		}

		public T AddComponent<T>() where T : Component, new()
		{
			T c = new T { go = this };
			foreach (FieldInfo f in typeof(T).GetFields().Where(f => f.FieldType == typeof(UnityEvent)))
			{
				f.SetValue(c, f.GetValue(c) ?? new UnityEvent());
			}
			comps.Add(c);
			if (activeInHierarchy)
			{
				c.Wake();
			}
			return c;
		}

		public T GetComponent<T>() => comps.OfType<T>().FirstOrDefault();

		public T GetComponentInChildren<T>()
		{
			T c = activeInHierarchy ? GetComponent<T>() : default;
			foreach (Transform t in transform)
			{
				c = c != null ? c : t.gameObject.GetComponentInChildren<T>();
			}
			return c;
		}

		public bool CompareTag(string value) => tag == value;

		public static GameObject Find(string name) => Host.Live.FirstOrDefault(g => g.name == name);
		public static GameObject FindGameObjectWithTag(string value) => Host.Live.FirstOrDefault(g => g.tag == value);
		public static GameObject[] FindGameObjectsWithTag(string value) => Host.Live.Where(g => g.tag == value).ToArray();

		internal void Wake()
		{
			if (activeInHierarchy)
			{
				comps.ToList().ForEach(c => c.Wake());
				transform.kids.ToList().ForEach(t => t.gameObject.Wake());
			}
		}

		internal void Kill()
		{
			destroyed = true;
			comps.ForEach(c => c.destroyed = true);
			transform.kids.ForEach(t => t.gameObject.Kill());
		}

		internal GameObject Copy()
		{
			GameObject copy = new GameObject(name) { tag = tag, active = active };
			copy.comps.AddRange(comps.Skip(1).Select(c => c.Clone(copy)));
			foreach (Transform t in transform)
			{
				t.gameObject.Copy().transform.parent = copy.transform;
			}
			return copy;
		}
	}

	public class Component : Object
	{
		internal GameObject go;
		internal bool awoken, started;

		public GameObject gameObject => go;
		public Transform transform => go.transform;
		public T GetComponent<T>() => go.GetComponent<T>();

		public T GetComponentInParent<T>()
		{
			T c = GetComponent<T>();
			return c != null || !transform.parent ? c : transform.parent.GetComponentInParent<T>();
		}

		internal void Send(string message) => GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(this, BindingFlags.DoNotWrapExceptions, null, null, null);

		internal void Wake()
		{
			if (!awoken)
			{
				awoken = true;
				Send("Awake");
			}
		}

		internal Component Clone(GameObject owner)
		{
			Component c = (Component)MemberwiseClone();
			c.go = owner;
			c.awoken = c.started = false;
			return c;
		}
	}

	public class Transform : Component, IEnumerable
	{
		/// <summary>
		/// Positions are plain values here: moving a parent does not move its children, unlike
		/// Unity's transforms.
		/// </summary>
		public Vector3 position;
		public Quaternion rotation;
		public Vector3 forward = new Vector3(0, 0, 1);
		Transform up;
		internal List<Transform> kids = new();

		public Transform parent
		{
			get => up;
			set
			{
				up?.kids.Remove(this);
				up = value;
				value?.kids.Add(this);
			}
		}

		public IEnumerator GetEnumerator() => kids.GetEnumerator();
	}

	public class RectTransform : Transform
	{
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		public void StartCoroutine(IEnumerator routine) => Host.Step(this, routine);
		public void Invoke(string methodName, float time) => StartCoroutine(Call(methodName, time));
		public static void print(object message) => Debug.Log(message);

		IEnumerator Call(string methodName, float time)
		{
			yield return new WaitForSeconds(time);
			Send(methodName);
		}
	}

	public class ScriptableObject : Object
	{
	}

	public class WaitForSeconds
	{
		internal float seconds;
		public WaitForSeconds(float seconds) => this.seconds = seconds;
	}

	public class AsyncOperation
	{
		public bool allowSceneActivation;
		internal int scene;
	}

	public struct Vector3
	{
		public float x, y, z;

		public Vector3(float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static float Dot(Vector3 a, Vector3 b) => a.x * b.x + a.y * b.y + a.z * b.z;
	}

	public struct Quaternion
	{
	}

	public static class Mathf
	{
		public static float Floor(float f) => MathF.Floor(f);
		public static float Clamp01(float value) => Math.Clamp(value, 0, 1);
		public static float Lerp(float a, float b, float t) => a + (b - a) * Clamp01(t);
	}

	public static class Random
	{
		static System.Random random = new System.Random();
		public static float Range(float min, float max) => min + (max - min) * random.Next(16777217) / 16777216f;
		public static int Range(int min, int max) => random.Next(min, max);
	}

	public static class Time
	{
		public static float time, deltaTime, timeScale = 1;
	}

	public static class Application
	{
		public static int targetFrameRate;
		public static bool isPlaying = true;
		/// <summary>
		/// OpenURL only logs the address here, and Quit clears isPlaying, which in Unity is
		/// read-only and not changed by Quit.
		/// </summary>
		public static void OpenURL(string url) => Debug.Log("OpenURL " + url);
		public static void Quit() => isPlaying = false;
	}

	public enum ScreenOrientation
	{
		LandscapeLeft = 3
	}

	public static class Screen
	{
		public static ScreenOrientation orientation;
	}

	public enum KeyCode
	{
		Escape = 27
	}

	public static class Input
	{
		public static bool GetKey(KeyCode key) => Host.keys.Contains(key);
	}

	public static class PlayerPrefs
	{
		static Dictionary<string, int> ints = new();
		public static void SetInt(string key, int value) => ints[key] = value;
		public static int GetInt(string key) => ints.GetValueOrDefault(key);
		public static void DeleteAll() => ints.Clear();
	}

	public static class Debug
	{
		public static void Log(object message) => Console.WriteLine(message);
	}

	public static class Resources
	{
		static Dictionary<string, Object> loaded = new();

		public static Object Load(string path, Type type)
		{
			// Unlike Unity, which loads built assets, this reads a text file of "field: value"
			// lines into a new object of the given type, once per path.
			string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".asset");
			if (!loaded.ContainsKey(path) && File.Exists(file))
			{
				loaded[path] = (Object)Activator.CreateInstance(type);
				foreach (string[] pair in File.ReadAllLines(file).Select(line => line.Split(':')))
				{
					FieldInfo f = type.GetField(pair[0]);
					f.SetValue(loaded[path], Convert.ChangeType(pair[1].Trim(), f.FieldType, CultureInfo.InvariantCulture));
				}
			}
			return loaded.GetValueOrDefault(path);
		}
	}

	public class AudioClip : Object
	{
		public float length;
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1;
		public bool loop, isPlaying;

		/// <summary>
		/// No sound plays here: Play only sets isPlaying and logs the clip name and volume.
		/// </summary>
		public void Play()
		{
			isPlaying = true;
			Debug.Log("Play " + clip.name + " at volume " + volume.ToString("0.##", CultureInfo.InvariantCulture));
		}

		public void Stop() => isPlaying = false;

		public static void PlayClipAtPoint(AudioClip clip, Vector3 position)
		{
			GameObject shot = new GameObject("One shot audio");
			shot.transform.position = position;
			AudioSource source = shot.AddComponent<AudioSource>();
			source.clip = clip;
			source.Play();
			Object.Destroy(shot, clip.length);
		}
	}

	public class Camera : Behaviour
	{
		public static Camera main => GameObject.FindGameObjectsWithTag("MainCamera").Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c);
	}

	public class Canvas : Behaviour
	{
	}

	public class Animator : Behaviour
	{
		Dictionary<string, float> floats = new();
		public void SetFloat(string name, float value) => floats[name] = value;
		public float GetFloat(string name) => floats.GetValueOrDefault(name);
	}

	public enum RigidbodyConstraints
	{
		None = 0,
		FreezeRotation = 112
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public RigidbodyConstraints constraints;
	}

	[AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
	public class SpaceAttribute : Attribute
	{
		public SpaceAttribute(float height)
		{
		}
	}

	public class HeaderAttribute : Attribute
	{
		public HeaderAttribute(string header)
		{
		}
	}

	public class RangeAttribute : Attribute
	{
		public RangeAttribute(float min, float max)
		{
		}
	}

	public class TextAreaAttribute : Attribute
	{
	}

	public class HideInInspectorAttribute : Attribute
	{
	}
}

namespace UnityEngine.UI
{
	public class Text : MonoBehaviour
	{
		public string text;
	}

	public class Image : MonoBehaviour
	{
		float fill = 1;
		public float fillAmount { get => fill; set => fill = Mathf.Clamp01(value); }
	}

	public class Slider : MonoBehaviour
	{
		float current;
		public UnityEvent onValueChanged;

		/// <summary>
		/// Unlike Unity's Slider, the value is not clamped to a minimum and maximum, and
		/// onValueChanged passes no value to its listeners.
		/// </summary>
		public float value
		{
			get => current;
			set
			{
				if (current != value)
				{
					current = value;
					onValueChanged.Invoke();
				}
			}
		}
	}
}

namespace UnityEngine.Events
{
	public delegate void UnityAction();

	public class UnityEvent
	{
		UnityAction calls;
		public void AddListener(UnityAction call) => calls += call;
		public void Invoke() => calls?.Invoke();
	}
}

namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		public string name;
		public int buildIndex;
	}

	public static class SceneManager
	{
		static List<(string name, Action build)> scenes = new();
		static int active = -1, next = -1;
		static AsyncOperation async;

		public static void Register(string name, Action build) => scenes.Add((name, build));
		public static void LoadScene(string name) => next = scenes.FindIndex(s => s.name == name);
		public static void LoadScene(int buildIndex) => next = buildIndex;
		public static Scene GetActiveScene() => new Scene { name = scenes[active].name, buildIndex = active };
		public static AsyncOperation LoadSceneAsync(string name) => async = new AsyncOperation { scene = scenes.FindIndex(s => s.name == name) };

		internal static void Load()
		{
			if (async != null && async.allowSceneActivation)
			{
				next = async.scene;
			}
			if (next >= 0)
			{
				Host.objects.ForEach(g => g.Kill());
				Host.objects.Clear();
				Host.routines.Clear();
				Host.doomed.Clear();
				async = null;
				active = next;
				next = -1;
				scenes[active].build();
			}
		}
	}
}

namespace UnityEngine.Advertisements
{
	class Advertisement
	{
	}
}

// The game's scenes, built in code as the project's scenes would hold them, in build order.
using System.Linq;
using System.Reflection;
using BeatEmUpTemplate;
using Invector.CharacterController;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Scenes
{
	/// <summary>
	/// The order of registration is the build order: MainMenu is index 0, which Program loads by
	/// number, then LevelSelection 1 and Gameplay 2.
	/// </summary>
	public static void Register()
	{
		SceneManager.Register("MainMenu", MainMenu);
		SceneManager.Register("LevelSelection", LevelSelection);
		SceneManager.Register("Gameplay", Gameplay);
	}

	static void MainMenu()
	{
		Sound();
		Transform canvas = Canvas();
		// Made inactive so GameStart's Awake waits until both sliders and their listeners exist;
		// SetActive(true) below wakes it.
		GameStart menu = Make("GameStart", null, false).AddComponent<GameStart>();
		menu.musicSlider = Make("musicSlider", canvas).AddComponent<Slider>();
		menu.soundSlider = Make("soundSlider", canvas).AddComponent<Slider>();
		// A slider only calls its listeners when its value changes, so setting the same value
		// again does nothing.
		menu.musicSlider.onValueChanged.AddListener(menu.ChangeMusisVolume);
		menu.soundSlider.onValueChanged.AddListener(menu.ChangeSoundVolume);
		menu.gameObject.SetActive(true);
	}

	static void LevelSelection()
	{
		// A loading bar whose fill starts at 0, with the speed and scene name the loadingcolorful
		// component is given.
		GameObject bar = Make("loading", Canvas());
		bar.AddComponent<RectTransform>();
		bar.AddComponent<Image>().fillAmount = 0;
		loadingcolorful loading = bar.AddComponent<loadingcolorful>();
		loading.speed = 0.5f;
		loading.levelToLoad = "Gameplay";
	}

	static void Gameplay()
	{
		// Sound returns the main camera, which carries the third-person camera in this scene.
		Sound().AddComponent<vThirdPersonCamera>();
		// Kept inactive until every field below is set, so its Awake and Start see a complete
		// scene.
		GamePlay game = Make("GamePlay", null, false).AddComponent<GamePlay>();
		game.Map = Make("Map");
		Make("MiniMap", game.Map.transform).AddComponent<Canvas>().gameObject.AddComponent<bl_MiniMap>();
		// Four levels; only levels 1 and 3 have instructions.
		game.levels = new[]
		{
			Level(1, GamePlay.LevelType.EnemyMelee, "Beat every enemy."),
			Level(2, GamePlay.LevelType.Time, ""),
			Level(3, GamePlay.LevelType.EnemyShooter, "Shoot them all."),
			Level(4, GamePlay.LevelType.EnemyMelee, "")
		};

		GameObject player = Make("Player", null, false);
		player.AddComponent<vThirdPersonController>();
		player.AddComponent<vShooterMeleeInput>();
		HitSounds hits = player.AddComponent<HitSounds>();
		hits.RPunch = Clip("RPunch");
		hits.LPunch = Clip("LPunch");
		hits.RKick = Clip("RKick");
		game.players = new[] { player };

		// The enemy template stays inactive, so "kill" in Program, which finds only live tagged
		// objects, never picks the template itself.
		GameObject enemy = Make("Enemy", null, false);
		enemy.tag = "Enemy";
		enemy.AddComponent<CheckDead>();
		enemy.AddComponent<bl_MiniMapItem>().Target = enemy.transform;
		game.enemiesPrefab = new[] { enemy };

		Transform canvas = Canvas();
		// Every public GameObject field of GamePlay still left null gets an object of the same
		// name on this canvas, hidden except pnlMain; for example pnlPause becomes a hidden
		// "pnlPause".
		foreach (FieldInfo field in typeof(GamePlay).GetFields().Where(f => f.FieldType == typeof(GameObject) && f.GetValue(game) == null))
		{
			field.SetValue(game, Make(field.Name, canvas, field.Name == "pnlMain"));
		}
		// Under pnlIns, the OK button is hidden whenever the instruction panel is.
		game.btnOK.transform.parent = game.pnlIns.transform;
		game.txt_LvlUp = Label("txt_LvlUp", game.pnlLevelUp);
		game.txt_LvlFail = Label("txt_LvlFail", game.pnlFailed);
		game.txt_Ins = Label("txt_Ins", game.pnlIns);
		game.txt_time = Label("txt_time", game.imgTime);
		game.txt_cmplt = Label("txt_cmplt", game.imgCount);
		game.txt_total = Label("txt_total", game.imgCount);
		// These listeners do what the scene's event wiring would: show or hide the panel that
		// belongs to each game event.
		game.EventGameStart.AddListener(() =>
		{
			game.pnlIns.SetActive(false);
			game.Controls.SetActive(true);
		});
		game.EventGamePause.AddListener(() => game.pnlPause.SetActive(true));
		game.EventGameResume.AddListener(() => game.pnlPause.SetActive(false));
		game.EventGameOver.AddListener(() => game.pnlFailed.SetActive(true));
		game.EventLevelUp.AddListener(() => game.pnlLevelUp.SetActive(true));
		game.gameObject.SetActive(true);

		Make("HUD").AddComponent<HUDController>().healthSlider = Make("health", canvas).AddComponent<Image>();
		Make("LevelManger").AddComponent<LevelManger>();

		GameObject walker = Make("Pedestrian");
		// The pedestrian moves at 1.2 along z, and its traffic AI hands steering 0.5, brake 0.2
		// and throttle 0.7 to PedestrianController each FixedUpdate.
		walker.AddComponent<Rigidbody>().velocity = new Vector3(0, 0, 1.2f);
		walker.AddComponent<Animator>();
		TSTrafficAI route = walker.AddComponent<TSTrafficAI>();
		route.steering = 0.5f;
		route.brake = 0.2f;
		route.throttle = 0.7f;
		walker.AddComponent<PedestrianController>();

		TSAntiRollBar car = Make("Car").AddComponent<TSAntiRollBar>();
		car.wheel1 = Make("Wheel", car.transform).AddComponent<TSSimpleCar_Wheel>();
		car.wheel2 = Make("Wheel", car.transform).AddComponent<TSSimpleCar_Wheel>();
		// The two wheels differ in compression by 0.1, which is what the anti-roll bar acts on.
		car.wheel1.compression = 0.3f;
		car.wheel2.compression = 0.2f;
	}

	/// <summary>
	/// The hit effect that appears where a blow lands.
	/// </summary>
	public static void HitEffect(Vector3 position)
	{
		GameObject effect = Make("HitEffect");
		effect.transform.position = position;
		// The effect plays "Hit" when it starts and carries a TimeToLive component.
		effect.AddComponent<PlaySFXOnStart>().sfx = "Hit";
		effect.AddComponent<TimeToLive>();
	}

	/// <summary>
	/// The main camera, the "Music" object and the AudioPlayer, with the music playing.
	/// </summary>
	static GameObject Sound()
	{
		GameObject camera = Make("Main Camera");
		// The tag lets Camera.main find this camera.
		camera.tag = "MainCamera";
		camera.transform.position = new Vector3(0, 2, -5);
		camera.AddComponent<Camera>();
		Make("Music").AddComponent<AudioSource>();
		string[] names = { "ButtonSound", "LevelUp", "LevelFail", "Hit", "Punch", "Kick", "Music" };
		// One item per name, each with a one-second clip; Hit needs at least 0.1 s between calls,
		// and only Music loops, at volume 0.8.
		Make("AudioPlayer").AddComponent<AudioPlayer>().AudioList = names.Select(name => new AudioItem
		{
			name = name,
			clip = new[] { Clip(name) },
			MinTimeBetweenCall = name == "Hit" ? 0.1f : 0,
			loop = name == "Music",
			volume = name == "Music" ? 0.8f : 1
		}).ToArray();
		// Called only after the AudioPlayer exists, so the music can be found by name.
		GlobalAudioPlayer.PlayMusic("Music");
		return camera;
	}

	static GamePlay.Levels Level(int number, GamePlay.LevelType type, string instruction)
	{
		// Each level is an inactive object with one Position spot at x = number and three EnemyPos
		// spots at z = 10; level 2 gives (2,0,0) and enemies at (2,0,10), (3,0,10) and (4,0,10).
		GameObject item = Make("Level" + number, null, false);
		Spot(item, "Position", new Vector3(number, 0, 0));
		for (int i = 0; i < 3; i++)
		{
			Spot(item, "EnemyPos", new Vector3(number + i, 0, 10));
		}
		return new GamePlay.Levels { name = "Level " + number, item = item, levelType = type, LevelSetting = new GamePlay.LevelSetting(), instruction = instruction };
	}

	static void Spot(GameObject level, string tag, Vector3 position)
	{
		GameObject spot = Make(tag, level.transform);
		// The tag matches the name, so FindGameObjectWithTag finds the spots of whichever level is
		// active, since inactive parents hide them.
		spot.tag = tag;
		spot.transform.position = position;
	}

	static Transform Canvas()
	{
		// Each call makes a new Canvas object; Program shows the first live one.
		return Make("Canvas").AddComponent<Canvas>().transform;
	}

	static Text Label(string name, GameObject panel)
	{
		return Make(name, panel.transform).AddComponent<Text>();
	}

	static AudioClip Clip(string name)
	{
		// A length of 1 means PlayClipAtPoint destroys its object one second later.
		return new AudioClip { name = name, length = 1 };
	}

	static GameObject Make(string name, Transform parent = null, bool active = true)
	{
		GameObject item = new GameObject(name);
		// The parent is set before SetActive, so a child of an inactive object is not woken.
		item.transform.parent = parent;
		item.SetActive(active);
		return item;
	}
}

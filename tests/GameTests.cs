/*
 * Plays the example's scenes through Program.Act, one frame per action, and checks the UI, the
 * active scene, PlayerPrefs and the console log. Engine state lives in static fields, so tests run
 * one at a time: the constructor redirects output into a fresh log and clears PlayerPrefs, and
 * each test starts by loading a scene, which clears the old scene's objects and routines.
 * Assertions on sounds, store links and ads count lines in that log, since those calls only log.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Invector.CharacterController;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test plays the example's scenes frame by frame, with the actions a player or a scene takes.
/// </summary>
public class GameTests
{
	readonly StringWriter log = new StringWriter();

	static GameTests()
	{
		// Registered once per run; registering again would add the scenes a second time.
		Scenes.Register();
	}

	public GameTests()
	{
		// Debug.Log writes to the console, so sound, ad and store messages land in this log.
		Console.SetOut(log);
		// Clears saved volumes, stars and score left by an earlier test.
		PlayerPrefs.DeleteAll();
	}

	static void Act(params string[] actions)
	{
		foreach (string action in actions)
		{
			Program.Act(action);
		}
	}

	static GamePlay Load(string scene, int level = 1)
	{
		PlayerPrefs.SetInt("CurrentLevel", level);
		SceneManager.LoadScene(scene);
		// Each "wait 0" runs one frame: the first builds the scene at its end, the second runs
		// Start and Update of the new components.
		Act("wait 0", "wait 0");
		return GamePlay.ins;
	}

	static T Find<T>(string name) => GameObject.Find(name).GetComponent<T>();
	static string Scene => SceneManager.GetActiveScene().name;
	static int Score => PlayerPrefs.GetInt("TotalScore");
	/// <summary>
	/// Counts exact occurrences of the text in everything logged so far.
	/// </summary>
	int Count(string text) => Regex.Matches(log.ToString(), Regex.Escape(text)).Count;

	[Fact]
	public void MainMenuSlidersStoreTheVolumesAndEscapeQuits()
	{
		Load("MainMenu");
		Assert.Equal(0.7f, Find<Slider>("musicSlider").value);
		Assert.Equal(0.9f, Find<Slider>("soundSlider").value);
		Act("slide musicSlider 0.5", "slide soundSlider 0.5", "GameStart.PlaySound");
		// 0.4 is the slider's 0.5 times the Music item's volume of 0.8.
		Assert.Equal(0.4f, Find<AudioSource>("Music").volume, 5);
		Assert.Equal(1, Count("Play ButtonSound at volume 0.5"));
		// Reloading shows the slider kept 0.5, so the volume was saved.
		Load("MainMenu");
		Assert.Equal(0.5f, Find<Slider>("musicSlider").value);
		// Puts the volumes back and holds Escape for one frame to quit.
		Act("slide musicSlider 0.7", "slide soundSlider 0.9", "key Escape");
		Assert.False(Application.isPlaying);
		// isPlaying is static, so later tests need it set again.
		Application.isPlaying = true;
	}

	[Fact]
	public void PlayLoadsLevelSelectionAndRateAndMoreOpenTheStore()
	{
		Load("MainMenu");
		Act("GameStart.Rate", "GameStart.More", "GameStart.PlayLevel");
		Assert.Equal(1, Count("OpenURL https://play.google.com/store/apps/details?id=com.example.brawler"));
		Assert.Equal(1, Count("OpenURL https://play.google.com/store/apps/dev?id="));
		Assert.Equal(3, Count("Play ButtonSound"));
		Assert.Equal(1, Count("rewarded video 0 requested"));
		Assert.Equal("LevelSelection", Scene);
	}

	[Fact]
	public void LoadingBarFillsAndLoadsGameplayOnlyWhenFull()
	{
		Load("LevelSelection");
		Act("wait 1");
		// After 61 frames (1 s plus Act's own frame), a speed of 0.5 per second gives about 0.508.
		Assert.InRange(Find<Image>("loading").fillAmount, 0.5f, 0.53f);
		Assert.Equal("LevelSelection", Scene);
		Act("wait 1.1");
		Assert.Equal("Gameplay", Scene);
	}

	[Fact]
	public void LevelWithInstructionPlacesEveryoneAndWaitsForOk()
	{
		GamePlay game = Load("Gameplay", 1);
		GameObject player = game.players[0];
		Assert.True(game.levels[0].item.activeSelf);
		Assert.False(game.levels[1].item.activeSelf);
		// Only the active level's spots are live, so this is level 1's Position.
		Assert.Equal(GameObject.FindGameObjectWithTag("Position").transform.position, player.transform.position);
		Assert.Same(player.transform, Camera.main.GetComponent<vThirdPersonCamera>().target);
		Assert.Same(player, game.Map.GetComponentInChildren<bl_MiniMap>().m_Target);
		// Enemies stand on the EnemyPos spots in the same order.
		Assert.Equal(GameObject.FindGameObjectsWithTag("EnemyPos").Select(p => p.transform.position), GameObject.FindGameObjectsWithTag("Enemy").Select(e => e.transform.position));
		Assert.False(game.btnChangeWeapon.activeSelf);
		Act("wait 0.5");
		// Half a second in, the instruction is only partly shown; after two seconds it is whole
		// and OK appears.
		Assert.StartsWith(game.txt_Ins.text, game.levels[0].instruction);
		Assert.InRange(game.txt_Ins.text.Length, 2, game.levels[0].instruction.Length - 1);
		Assert.False(game.btnOK.activeSelf);
		Act("wait 1.5");
		Assert.Equal(game.levels[0].instruction, game.txt_Ins.text);
		Assert.True(game.btnOK.activeSelf);
		Act("kill", "kill", "kill", "wait 5");
		Assert.Equal("3", game.txt_cmplt.text);
		// Every enemy is dead, but while the instruction is up the level-up panel stays hidden.
		Assert.False(game.pnlLevelUp.activeSelf);
		Act("GamePlay.Ok");
		Assert.True(game.Controls.activeSelf);
		Assert.False(game.pnlIns.activeSelf);
		Load("Gameplay", 1);
		Act("GamePlay.Ok");
		// Counted across both Oks, the log holds one interstitial request for scene 1.
		Assert.Equal(1, Count("interstitial 1 requested"));
	}

	[Fact]
	public void LevelFourStartsAtOnceWithTheWeaponAndAsksForARatingFirst()
	{
		GamePlay game = Load("Gameplay", 4);
		Assert.True(game.Controls.activeSelf);
		Assert.False(game.pnlIns.activeSelf);
		Assert.True(game.btnChangeWeapon.activeSelf);
		Act("kill", "kill", "kill", "wait 5");
		Assert.True(game.pnlLvlUpRate.activeSelf);
		Assert.False(game.pnlMain.activeSelf);
		Assert.False(game.pnlLevelUp.activeSelf);
		Act("GamePlay.CancelRate", "wait 1");
		Assert.True(game.pnlLevelUp.activeSelf);
		int score = Score;
		// One completed level adds between 30 and 49 to the saved total.
		Assert.InRange(score, 30, 49);
		game = Load("Gameplay", 4);
		// This time the player accepts the rating, which opens the store page once and adds a
		// second award to the total.
		Act("kill", "kill", "kill", "wait 5", "GamePlay.LvlUpRate", "wait 1");
		Assert.True(game.pnlLevelUp.activeSelf);
		Assert.Equal(1, Count("OpenURL https://play.google.com/store/apps/details?id=com.evrebex.sonic.fighter"));
		Assert.InRange(Score, score + 30, score + 49);
	}

	[Fact]
	public void KillingEveryEnemyCompletesTheLevel()
	{
		GamePlay game = Load("Gameplay", 1);
		Act("GamePlay.Ok");
		bl_MiniMapItem item = GameObject.FindGameObjectWithTag("Enemy").GetComponent<bl_MiniMapItem>();
		Assert.NotNull(item.Target);
		Act("kill");
		Assert.Equal("1", game.txt_cmplt.text);
		Assert.Null(item.Target);
		// A CheckDead on a non-enemy object does not count: after it, two more kills still make 3.
		new GameObject("Crate").AddComponent<CheckDead>().OnDeadCheck();
		Act("kill", "kill");
		Assert.Equal("3", game.txt_cmplt.text);
		Assert.False(game.pnlLevelUp.activeSelf);
		vShooterMeleeInput input = game.players[0].GetComponent<vShooterMeleeInput>();
		Assert.False(input.horizontalInput.useInput || input.verticallInput.useInput);
		Act("wait 5");
		Assert.False(Find<AudioSource>("Music").isPlaying);
		Assert.Equal(1, Count("Play LevelUp"));
		Assert.InRange(Score, 30, 49);
		Assert.True(game.pnlLevelUp.activeSelf);
	}

	[Fact]
	public void TimedLevelCountsDownAndFailsAtZeroUnlessEveryEnemyDiesFirst()
	{
		GamePlay game = Load("Gameplay", 2);
		// The timer reads mm:ss and starts at two or three minutes.
		Assert.Matches(@"^0[23]:\d\d$", game.txt_time.text);
		int start = Seconds(game.txt_time.text);
		Act("wait 10");
		// Ten seconds is 601 frames here, so the clock drops by 9 to 11.
		Assert.InRange(start - Seconds(game.txt_time.text), 9, 11);
		// 180 more seconds take the clock past zero, which fails the level and awards nothing.
		Act("wait 180");
		Assert.Equal(1, Count("Play LevelFail"));
		Assert.True(game.pnlFailed.activeSelf);
		Assert.Equal(0, Score);
		game = Load("Gameplay", 2);
		Act("kill", "kill", "kill", "wait 5");
		Assert.True(game.pnlLevelUp.activeSelf);
		Assert.False(game.pnlFailed.activeSelf);
	}

	/// <summary>
	/// Minutes then seconds: "02:30" gives 150.
	/// </summary>
	static int Seconds(string time) => int.Parse(time[..2]) * 60 + int.Parse(time[3..]);

	[Fact]
	public void PauseAllButStopsTimeAndResumeRestoresIt()
	{
		GamePlay game = Load("Gameplay", 4);
		Canvas map = game.Map.GetComponentInChildren<Canvas>();
		Act("GamePlay.Pause");
		// Host.Frame scales deltaTime by timeScale, so near zero stops timed game logic.
		Assert.True(Time.timeScale < 0.001f);
		Assert.True(game.pnlPause.activeSelf);
		Assert.False(map.enabled || game.btnChangeWeapon.activeSelf);
		Act("GamePlay.Resume");
		Assert.Equal(1, Time.timeScale);
		Assert.False(game.pnlPause.activeSelf);
		Assert.True(map.enabled && game.btnChangeWeapon.activeSelf);
	}

	[Fact]
	public void RestartHomeAndNextLevelLoadTheirScenes()
	{
		GamePlay game = Load("Gameplay", 1);
		Act("GamePlay.Restart");
		Assert.Equal("Gameplay", Scene);
		Assert.NotSame(game, GamePlay.ins);
		Act("GamePlay.Home");
		Assert.Equal("MainMenu", Scene);
		Load("Gameplay", 1);
		Act("GamePlay.NextLevel");
		Assert.Equal("LevelSelection", Scene);
		// NextLevel saves three stars for level 1 and moves on to LevelSelection.
		Assert.Equal(3, PlayerPrefs.GetInt("LevelStars1"));
		// 2.5 s lets the loading bar fill at 0.5 per second and load Gameplay on level 2.
		Act("wait 2.5");
		Assert.True(GamePlay.ins.levels[1].item.activeSelf);
		Assert.False(GamePlay.ins.levels[0].item.activeSelf);
	}

	[Fact]
	public void LevelUpAndLevelFailCalledFromOutsideEndTheLevel()
	{
		GamePlay game = Load("Gameplay", 1);
		Act("GamePlay.LevelUP 1", "wait 2");
		Assert.True(game.pnlLevelUp.activeSelf);
		game = Load("Gameplay", 1);
		Act("GamePlay.LevelFail 1", "wait 3");
		Assert.True(game.pnlFailed.activeSelf);
	}

	[Fact]
	public void HitLowersHealthTheBarFollowsAndRespawnRefills()
	{
		GamePlay game = Load("Gameplay", 1);
		vThirdPersonController player = game.players[0].GetComponent<vThirdPersonController>();
		Act("hit 50", "wait 1");
		Assert.Equal(50, player.currentHealth);
		// Health is 50 of 100; after one second the bar reads between 0.6 and 0.7.
		Assert.InRange(Find<Image>("health").fillAmount, 0.6f, 0.7f);
		Act("GamePlay.Respawn");
		Assert.Equal(player.maxHealth, player.currentHealth);
	}

	[Fact]
	public void SoundsPlayAtTheirVolumesAndPlaces()
	{
		// With no audio player, sound calls log nothing.
		GlobalAudioPlayer.audioPlayer = null;
		GlobalAudioPlayer.PlaySFX("Hit");
		GlobalAudioPlayer.PlayMusic("Music");
		Assert.Equal("", log.ToString());
		Load("Gameplay", 1);
		// 0.56 is the default music slider 0.7 times the Music item's 0.8.
		Assert.Equal(1, Count("Play Music at volume 0.56"));
		Assert.True(Find<AudioSource>("Music").loop);
		Act("hit 10");
		GameObject effect = GameObject.Find("HitEffect");
		// The hit effect gets exactly one child, the Hit sound, at its own position.
		Transform sfx = effect.transform.Cast<Transform>().Single();
		Assert.Equal("Hit", sfx.gameObject.name);
		Assert.Equal(effect.transform.position, sfx.position);
		GlobalAudioPlayer.PlaySFX("");
		GlobalAudioPlayer.PlaySFX("Hit");
		// Despite the extra calls, only one Hit at 0.9 (sound slider 0.9 times volume 1) is
		// logged; a second comes only after the Hit item's 0.1 s gap has passed.
		Assert.Equal(1, Count("Play Hit at volume 0.9"));
		Act("wait 0.1");
		GlobalAudioPlayer.PlaySFX("Hit");
		Assert.Equal(2, Count("Play Hit at volume 0.9"));
		Act("HitSounds.Kick");
		// A kick plays at the main camera's position.
		Assert.Equal(Camera.main.transform.position, GameObject.Find("One shot audio").transform.position);
		Assert.Equal(1, Count("Play RKick"));
		Act("wait 1");
		// One second later both the effect and its sound object are destroyed, so both test false.
		Assert.False(effect || sfx.gameObject);
	}

	[Fact]
	public void PedestrianWalksAsTheTrafficAISteers()
	{
		Load("Gameplay", 1);
		TSTrafficAI route = Find<TSTrafficAI>("Pedestrian");
		Animator animator = route.GetComponent<Animator>();
		Rigidbody body = route.GetComponent<Rigidbody>();
		// Speed is throttle minus brake, 0.7 - 0.2 = 0.5, and Direction is steering times 45, 0.5
		// × 45 = 22.5.
		Assert.Equal(route.throttle - route.brake, animator.GetFloat("Speed"), 5);
		Assert.Equal(route.steering * 45, animator.GetFloat("Direction"), 5);
		Assert.Equal(1.2f, route.speed);
		body.velocity = new Vector3(-2, 0, 0);
		route.transform.forward = new Vector3(-1, 0, 0);
		Act("wait 0");
		// Speed is velocity along forward: (-2,0,0)·(-1,0,0) = 2.
		Assert.Equal(2, route.speed);
		Assert.Equal(RigidbodyConstraints.FreezeRotation, body.constraints);
		route.brake = 1;
		Act("wait 0");
		// 0.7 - 1 is below zero and shows as 0; with throttle 3, 3 - 1 = 2 shows as 1.
		Assert.Equal(0, animator.GetFloat("Speed"));
		route.throttle = 3;
		Act("wait 0");
		Assert.Equal(1, animator.GetFloat("Speed"));
	}

	[Fact]
	public void AntiRollBarPushesTheWheelsApart()
	{
		Load("Gameplay", 1);
		TSAntiRollBar car = Find<TSAntiRollBar>("Car");
		// Compressions 0.3 and 0.2 give equal and opposite forces of 600 on the two wheels.
		Assert.Equal(600, car.wheel1.AntiRollBarForce, 2);
		Assert.Equal(-600, car.wheel2.AntiRollBarForce, 2);
	}
}

/*
 * Runs one level. Awake reads the saved level, activates that level's object and chosen player at
 * the Position marker, and points the camera and minimap at that player. Start spawns one enemy
 * per EnemyPos marker, then starts a countdown or types out an instruction. Kills counted by
 * EnemyDead against the spawned total decide a win, and on timed levels the countdown reaching
 * zero is a loss. The flags timeStop and isComplete gate the timer, the completion checks and the
 * end coroutines, which save TotalScore and raise UnityEvents.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using Invector.CharacterController;
using UnityEngine.Events;

public class GamePlay : MonoBehaviour {

	public static GamePlay ins;

	[Space(15)]
	[Header("\t ==  Levels ==")]
	[Space(15)]
	public bool setPrefs;
	[System.Serializable]
	public class Levels
	{
		public string name;
		public GameObject item;
		/// <summary>
		/// Index into players for the character this level uses.
		/// </summary>
		public int playerID;
		public LevelType levelType;
		public LevelSetting LevelSetting;
		[Space(10)]
		[TextArea]
		public string instruction;
	}

	[System.Serializable]
	public class LevelSetting
	{
		public int enemyStartIndex;
		/// <summary>
		/// Bounds in seconds of the random countdown on Time levels.
		/// </summary>
		public float levelTimeStartRange=120f;
		public float levelTimeEndRange=180f;
		/// <summary>
		/// Random.Range with ints excludes this bound, so prefabs from enemyStartIndex up to
		/// enemyLastIndex minus one are used; with the defaults 0 and 1 every enemy is the first
		/// prefab.
		/// </summary>
		public int enemyLastIndex=1;

	}

	public enum LevelType
	{
		Time =0,
		EnemyMelee=1,
		EnemyShooter,
	}

	/// <summary>
	/// One-based and static; levels is indexed with levelNo-1, so the saved value must lie from 1
	/// to levels.Length.
	/// </summary>
	public static int levelNo=1;
	public int lvl_no=1;
	[Space(15)]
	public Levels[] levels=new Levels[2];


	/// <summary>
	/// Set once an outcome is reached, so only one win or loss coroutine starts per level.
	/// </summary>
	private bool isComplete;

	public static int pId;

	private int _lvlScore;
	private int _totalScore;
	private int _totalEnemies;

	[HideInInspector]
	public int _countEnemies;

	[Space(15)]
	[Header("\t ==  Characters ==")]
	[Space(15)]
	public GameObject[] players;
	public GameObject[] enemiesPrefab;


	[Space(15)]
	[Header("\t ==  UI ==")]
	[Space(15)]
	public GameObject pnlMain;
	public GameObject pnlLevelUp;
	public GameObject pnlFailed;
	public GameObject pnlPause;
	public GameObject pnlIns;
	public GameObject pnlLvlUpRate;
	public GameObject Controls;
	public GameObject Map;
	public GameObject imgTime;
	public GameObject imgCount;
	public GameObject btnOK;
	public GameObject btnPause;
	public GameObject btnChangeWeapon;

	[Space(15)]
	[Header("\t ==  Text ==")]
	[Space(15)]
	public Text txt_LvlUp;
	public Text txt_LvlFail;
	public Text txt_Ins;
	public Text txt_time;
	public Text txt_cmplt;
	public Text txt_total;
	private string Message;

	private float myTimer = 0;
	/// <summary>
	/// True while the instruction, pause or end sequence holds the level; it stops the countdown
	/// and blocks completion.
	/// </summary>
	private bool timeStop = true;

	private Transform pos;
	private GameObject[] enemyPos;


	[Space(15)]
	[Header("\t ==  Events  ==")]
	[Space(15)]

	public UnityEvent EventGameStart;
	public UnityEvent EventGamePause;
	public UnityEvent EventGameResume;
	public UnityEvent EventGameOver;
	public UnityEvent EventLevelUp;//start next level

	/// <summary>
	/// Static, so it keeps its value across scene reloads; Ok cycles it 0 then 1, so the
	/// interstitial shows on every other Ok.
	/// </summary>
	private static int ads;

	void Awake()
	{

		ins=this;
		Application.targetFrameRate = 60;
		if (setPrefs)
		{
			PlayerPrefs.SetInt("CurrentLevel",lvl_no);
		}
		// PlayerPrefs.GetInt returns 0 for a missing key, which gives no valid level unless
		// setPrefs or an earlier save stored one.
		levelNo= PlayerPrefs.GetInt("CurrentLevel");
		levels[levelNo-1].item.SetActive (true);
		pId= levels[levelNo-1].playerID;

		print("Level : "+levelNo);
		print("Player : "+(pId+1));

		// Needs an object tagged Position; the player takes its position and rotation.
		pos = GameObject.FindGameObjectWithTag ("Position").transform;

		players [pId].transform.position = pos.position;
		players [pId].transform.rotation = pos.rotation;
		players [pId].SetActive (true);
		Camera.main.GetComponent<vThirdPersonCamera> ().target = players [pId].transform;
		Map.GetComponentInChildren<bl_MiniMap> ().m_Target = players [pId];
		enemyPos = GameObject.FindGameObjectsWithTag ("EnemyPos");
		// Start shows the controls again only when the level has no instruction.
		Controls.SetActive (false);
	
		_countEnemies = 0;
	}

	void Start () 
	{
		Time.timeScale = 1;
		timeStop = true;
		// Running total carried across levels; the end coroutines add this level's score to it.
		_totalScore = PlayerPrefs.GetInt ("TotalScore");
		_lvlScore = 0;

		if (levels [levelNo-1].levelType == LevelType.Time) 
		{
			imgTime.SetActive (true);
			// The countdown is random between the bounds, for example 120 to 180 seconds with the
			// defaults.
			myTimer = Random.Range (levels[levelNo-1].LevelSetting.levelTimeStartRange,
				levels[levelNo-1].LevelSetting.levelTimeEndRange);

		} else 
		{
			imgCount.SetActive (true);
			txt_cmplt.text = _countEnemies.ToString ();	
		}

		// A non-empty instruction leaves timeStop true until Ok; otherwise play starts at once.
		if (levels [levelNo-1].instruction != string.Empty) 
		{
			pnlIns.SetActive (true);
			StartCoroutine (Wait_String (levels [levelNo-1].instruction));
		} else 
		{
			Controls.SetActive (true);
			timeStop = false;
		}

		if (levelNo > 3) 
		{
			btnChangeWeapon.SetActive (true);
		}
		SpawnEnemies ();
	}

	// Update is called once per frame
	void Update ()
	{
		Screen.orientation= ScreenOrientation.LandscapeLeft;

		// Other level types skip this block, so they are completed only through EnemyDead.
		if (levels [levelNo-1].levelType == LevelType.Time) 
		{
			if (myTimer > 0 && !timeStop) 
			{			
				ConvertTimer ();		
			} else if (myTimer <= 0 && !isComplete) 
			{
				// Reached once the countdown has run out and no outcome is set; isComplete stops a
				// second failure.
				txt_time.text="00:00";
				isComplete = true;
				StartCoroutine (ILevelFailed (4f));

			}

			// Checked every frame as well, so kills made while timeStop was true still complete
			// the level once play resumes.
			if ((_countEnemies >= _totalEnemies && !isComplete && !timeStop)) 
			{
				print ("Level Complete");
				isComplete = true;
				StartCoroutine (ILevelUp (4f));
			}
		}
	}

	public void ConvertTimer() 
	{
		if (!timeStop) 
		{
			myTimer -= Time.deltaTime;
			// Example: myTimer 125.4 gives minutes Floor(2.09) as 02 and seconds Floor(5.4) as 05,
			// shown as 02:05.
			var minutes = Mathf.Floor (myTimer / 60).ToString ("00");
			var seconds = Mathf.Floor (myTimer % 60).ToString ("00");
			txt_time.text = minutes + ":" + seconds;
		}
	}

	public void SpawnEnemies()
	{
		// The total is one enemy per EnemyPos marker found in Awake and stays fixed for the level.
		_totalEnemies=enemyPos.Length;
		txt_total.text = _totalEnemies.ToString ();
		for (int i = 0; i < _totalEnemies; i++) 
		{
			int _rn = Random.Range (levels[levelNo-1].LevelSetting.enemyStartIndex,
				levels[levelNo-1].LevelSetting.enemyLastIndex);
			GameObject Ob;
			Ob = Instantiate (enemiesPrefab[_rn], enemyPos [i].transform.position,
				enemyPos[i].transform.rotation);
			Ob.SetActive (true);
		}
	}
		

	public void EnemyDead()
	{
		// Counted on every level type, but completion here needs timeStop to be false.
		_countEnemies+=1;
		txt_cmplt.text = _countEnemies.ToString ();

		if (_countEnemies >= _totalEnemies && !isComplete && !timeStop) 
		{
			print ("Level Complete");
			isComplete = true;
			StartCoroutine (ILevelUp (4f));
		}			
	}

	public IEnumerator ILevelUp (float time)
	{
		print ("LevelUp");
		// Timer and movement input stop at once, before the delay that precedes the level-up
		// screen.
		timeStop = true;
		players [pId].GetComponent<vShooterMeleeInput> ().horizontalInput.useInput = false;
		players [pId].GetComponent<vShooterMeleeInput> ().verticallInput.useInput = false;

		yield return new WaitForSeconds (time);

		GameObject.Find("Music").GetComponent<AudioSource>().Stop();
		Map.GetComponentInChildren<Canvas>().enabled = false;
		btnChangeWeapon.SetActive (false);
		GlobalAudioPlayer.audioPlayer.playSFX ("LevelUp");

		yield return new WaitForSeconds (1f);
		// Level score plus a bonus of 30 to 49, since the int maximum is exclusive; with a bonus
		// of 37 and a level score of 0, TotalScore becomes the old total plus 37.
		int _totalS = _lvlScore + Random.Range (30,50);
		PlayerPrefs.SetInt ("TotalScore", (_totalS + _totalScore));
		txt_LvlUp.text = _totalS.ToString();


		// Levels 4, 8 and other multiples of four show the rate panel instead; CancelRate or
		// LvlUpRate then run ILevelUpRate, which draws a new bonus and overwrites TotalScore from
		// the same old total.
		if (levelNo % 4 == 0)
		{
			Controls.SetActive(false);
			pnlMain.SetActive (false);
			pnlLvlUpRate.SetActive (true);
		} else
		{
			EventLevelUp.Invoke ();
		}
	}

	public IEnumerator ILevelFailed (float time)
	{
		// Unlike ILevelUp, the wait comes before input is frozen, so the player can still move
		// during the delay.
		yield return new WaitForSeconds (time);
		timeStop = true;
		players [pId].GetComponent<vShooterMeleeInput> ().horizontalInput.useInput = false;
		players [pId].GetComponent<vShooterMeleeInput> ().verticallInput.useInput = false;

		Map.GetComponentInChildren<Canvas>().enabled = false;
		btnChangeWeapon.SetActive (false);

		GameObject.Find("Music").GetComponent<AudioSource>().Stop();
		GlobalAudioPlayer.audioPlayer.playSFX ("LevelFail");

		yield return new WaitForSeconds (1.5f);
		// Saves the total with this level's score and no bonus.
		PlayerPrefs.SetInt ("TotalScore", (_lvlScore + _totalScore));
		txt_LvlFail.text = _lvlScore.ToString();


		EventGameOver.Invoke ();
	}

	public IEnumerator ILevelUpRate()
	{
		int _totalS = _lvlScore + Random.Range (30,50);
		PlayerPrefs.SetInt ("TotalScore", (_totalS + _totalScore));
		txt_LvlUp.text = _totalS.ToString();
		yield return new WaitForSeconds (0.5f);

		EventLevelUp.Invoke ();
	}

	IEnumerator Wait_String(string s)
	{
		Message = s; 
		txt_Ins.text = string.Empty; // start with empty string 
		foreach (char S1 in Message.ToCharArray())
		{
			txt_Ins.text += S1; // add current char of the Message to Text component 
			// Adds one character every 0.08 seconds; the OK button appears only after the whole
			// instruction is shown.
			yield return new WaitForSeconds(0.08f);
		}
		btnOK.SetActive (true);

	}
	public void LevelUP (float time)
	{
		StartCoroutine (ILevelUp (time));
	}

	public void LevelFail (float time)
	{
		StartCoroutine (ILevelFailed (time));
	}

	public void PlaySound()
	{
		GlobalAudioPlayer.audioPlayer.playSFX ("ButtonSound");
	}

	public void Pause() 
	{
		PlaySound ();

		timeStop = true;
		// timeScale also scales WaitForSeconds, so any end coroutine that is running nearly stops
		// while the game is paused.
		Time.timeScale = 0.00099f;
		EventGamePause.Invoke ();

		Map.GetComponentInChildren<Canvas>().enabled = false;
		btnChangeWeapon.SetActive (false);
	}

	public void Rate()
	{
		PlaySound ();
		Application.OpenURL ("https://play.google.com/store/apps/details?id=com.evrebex.sonic.fighter");

	}

	public void Resume() 
	{
		PlaySound ();
		Time.timeScale = 1;
		timeStop = false;
		EventGameResume.Invoke ();
		Map.GetComponentInChildren<Canvas>().enabled = true;

		if (levelNo > 3) 
		{
			btnChangeWeapon.SetActive (true);
		}
	}

	public void Restart()
	{
		PlaySound ();
		ConsoliAds.Instance.ShowInterstitial (3);
		UnityEngine.SceneManagement.SceneManager.LoadScene (UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex);
	}

	public void Home() 
	{
		PlaySound ();
		UnityEngine.SceneManagement.SceneManager.LoadScene("MainMenu");
	}

	public void NextLevel() 
	{
		PlaySound ();
		ConsoliAds.Instance.ShowInterstitial (2);
		LevelManger.ins.LevelCompleted (3);
		MarkLevelCompleted ();
	}

	void MarkLevelCompleted()
	{
		UnityEngine.SceneManagement.SceneManager.LoadScene ("LevelSelection");
	}

	public void CancelRate()
	{
		pnlLvlUpRate.SetActive (false);
		StartCoroutine (ILevelUpRate ());
	}

	public void LvlUpRate()
	{
		Rate ();
		pnlLvlUpRate.SetActive (false);
		StartCoroutine (ILevelUpRate ());
	}

	public void Ok() 
	{
		EventGameStart.Invoke ();
		// The interstitial shows when ads is 0 and is then skipped once, because the else branch
		// wraps 2 back to 0.
		if (ads == 0) 
		{
			
			ConsoliAds.Instance.ShowInterstitial (1);
			ads=1;
		} else 
		{
			ads++;
			if (ads == 2) 
			{
				ads = 0;
			}
		}
		// Starts the countdown and the completion checks that were held since Start.
		timeStop = false;
		Map.GetComponentInChildren<Canvas> ().enabled = true;

	}


	public void Respawn()
	{
		// Only health is refilled to its maximum; position and other state are left as they are.
		players [pId].GetComponent<vThirdPersonController> ().currentHealth = players [pId].GetComponent<vThirdPersonController> ().maxHealth;
	}




}

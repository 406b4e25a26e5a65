using UnityEngine;

/// <summary>
/// Keeps the stars won on each level and moves CurrentLevel on to the next level there is.
/// </summary>
public class LevelManger : MonoBehaviour
{
	public static LevelManger ins;

	void Awake()
	{
		ins = this;
	}

	public void LevelCompleted(int stars)
	{
		int level = PlayerPrefs.GetInt("CurrentLevel");
		PlayerPrefs.SetInt("LevelStars" + level, stars);
		if (level < GamePlay.ins.levels.Length)
		{
			PlayerPrefs.SetInt("CurrentLevel", level + 1);
		}
	}
}

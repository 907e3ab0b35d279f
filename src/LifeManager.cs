using UnityEngine;

/// <summary>
/// The player's lives, on the GameManager object: a level's first move costs one, a win gives one
/// back, and they never go above _maxLives. Saved on every change.
/// </summary>
public class LifeManager : MonoBehaviour
{
	public static LifeManager Instance;

	public int _maxLives = 5;

	private const string LivesKey = "Lives";

	private int lives;

	void Awake()
	{
		Instance = this;
		LoadFromDisk();
	}

	public int GetLives()
	{
		return lives;
	}

	public bool IsOutOfLives()
	{
		return lives <= 0;
	}

	public void AddOneLife()
	{
		AddLife(1);
	}

	public void DeductOnelife()
	{
		SetLives(lives - 1);
	}

	public void AddLife(int count)
	{
		SetLives(lives + count);
	}

	public void Save()
	{
		EncryptedPlayerPrefs.SetInt(LivesKey, lives);
		EncryptedPlayerPrefs.Save();
	}

	/// <summary>
	/// A new install starts with full lives.
	/// </summary>
	public void LoadFromDisk()
	{
		lives = Mathf.Clamp(EncryptedPlayerPrefs.GetInt(LivesKey, _maxLives), 0, _maxLives);
	}

	private void SetLives(int value)
	{
		lives = Mathf.Clamp(value, 0, _maxLives);
		Save();
	}
}

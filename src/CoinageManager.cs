using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The player's coin wallet, on the GameManager object. The balance is saved on every change.
/// </summary>
public class CoinageManager : MonoBehaviour
{
	public static CoinageManager Instance;

	/// <summary>
	/// Run on every change of the balance, also when it is reloaded.
	/// </summary>
	public List<EventDelegate> OnValueChanged = new List<EventDelegate>();

	private const string CoinsKey = "Coins";

	private int balance;

	void Awake()
	{
		Instance = this;
		LoadFromDisk();
	}

	public int GetBalance()
	{
		return balance;
	}

	public void Credit(int amount)
	{
		SetBalance(balance + amount);
	}

	/// <summary>
	/// Takes the coins when the balance holds them; returns whether it did.
	/// </summary>
	public bool Debit(int amount)
	{
		if (amount > balance)
			return false;

		SetBalance(balance - amount);
		return true;
	}

	public void SaveToDisk()
	{
		EncryptedPlayerPrefs.SetInt(CoinsKey, balance);
		EncryptedPlayerPrefs.Save();
	}

	public void LoadFromDisk()
	{
		balance = EncryptedPlayerPrefs.GetInt(CoinsKey, 0);
		EventDelegate.Execute(OnValueChanged);
	}

	private void SetBalance(int value)
	{
		balance = value;
		SaveToDisk();
		EventDelegate.Execute(OnValueChanged);
	}
}

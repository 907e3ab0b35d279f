using UnityEngine;

public class UIAddCoinsCounter : MonoBehaviour
{
	public UILabel CoinsLabel;
	// Use this for initialization
	void Start ()
	{
		EventDelegate.Add(CoinageManager.Instance.OnValueChanged, OnCoinsChanged);
		// Fill the label once now, since the handler only fires on later balance changes.
		OnCoinsChanged();
	}

	void OnCoinsChanged()
	{
		CoinsLabel.text = CoinageManager.Instance.GetBalance().ToString();
	}
	
	// Update is called once per frame
	void Update ()
	{
	}
}

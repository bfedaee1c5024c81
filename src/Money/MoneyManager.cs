/*
 * Keeps the coin total in PlayerPrefs and, from the first game start on, a per-match tally. Each
 * spawned coin adds one when its flight ends.
 */
using UnityEngine;

public class MoneyManager : MonoBehaviour {

	public static MoneyManager inst;

	public Coin coinInst;

	private int matchCoinsAmount;

	private bool incMatchCoinsAmount;

	[Header("Sounds")]
	public AudioClip coinSfx;

	void Awake()
	{
		inst = this;

		incMatchCoinsAmount = false;
	}

	void Start()
	{
		MainMenuScreen.inst.startEvent += onGameStart;
	}

	private void onGameStart ()
	{
		matchCoinsAmount = 0;
		incMatchCoinsAmount = true;
	}

	private const string coinsKey = "coinsAmount";

	public void generateCoin(Vector3 pos)
	{
		Coin c= Instantiate(coinInst,pos,Quaternion.identity);
		c.finished += onCoinFinished;
	}

	private void onCoinFinished (Coin c)
	{
		c.finished -= onCoinFinished;
		addCoins (1);
	}

	public void setCoinsAmount (int amount)
	{
		PlayerPrefs.SetInt (coinsKey, amount);
	}

	public void addCoins (int amount)
	{
		if (incMatchCoinsAmount) {
			matchCoinsAmount += amount;
		}
		
		setCoinsAmount (CoinsAmount + amount);
	}

	public int CoinsAmount {
		get {
			if (!PlayerPrefs.HasKey (coinsKey)) {
				PlayerPrefs.SetInt (coinsKey, 0);
			}
			return PlayerPrefs.GetInt (coinsKey);
		}


	}

	public void spendCoins (int amount)
	{
		// Too few coins leaves the total unchanged and only logs an error.
		if (CoinsAmount < amount) {
			Debug.LogError ("don't have amount coins (" + CoinsAmount + ") to spend for " + amount);
			return;
		}
		setCoinsAmount (CoinsAmount - amount);
	}

	/// <summary>
	/// Adds the match tally again; since that also raises the tally, 7 match coins add 7 now and 14
	/// on a second call.
	/// </summary>
	public void doubleMatchCoinsAmount ()
	{
		addCoins (matchCoinsAmount);
	}

}

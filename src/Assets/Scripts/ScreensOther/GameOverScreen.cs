using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class GameOverScreen : UiScreen
{

	public static GameOverScreen inst;

	public Text scoreText;
	public Text bestscoreText;
	public Text coinsText;

	public Transform saveMeBtnBtn;
	public Transform doubleCoinsBtnBtn;

	private void Awake ()
	{
		inst = this;
	}

	private void Start ()
	{
		FigureCreator.inst.saveMeEvent += onSaveMe;
	}

	/// <summary>
	/// A revive closes this screen and returns to the game screen.
	/// </summary>
	void onSaveMe ()
	{
		close();
		GameScreen.inst.open();
	}

	/// <summary>
	/// Every opening either shows the skippable ad or moves its counter toward the next one.
	/// </summary>
	public override void open ()
	{
		base.open();

		if(AdManager.inst.HaveToShowSkippable)
		{
			AdManager.inst.ShowSkippableAd ();
		}
		else
		{
			AdManager.inst.incSkippableAmount ();
		}
	}

	public void restartBtnClick ()
	{
		SceneManager.LoadScene("game");
	}

	private void Update ()
	{
		// Texts refresh every frame, so doubled coins appear without extra calls.
		scoreText.text = ProgressionManager.inst.Points.ToString ("0");
		bestscoreText.text = "Best Result: " + ProgressionManager.inst.BestScore.ToString ("0"); 
		coinsText.text = MoneyManager.inst.CoinsAmount.ToString ("0");
	}

	public void playKingOfTheHillBtn ()
	{
		SoundManager.instance.PlaySingle(SoundLib.inst.getMenuBtnSfx ());

		string url = "https://play.google.com/store/apps/details?id=com.example.kingofthehill";
		Application.OpenURL (url);
	}

	public void rateUsBtn ()
	{
		SoundManager.instance.PlaySingle(SoundLib.inst.getMenuBtnSfx ());

		string url = "https://play.google.com/store/apps/details?id=com.example.kingofthehill";
		Application.OpenURL (url);
	}	

	/// <summary>
	/// Each outcome handler unsubscribes all three and restores audio, whether the ad finished, was
	/// skipped or failed.
	/// </summary>
	public void saveMeBtn ()
	{
		SoundManager.instance.PlaySingle(SoundLib.inst.getMenuBtnSfx ());

		AdManager.inst.finishedAd += onFinishedSaveMeAd;
		AdManager.inst.skippedAd += onSkippedSaveMeAd;
		AdManager.inst.failedAd += onFailedSaveMeAd;
		AdManager.inst.ShowRewardedAd ();
	}

	void unsubSaveMeAd ()
	{
		AdManager.inst.finishedAd -= onFinishedSaveMeAd;
		AdManager.inst.skippedAd -= onSkippedSaveMeAd;
		AdManager.inst.failedAd -= onFailedSaveMeAd;

		SoundManager.instance.restoreSoundsAndMusicAfterAd();
	}

	/// <summary>
	/// After a revive only the double-coins offer stays visible.
	/// </summary>
	void onFinishedSaveMeAd ()
	{
		unsubSaveMeAd();

		FigureCreator.inst.saveMe ();

		saveMeBtnBtn.gameObject.SetActive (false);
		doubleCoinsBtnBtn.gameObject.SetActive (true);
	}

	void onSkippedSaveMeAd ()
	{
		unsubSaveMeAd();
	}

	void onFailedSaveMeAd ()
	{
		unsubSaveMeAd();
	}

	public void doubleCoinsBtn ()
	{
		SoundManager.instance.PlaySingle(SoundLib.inst.getMenuBtnSfx ());

		AdManager.inst.finishedAd += onFinishedDoubleCoinsAd;
		AdManager.inst.skippedAd += onSkippedDoubleCoinsAd;
		AdManager.inst.failedAd += onFailedDoubleCoinsAd;
		AdManager.inst.ShowRewardedAd ();
	}

	void unsubDoubleCoinsAd ()
	{
		AdManager.inst.finishedAd -= onFinishedDoubleCoinsAd;
		AdManager.inst.skippedAd -= onSkippedDoubleCoinsAd;
		AdManager.inst.failedAd -= onFailedDoubleCoinsAd;

		SoundManager.instance.restoreSoundsAndMusicAfterAd();
	}

	/// <summary>
	/// Both offer buttons are hidden once coins are doubled.
	/// </summary>
	void onFinishedDoubleCoinsAd ()
	{
		unsubDoubleCoinsAd();
		MoneyManager.inst.doubleMatchCoinsAmount();

		saveMeBtnBtn.gameObject.SetActive (false);
		doubleCoinsBtnBtn.gameObject.SetActive (false);
	}

	void onSkippedDoubleCoinsAd ()
	{
		unsubDoubleCoinsAd();
	}

	void onFailedDoubleCoinsAd ()
	{
		unsubDoubleCoinsAd();
	}
}

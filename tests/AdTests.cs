using System.Linq;
using UnityEngine.Advertisements;
using Xunit;

public class AdTests : Scene
{
	static string[] restart = { "click GameOverScreen.restartBtnClick" };

	[Fact]
	public void restartKeepsCoinsAndBestAndEveryFourthGameOverShowsAnAd ()
	{
		online ();
		run ("wait 1");
		run (new [] { "click MainMenuScreen.startBtnClick" }.Concat (score).Concat (times (3, miss)).Append ("wait 1.5").Concat (restart).ToArray ());
		Assert.True (MainMenuScreen.inst.contentTr.gameObject.activeSelf);
		Assert.Equal (1, MoneyManager.inst.CoinsAmount);
		Assert.Equal (1, ProgressionManager.inst.BestScore);
		Assert.Equal (0, ProgressionManager.inst.Points);
		Assert.DoesNotContain ("Advertisement.Show", run (gameOver.Concat (restart).Concat (gameOver).Concat (restart).ToArray ()));
		Assert.Contains ("Advertisement.Show video", run (gameOver));
		Assert.Single (UnityEngine.Object.FindObjectsOfType<AdManager> ());
	}

	[Fact]
	public void aFinishedRewardedAdSavesThePlayerAndOffersDoubleCoins ()
	{
		online ();
		run (new [] { "wait 1" }.Concat (gameOver).ToArray ());
		Assert.Contains ("Advertisement.Show rewardedVideo", run ("click GameOverScreen.saveMeBtn"));
		Assert.Equal (3, FigureCreator.inst.HealthLeft);
		Assert.True (GameScreen.inst.contentTr.gameObject.activeSelf);
		Assert.False (GameOverScreen.inst.contentTr.gameObject.activeSelf);
		Assert.Equal (FigureCreator.inst.createPosTr, UnityEngine.Object.FindObjectsOfType<Figure> ().Single ().transform.parent);
		Assert.False (GameOverScreen.inst.saveMeBtnBtn.gameObject.activeSelf);
		Assert.True (GameOverScreen.inst.doubleCoinsBtnBtn.gameObject.activeSelf);
	}

	[Fact]
	public void aSkippedOrFailedRewardedAdGivesNothing ()
	{
		online ();
		run (new [] { "wait 1" }.Concat (gameOver).ToArray ());
		Advertisement.result = ShowResult.Skipped;
		run ("click GameOverScreen.saveMeBtn");
		Advertisement.result = ShowResult.Failed;
		run ("click GameOverScreen.saveMeBtn", "click GameOverScreen.doubleCoinsBtn");
		Assert.Equal (0, FigureCreator.inst.HealthLeft);
		Assert.True (GameOverScreen.inst.contentTr.gameObject.activeSelf);
		Assert.True (GameOverScreen.inst.saveMeBtnBtn.gameObject.activeSelf);
	}

	[Fact]
	public void doubleCoinsAddsTheMatchCoinsAgain ()
	{
		online ();
		run ("wait 1", "click MainMenuScreen.goInstagram");
		run (new [] { "click MainMenuScreen.startBtnClick" }.Concat (score).Concat (times (3, miss)).Append ("wait 1.5").ToArray ());
		run (new [] { "click GameOverScreen.saveMeBtn" }.Concat (score).Concat (times (3, miss)).Append ("wait 1.5").ToArray ());
		Assert.Equal (22, MoneyManager.inst.CoinsAmount);
		run ("click GameOverScreen.doubleCoinsBtn");
		Assert.Equal (24, MoneyManager.inst.CoinsAmount);
	}

	[Fact]
	public void adsStartOnceTheConnectionAnswersAndOfflineShowNothing ()
	{
		string offline = run (gameOver.Append ("click GameOverScreen.saveMeBtn").Append ("wait 1").ToArray ());
		Assert.Contains ("Error with accessing internet connection", offline);
		Assert.Contains ("Ads not ready for placement 'rewardedVideo'", offline);
		Assert.DoesNotContain ("Advertisement.Show", offline);
		Assert.Equal (0, FigureCreator.inst.HealthLeft);
		online ();
		Assert.Contains ("Ads Initialized", run ("wait 1"));
		Assert.True (Advertisement.isInitialized);
	}
}

using System.Linq;
using UnityEngine;
using Xunit;

public class MenuTests : Scene
{
	[Fact]
	public void startShowsMenuAndPromoWithMutedMusic ()
	{
		Assert.Contains ("Video: VideoPlayer.Play", started);
		Assert.True (PromoScreen.inst.contentTr.gameObject.activeSelf);
		Assert.Equal (0, SoundManager.instance.musicSource.volume);
		Assert.Equal ("0", MainMenuScreen.inst.coinsText.text);
		Assert.True (MainMenuScreen.inst.instagramCoinTr.gameObject.activeInHierarchy);
	}

	[Fact]
	public void promoOpensItsStorePageAndDoesNotOpenAfterReload ()
	{
		Assert.Contains ("OpenURL https://play.google.com/store/apps/details?id=com.example.kingofthehill", run ("click PromoScreen.getPromo"));
		Assert.False (PromoScreen.inst.contentTr.gameObject.activeSelf);
		Assert.DoesNotContain ("VideoPlayer.Play", run ("click ReloadBtn.reloadScene"));
		Assert.False (PromoScreen.inst.contentTr.gameObject.activeSelf);
	}

	[Fact]
	public void pauseStopsTimeWithPauseMusicAndResumes ()
	{
		run ("click MainMenuScreen.startBtnClick");
		Assert.Contains ("Music: Play pauseThemeMsc", run ("click GameScreen.pauseBtn"));
		Assert.True (PauseScreen.inst.contentTr.gameObject.activeSelf);
		Assert.Equal (0, Time.timeScale);
		Assert.Equal ("0", PauseScreen.inst.scoreText.text);
		run ("click PauseScreen.resumeBtn");
		Assert.Equal (1, Time.timeScale);
		Assert.True (GameScreen.inst.contentTr.gameObject.activeSelf);
		run ("click GameScreen.pauseBtn", "click PauseScreen.mainMenuBtn");
		Assert.True (MainMenuScreen.inst.contentTr.gameObject.activeSelf);
		Assert.Equal (1, Time.timeScale);
	}

	[Fact]
	public void soundsButtonsSwitchAllSoundAndKeepTheChoice ()
	{
		run ("click MainMenuScreen.soundsBtn");
		Assert.Equal ("soundsOff", MainMenuScreen.inst.soundsImg.sprite.name);
		Assert.DoesNotContain ("Sfx:", run ("click MainMenuScreen.startBtnClick", "click GameScreen.pauseBtn", "click PauseScreen.mainMenuBtn"));
		Assert.Equal ("soundsOff", MainMenuScreen.inst.soundsImg.sprite.name);
		run ("click MainMenuScreen.startBtnClick", "click GameScreen.pauseBtn", "click PauseScreen.soundsBtn");
		Assert.Equal ("soundsOn", PauseScreen.inst.soundsImg.sprite.name);
		Assert.True (SoundManager.instance.IsSoundsOn);
	}

	[Fact]
	public void shopBrowsesBuysWithCoinsEquipsAndShowsTheBackground ()
	{
		run ("click MainMenuScreen.goInstagram", "click MainMenuScreen.goFacebook", "click MainMenuScreen.shopBackgroundsBtn");
		Assert.True (ShopScreen.inst.usingNowBtnBtn.gameObject.activeSelf);
		Assert.False (ShopScreen.inst.prevBtnBtn.gameObject.activeSelf);
		run ("click ShopScreen.nextBtn");
		Assert.Equal ("50", ShopScreen.inst.priceText.text);
		Assert.Contains ("buySfx", run ("click ShopScreen.purchaseBkg"));
		Assert.Equal (20, MoneyManager.inst.CoinsAmount);
		Assert.True (ShopScreen.inst.equipBtnBtn.gameObject.activeSelf);
		run ("click ShopScreen.equipBtn", "click ShopScreen.nextBtn");
		Assert.False (ShopScreen.inst.nextBtnBtn.gameObject.activeSelf);
		Assert.Contains ("noMoneySfx", run ("click ShopScreen.purchaseBkg"));
		Assert.Equal (20, MoneyManager.inst.CoinsAmount);
		run ("click ShopScreen.backBtn", "click ReloadBtn.reloadScene");
		Assert.Equal (new [] { "Background hills" }, Object.FindObjectsOfType<GameBackground> ().Select (b => b.name));
	}

	[Fact]
	public void purchaseRules ()
	{
		var item = ScriptableObject.CreateInstance<ScrObj_ShopItem> ();
		item.prefsKey = "item";
		item.paymentType = PaymentType.Coin;
		Assert.True (item.isPurchased);
		item.price = 30;
		MoneyManager.inst.addCoins (20);
		Assert.False (item.Purchase ());
		Assert.False (item.isPurchased);
		Assert.Equal (20, MoneyManager.inst.CoinsAmount);
		MoneyManager.inst.addCoins (10);
		Assert.True (item.Purchase ());
		Assert.True (item.isPurchased);
		Assert.Equal (0, MoneyManager.inst.CoinsAmount);
		item.Reset ();
		item.paymentType = PaymentType.InApp;
		item.price = 0;
		item.Purchase ();
		Assert.False (item.isPurchased);
	}

	[Fact]
	public void socialsGiveCoinsOnlyTheFirstTimeAndTheBadgeFollows ()
	{
		Assert.Contains ("OpenURL https://www.instagram.com/", run ("click MainMenuScreen.goInstagram"));
		Assert.True (MainMenuScreen.inst.facebookCoinTr.gameObject.activeSelf);
		run ("click MainMenuScreen.goInstagram");
		Assert.Equal (20, MoneyManager.inst.CoinsAmount);
		Assert.Contains ("OpenURL https://www.facebook.com/", run ("click MainMenuScreen.goFacebook", "click MainMenuScreen.goFacebook"));
		Assert.Equal (70, MoneyManager.inst.CoinsAmount);
		Assert.True (MainMenuScreen.inst.instafaceTr.gameObject.activeSelf);
		Assert.False (MainMenuScreen.inst.facebookCoinTr.gameObject.activeSelf);
	}

	[Fact]
	public void storeLinksOpenTheirPages ()
	{
		Assert.Contains ("id=com.example.dunkburger", run ("click MainMenuScreen.rateUsBtn"));
		Assert.Contains ("id=com.example.kingofthehill", run ("click GameOverScreen.rateUsBtn"));
		Assert.Contains ("id=com.example.kingofthehill", run ("click GameOverScreen.playKingOfTheHillBtn"));
	}

	[Fact]
	public void reloadButtonBringsAFreshScene ()
	{
		run ("click MainMenuScreen.startBtnClick");
		run (score);
		Assert.Equal (1, ProgressionManager.inst.Points);
		run ("click ReloadBtn.reloadScene");
		Assert.True (MainMenuScreen.inst.contentTr.gameObject.activeSelf);
		Assert.Equal (0, ProgressionManager.inst.Points);
	}

	[Fact]
	public void resetEverythingClearsSavedValues ()
	{
		run ("click MainMenuScreen.goInstagram", "click ProgressionManager.resetEverything");
		Assert.Equal (0, MoneyManager.inst.CoinsAmount);
		Assert.True (MainMenuScreen.inst.instagramCoinTr.gameObject.activeSelf);
	}
}

/*
 * Main menu that shows the coin total, toggles sound, opens the shop, store page and social pages,
 * and starts a run by raising startEvent and switching to the game screen. One-time social rewards
 * are tracked by two PlayerPrefs flags read through IsInstagramFirst and IsFacebookFirst. Update
 * reads them each frame to show exactly one reward badge.
 */
using UnityEngine;
using UnityEngine.UI;

using System;


public class MainMenuScreen : UiScreen {

    public static MainMenuScreen inst;

    /// <summary>
    /// Raised in startBtnClick before the screen swap; the null check skips it when nothing has
    /// subscribed.
    /// </summary>
    public event System.Action startEvent;

    public Text coinsText;

    [Header("Socials")]
    public Transform instagramCoinTr;
    public Transform facebookCoinTr;
    public Transform instafaceTr;

    [Header("Sounds")]
    public Image soundsImg;
    public Sprite soundsOnSpr;
    public Sprite soundsOffSpr;

    private void Awake() {
        inst = this;
    }

    private void Start() {
        // The initial sprite matches the saved sound state; soundsBtn refreshes it after each
        // toggle.
        soundsImg.sprite = SoundManager.instance.IsSoundsOn ? soundsOnSpr : soundsOffSpr;
    }

    private void Update() {
        coinsText.text = MoneyManager.inst.CoinsAmount.ToString("0");

        instagramCoinTr.gameObject.SetActive(false);
        facebookCoinTr.gameObject.SetActive(false);
        instafaceTr.gameObject.SetActive(false);

        // Badge priority is the Instagram reward if unclaimed, otherwise the Facebook one,
        // otherwise the combined badge once both are claimed.
        if (IsInstagramFirst) {
            instagramCoinTr.gameObject.SetActive(true);
        }
        else if (IsFacebookFirst) {
            facebookCoinTr.gameObject.SetActive(true);
        }
        else if (!IsInstagramFirst && !IsFacebookFirst){
            instafaceTr.gameObject.SetActive(true);
        }
    }


    public void startBtnClick() {
        SoundManager.instance.PlaySingle(SoundLib.inst.getStartBtnSfx());
        if (startEvent != null) {
            startEvent();
        }
        close();
        GameScreen.inst.open();
    }

    public void soundsBtn() {
        SoundManager.instance.switchSounds();
        SoundManager.instance.PlaySingle(SoundLib.inst.getMenuBtnSfx());
        soundsImg.sprite = SoundManager.instance.IsSoundsOn ? soundsOnSpr : soundsOffSpr;
    }

    public void shopBackgroundsBtn() {
        SoundManager.instance.PlaySingle(SoundLib.inst.getMenuBtnSfx());
        close();
        ShopScreen.inst.open();
    }

    public void rateUsBtn() {
        SoundManager.instance.PlaySingle(SoundLib.inst.getMenuBtnSfx());

        string appUrl = "https://play.google.com/store/apps/details?id=com.example.dunkburger";
        Application.OpenURL(appUrl);
    }

    private const string instagramKey = "instagram-first";
    private const string facebookKey = "facebook-first";

    public void goInstagram() {
        SoundManager.instance.PlaySingle(SoundLib.inst.getMenuBtnSfx());

        // The flag is set to 1 before the coins are added, so the 20-coin reward is granted only
        // on the first visit; later visits just open the page.
        if (IsInstagramFirst) {
            PlayerPrefs.SetInt(instagramKey, 1);
            MoneyManager.inst.addCoins(20);
        }

        Application.OpenURL("https://www.instagram.com/example_games/");
    }

    /// <summary>
    /// Reading this creates the key as 0 when it is missing, so a fresh install reports true until
    /// goInstagram writes 1.
    /// </summary>
    private bool IsInstagramFirst{
        get{
            if (!PlayerPrefs.HasKey(instagramKey)) {
                PlayerPrefs.SetInt(instagramKey, 0);
            }
            return PlayerPrefs.GetInt(instagramKey) == 0;
        } 
    }

    public void goFacebook() {
        SoundManager.instance.PlaySingle(SoundLib.inst.getMenuBtnSfx());

        if (IsFacebookFirst) {
            PlayerPrefs.SetInt(facebookKey, 1);
            MoneyManager.inst.addCoins(50);
        }

        Application.OpenURL("https://www.facebook.com/groups/example-games/");
    }

    private bool IsFacebookFirst {
        get{
            if (!PlayerPrefs.HasKey(facebookKey)) {
                PlayerPrefs.SetInt(facebookKey, 0);
            }
            return PlayerPrefs.GetInt(facebookKey) == 0;
        } 
    }
}

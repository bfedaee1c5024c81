/*
 * Background shop that lets the player page through backgrounds, preview each one, and buy or
 * equip it. setupBkg sets the buy, equip and using-now buttons for the current entry and shows
 * only its GameBackground. updateSavedBkg instead shows the equipped background, found by its
 * PlayerPrefs key, and backBtn calls it so leaving the shop restores that background. The equipped
 * key is stored in PlayerPrefs through equipedBkg.
 */
using UnityEngine;
using UnityEngine.UI;

using System;

public enum ShopCategory {
    backgrounds
}


public class ShopScreen : UiScreen {

    public static ShopScreen inst;

    public Text coinsText;

    public Transform equipBtnBtn;
    public Transform usingNowBtnBtn;
    public Transform purchaseBtnBtn;
    public Transform prevBtnBtn;
    public Transform nextBtnBtn;
    public Text priceText;

    [Space(10)]
    public ScrObj_Background[] backgrounds;
    public GameBackground[] realBackgrounds;

    private ScrObj_Background currBkg;
    /// <summary>
    /// Index into backgrounds; reset to 0 on each open and kept in range by Mathf.Clamp.
    /// </summary>
    private int bkgIndex;

    private const string equipedBkgKey = "background-eqiped";


    private void Awake() {
        inst = this;
    }

    private void Start() {
        updateSavedBkg();
    }

    void updateSavedBkg() {
        foreach (GameBackground b in realBackgrounds) {
            // Matches by prefsKey against the saved key, not by the previewed asset.
            b.gameObject.SetActive(b.bkgInfo.prefsKey.Equals(equipedBkg));
        }
    }

    public override void open() {
        bkgIndex = 0;
        setupBkg(backgrounds[bkgIndex]);
        base.open();
    }

    private void Update() {

        coinsText.text = MoneyManager.inst.CoinsAmount.ToString("0");

    }

    public void backBtn() {
        SoundManager.instance.PlaySingle(SoundLib.inst.getMenuBtnSfx());
        close();
        updateSavedBkg();
        MainMenuScreen.inst.open();
    }

    public void nextBtn() {
        SoundManager.instance.PlaySingle(SoundLib.inst.getMenuBtnSfx());
        // Clamped so repeated taps stop at the ends: with 3 backgrounds at index 2, next stays at
        // 2.
        bkgIndex = Mathf.Clamp(bkgIndex + 1, 0, backgrounds.Length - 1);
        setupBkg(backgrounds[bkgIndex]);
    }

    public void prevBtn() {
        SoundManager.instance.PlaySingle(SoundLib.inst.getMenuBtnSfx());
        bkgIndex = Mathf.Clamp(bkgIndex - 1, 0, backgrounds.Length - 1);
        setupBkg(backgrounds[bkgIndex]);
    }

    private void chooseBkg() {
        SoundManager.instance.PlaySingle(SoundLib.inst.getMenuBtnSfx());

    }

    public void setupBkg(ScrObj_Background bkg) {
        currBkg = bkg;

        // Owned entries offer equip and unowned ones offer purchase with their price; the
        // equipped-key check below then overrides both with using-now.
        if (bkg.isPurchased) {
            equipBtnBtn.gameObject.SetActive(true);
            purchaseBtnBtn.gameObject.SetActive(false);
            usingNowBtnBtn.gameObject.SetActive(false);
        }
        else {
            equipBtnBtn.gameObject.SetActive(false);
            purchaseBtnBtn.gameObject.SetActive(true);
            usingNowBtnBtn.gameObject.SetActive(false);

            priceText.text = currBkg.price.ToString("0");
        }

        if (currBkg.prefsKey == equipedBkg) {
            equipBtnBtn.gameObject.SetActive(false);
            purchaseBtnBtn.gameObject.SetActive(false);
            usingNowBtnBtn.gameObject.SetActive(true);

        }

        // The arrows hide at the ends of the list, for example prev is hidden at index 0.
        nextBtnBtn.gameObject.SetActive(!(bkgIndex == backgrounds.Length - 1));
        prevBtnBtn.gameObject.SetActive(!(bkgIndex == 0));


        foreach (GameBackground b in realBackgrounds) {
            // Previews the selected background by asset reference, which can differ from the
            // equipped one until backBtn restores it.
            b.gameObject.SetActive(b.bkgInfo == currBkg);
        }
    }

    public void purchaseBkg() {
        // Purchase decides success; on true the entry is set up again so its buttons reflect its
        // new state.
        if (currBkg.Purchase()) {
            SoundManager.instance.PlaySingle(SoundLib.inst.getBuySfx());
            setupBkg(currBkg);
        }
        else {
            SoundManager.instance.PlaySingle(SoundLib.inst.getNoMoneySfx());
        }
    }

    public void equipBtn() {
        SoundManager.instance.PlaySingle(SoundLib.inst.getMenuBtnSfx());
        if (currBkg.isPurchased) {
            equipedBkg = currBkg.prefsKey;
            updateSavedBkg();
            if (currBkg.prefsKey == equipedBkg) {
                equipBtnBtn.gameObject.SetActive(false);
                purchaseBtnBtn.gameObject.SetActive(false);
                usingNowBtnBtn.gameObject.SetActive(true);
            }
        }
    }

    public string equipedBkg {
        get {
            // The first read seeds the key with the first background's key, so backgrounds[0]
            // counts as equipped on a fresh install.
            if (!PlayerPrefs.HasKey(equipedBkgKey)) {
                PlayerPrefs.SetString(equipedBkgKey, backgrounds[0].prefsKey);
            }
            return PlayerPrefs.GetString(equipedBkgKey);
        }
        set {
            PlayerPrefs.SetString(equipedBkgKey, value);
        }
    }
}

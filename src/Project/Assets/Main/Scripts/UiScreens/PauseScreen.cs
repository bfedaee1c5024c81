/*
 * Pause menu that shows score and coins each frame and offers a sound toggle, a resume back to the
 * game screen, or a full reload of the "game" scene.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using UnityEngine.SceneManagement;

using Random = UnityEngine.Random;

public class PauseScreen : UiScreen {

    public static PauseScreen inst;

    public Text scoreText;
    public Text coinsText;

    [Header("Sounds")]
    public Image soundsImg;
    public Sprite soundsOnSpr;
    public Sprite soundsOffSpr;


    private void Awake() {
        inst = this;
    }

    private void Start() {
        soundsImg.sprite = SoundManager.instance.IsSoundsOn ? soundsOnSpr : soundsOffSpr;
    }

    private void Update() {
        scoreText.text = ProgressionManager.inst.Points.ToString("0");
        coinsText.text = MoneyManager.inst.CoinsAmount.ToString("0");
    }

    public void soundsBtn() {
        SoundManager.instance.switchSounds();
        SoundManager.instance.PlaySingle(SoundLib.inst.getMenuBtnSfx());
        soundsImg.sprite = SoundManager.instance.IsSoundsOn ? soundsOnSpr : soundsOffSpr;
    }

    public void resumeBtn() {
        SoundManager.instance.PlaySingle(SoundLib.inst.getMenuBtnSfx());
        // Unpauses before swapping screens, so the game resumes as the HUD reappears.
        PauseMan.inst.unpause();
        close();
        GameScreen.inst.open();
    }

    public void mainMenuBtn() {
        SoundManager.instance.PlaySingle(SoundLib.inst.getMenuBtnSfx());
        // Unpauses first, then reloads the whole "game" scene instead of switching screens, which
        // loads the scene's objects again.
        PauseMan.inst.unpause();
        SceneManager.LoadScene("game");
    }

    public override void open() {
        base.open();

        // Refreshed on every open because the sound setting can be toggled on the main menu after
        // Start has run.
        soundsImg.sprite = SoundManager.instance.IsSoundsOn ? soundsOnSpr : soundsOffSpr;
    }
}

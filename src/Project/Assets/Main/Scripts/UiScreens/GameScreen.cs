/*
 * Game HUD that each frame copies score, coins and remaining health from their managers into the
 * UI, and switches to the game-over or pause screen when the player dies or pauses.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameScreen : UiScreen {

    public static GameScreen inst;

    public Text scoreText;
    public Text coinsText;

    public Transform[] healthIcons;

    private void Awake() {
        inst = this;
    }

    private void Start() {
        FigureCreator.inst.gameOverEvent += onPlayerDie;
        
    }

    void onPlayerDie() {
        close();
        GameOverScreen.inst.open();
    }

    private void Update() {
        scoreText.text = ProgressionManager.inst.Points.ToString("0");
        coinsText.text = MoneyManager.inst.CoinsAmount.ToString("0");

        foreach (Transform t in healthIcons) {
            t.gameObject.SetActive(false);
        }

        // All icons are hidden first, then the first HealthLeft are shown: with 3 icons and 2
        // health, icons 0 and 1 stay visible.
        for (int i = 0; i < FigureCreator.inst.HealthLeft; i++) {
            healthIcons[i].gameObject.SetActive(true);
        }
    }

    public void pauseBtn() {
        SoundManager.instance.PlaySingle(SoundLib.inst.getMenuBtnSfx());
        close();
        PauseScreen.inst.open();
        PauseMan.inst.pause();
    }

}

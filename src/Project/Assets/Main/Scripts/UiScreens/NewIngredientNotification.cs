/*
 * Pop-up that listens for ProgressionManager's new-ingredient event, shows that ingredient's
 * unlock message with a sound, and hides itself one second later.
 */
using UnityEngine;
using UnityEngine.UI;



public class NewIngredientNotification : UiScreen {

    public static NewIngredientNotification inst;
    public Text unlockedMsgText;

    private void Awake() {
        inst = this;
    }

    private void Start() {
        ProgressionManager.inst.newIngredientEvent += onNewIngredientUnlocked;
    }

    private void onNewIngredientUnlocked(IngredientProgression newingredient) {
        // The text is set before open, so the message is already in place when the content becomes
        // visible.
        unlockedMsgText.text = newingredient.unlockMessage;
        open();
    }

    public override void open() {
        base.open();
        SoundManager.instance.PlaySingle(SoundLib.inst.getNewIngredientSfx());
        Invoke("close", 1f);
    }
}

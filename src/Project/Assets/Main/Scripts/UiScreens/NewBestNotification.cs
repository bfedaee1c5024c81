/*
 * Brief notice that, when opened, closes itself one second later through Invoke calling close by
 * name.
 */
using UnityEngine;
using UnityEngine.UI;



public class NewBestNotification : UiScreen {

    public static NewBestNotification inst;

    private void Awake() {
        inst = this;
    }

    public override void open() {
        base.open();
        Invoke("close", 1f);
    }
}

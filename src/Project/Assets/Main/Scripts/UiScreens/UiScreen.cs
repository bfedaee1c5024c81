/*
 * Base for the screens: open and close only toggle the contentTr object, and subclasses override
 * them to add sounds, timers or refreshes.
 */
using UnityEngine;
using UnityEngine.UI;



public abstract class UiScreen : MonoBehaviour {

    public Transform contentTr;

    public virtual void open() {
        contentTr.gameObject.SetActive(true);
    }

    public virtual void close() {
        contentTr.gameObject.SetActive(false);
    }
}

/*
 * Full-screen promo video for the first load. While firstLoadVar is set, Awake opens it with a
 * random muted clip and then clears the flag. The promo button or close stops playback and clears
 * playing.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using UnityEngine.Video;

using Random = UnityEngine.Random;

public class PromoScreen : UiScreen {

    public static PromoScreen inst;

    public Image promoImg;
    public VideoPlayer videoPl;
    public VideoClip[] clips;

    public bool playing = false;

    public BoolVariable firstLoadVar;

    private void Awake() {
        inst = this;

        if (firstLoadVar.RuntimeValue) {
            open();
            // Random.Range with ints excludes the upper bound, so the index runs from 0 to
            // clips.Length - 1.
            videoPl.clip = clips[Random.Range(0, clips.Length)];
            // Mutes audio track 0 of the clip.
            videoPl.SetDirectAudioVolume(0, 0f);
            videoPl.Play();
            playing = true;
            firstLoadVar.RuntimeValue = false;
        }
    }

    public void getPromo() {
        SoundManager.instance.PlaySingle(SoundLib.inst.getMenuBtnSfx());

        string appUrl = "https://play.google.com/store/apps/details?id=com.example.kingofthehill";

        videoPl.Stop();
        close();
        playing = false;
        Application.OpenURL(appUrl);
    }

    public override void close() {
        base.close();
        videoPl.Stop();
        playing = false;
    }
}

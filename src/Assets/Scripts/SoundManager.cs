/*
 * Plays effects and music under an on/off sound setting kept in PlayerPrefs. Music runs at 0.221
 * volume normally and switches to the pause theme on pause. Effects play as one-shots on a shared
 * source, and both effect methods return early when sounds are off.
 */
using System;
using UnityEngine;

public class SoundManager : MonoBehaviour
{
    public static SoundManager instance = null;
    public AudioSource efxSource;
    public AudioSource musicSource;

    public float lowPitchRange = .95f;
    public float highPitchRange = 1.05f;

    const string soundsKey = "sounds";

    private void Awake ()
    {
        instance = this;
    }

    private void Start ()
	{
        efxSource.volume = IsSoundsOn ? 1 : 0;
		musicSource.volume = IsSoundsOn ? 0.221f : 0;

		PauseMan.inst.pauseChangeEvent += onPauseChange;
    }

    void Update()
    {
		// Recomputes the music volume each frame: silent while the promo screen plays or sounds
		// are off, otherwise 0.221.
		musicSource.volume = PromoScreen.inst.playing ? 0 : IsSoundsOn ? 0.221f : 0;
    }

	void onPauseChange (bool status)
	{
		musicSource.clip = status ? SoundLib.inst.pauseThemeMsc : SoundLib.inst.mainThemeMsc;
		musicSource.volume = IsSoundsOn ? status ? 1 : 0.221f : 0;
		musicSource.Play();
	}

    public bool IsSoundsOn {
        get
        {
            // The first read stores 1, so sounds default to on.
            if (!PlayerPrefs.HasKey(soundsKey))
            {
                PlayerPrefs.SetInt(soundsKey, 1);
            }
            return PlayerPrefs.GetInt(soundsKey) == 1;
        }
    }

    public void PlaySingle (AudioClip clip)
    {
        if (!IsSoundsOn)
            return;

        efxSource.PlayOneShot (clip);
    }

    public void RandomizeSfx (params AudioClip[] clips)
    {
        if (!IsSoundsOn)
            return;

        int randomIndex = UnityEngine.Random.Range(0, clips.Length);
        float randomPitch = UnityEngine.Random.Range(lowPitchRange, highPitchRange);

        // The pitch stays set on efxSource, so later PlaySingle calls use it too.
        efxSource.pitch = randomPitch;
        efxSource.PlayOneShot(clips[randomIndex]);
    }

    public void switchSounds ()
    {
        // Reads IsSoundsOn before writing, so the setting flips; the volume lines then read the
        // new value.
        PlayerPrefs.SetInt(soundsKey, IsSoundsOn ? 0 : 1);

		efxSource.volume = IsSoundsOn ? 1 : 0;
		musicSource.volume = IsSoundsOn ? PauseMan.inst.IsPaused ? 1 : 0.221f : 0;
    }

	public void restoreSoundsAndMusicAfterAd ()
	{
		if(IsSoundsOn)
		{
			musicSource.volume = IsSoundsOn ? 0.221f : 0;
			musicSource.Play();
		}

		AudioListener.volume = 1;
	}
}

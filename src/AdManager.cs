using System.Collections;
using UnityEngine;
using System;
using UnityEngine.Advertisements;

public class AdManager : MonoBehaviour
{

	public static AdManager inst;

	public event Action finishedAd;
	public event Action skippedAd;
	public event Action failedAd;

	private bool unityAdsInitialized = false;

	public bool showingAd = false;

	private string iosGameID="YOUR_IOS_GAME_ID";
	private string androidGameID = "YOUR_ANDROID_GAME_ID"; 
	private string skippableKey="showskippableamount";
	private string hasAdsKey="hasads";
	
	void Awake ()
	{
		if (inst == null) {
			inst = this;
		} else if (inst != this) {
			Destroy (gameObject);
		}

		DontDestroyOnLoad (gameObject);
	}
	
	void Start ()
	{
		StartCoroutine (checkInternetConnection ());
	}

	private IEnumerator checkInternetConnection ()
	{
		float timeCheck = 0.5f;

		while (!unityAdsInitialized) {
			WWW www = new WWW ("http://google.com");
			float t1 = Time.fixedTime;
			yield return www;
			if (www.error == null || www.error == string.Empty) {
#if UNITY_IOS
				Advertisement.Initialize (iosGameID);
#else
				Advertisement.Initialize (androidGameID);
#endif
				unityAdsInitialized = true;
				Debug.Log ("Ads Initialized. There is an internet connection!");
				break;
			} else {
				Debug.Log ("Error with accessing internet connection: " + www.error);
			}
			float t2 = Time.fixedTime - t1;
			if (t2 < timeCheck) {
				yield return new WaitForSeconds (timeCheck - t2);
			}
		}
		Debug.Log ("Ads should be initialized for now: " + unityAdsInitialized);
	}

	public void ShowSkippableAd ()
	{

		Debug.Log (string.Format ("Platform is {0}supported\nUnity Ads {1}initialized",
				                 Advertisement.isSupported ? string.Empty : "not ",
				                 Advertisement.isInitialized ? string.Empty : "not "));


		if (!Advertisement.IsReady ("video")) {
			Debug.Log ("placement state: " + Advertisement.GetPlacementState ("video").ToString ());
			Debug.Log (string.Format ("Ads not ready for placement '{0}'", "video"));
			return;
		}

		var options = new ShowOptions { resultCallback = HandleShowResult };
		showingAd = true;
		Advertisement.Show ("video", options);
	}

	public void ShowRewardedAd ()
	{
		Debug.Log (string.Format ("Platform is {0}supported\nUnity Ads {1}initialized",
				                 Advertisement.isSupported ? string.Empty : "not ",
				                 Advertisement.isInitialized ? string.Empty : "not "));

		if (!Advertisement.IsReady ("rewardedVideo")) {
			Debug.Log ("placement state: " + Advertisement.GetPlacementState ("rewardedVideo").ToString ());
			Debug.Log (string.Format ("Ads not ready for placement '{0}'", "rewardedVideo"));
			return;
		}

		var options = new ShowOptions { resultCallback = HandleShowResult };
		showingAd = true;
		Advertisement.Show ("rewardedVideo", options);
	}

	
	private void HandleShowResult (ShowResult result)
	{
		switch (result) {
		case ShowResult.Finished:
			Debug.Log ("The ad was successfully shown.");
			if (finishedAd != null) {
				finishedAd ();
			}
			break;
		case ShowResult.Skipped:
			if (skippedAd != null) {
				skippedAd ();
			}
			Debug.Log ("The ad was skipped before reaching the end.");
			break;
		case ShowResult.Failed:
			if (failedAd != null) {
				failedAd ();
			}
			Debug.LogError ("The ad failed to be shown.");
			break;
		}

		showingAd = false;
	}

	public bool HaveToShowSkippable {
		get { 
			if (!PlayerPrefs.HasKey (skippableKey)) {
				PlayerPrefs.SetInt (skippableKey, 0);
			}

			int skipAmount = 3;

			if (amountToShowSkippable >= skipAmount) {
				Debug.Log ("gotta show ad now");
				PlayerPrefs.SetInt (skippableKey, 0);
				return true;
			} else {
				Debug.Log ("not showing yet: " + amountToShowSkippable);
				return false;
			}
		}
	}

	private int amountToShowSkippable {
		get { 
			if (!PlayerPrefs.HasKey (skippableKey)) {
				PlayerPrefs.SetInt (skippableKey, 0);
			}

			return PlayerPrefs.GetInt (skippableKey);
		}
	}

	public void incSkippableAmount()
	{
		PlayerPrefs.SetInt (skippableKey, amountToShowSkippable + 1);
	}

	public bool HaveAds {
		get { 
			if (!PlayerPrefs.HasKey (hasAdsKey)) {
				PlayerPrefs.SetInt (hasAdsKey, 1);
			}

			return PlayerPrefs.GetInt (hasAdsKey) == 1;
		}
	}

	public void removeAds()
	{
		PlayerPrefs.SetInt (hasAdsKey, 0);
	}

}

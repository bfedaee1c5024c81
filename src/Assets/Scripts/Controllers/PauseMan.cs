/*
 * Pauses and resumes by setting Time.timeScale to 0 or 1 and tracking the flag; listeners get true
 * before the pause and false after resuming.
 */
using UnityEngine;
using System;

public class PauseMan : MonoBehaviour
{
	public static PauseMan inst;

	public event Action<bool> pauseChangeEvent;

	bool paused = false;

	private void Awake () 
	{
		inst = this;
	}

	public void pause () 
	{
		if (pauseChangeEvent != null)
			pauseChangeEvent (true);
			
		Time.timeScale = 0f;
		paused = true;
	}

	public void unpause () 
	{
		Time.timeScale = 1f;
		paused = false;

		if (pauseChangeEvent != null)
			pauseChangeEvent (false);
	}

	public bool IsPaused => paused;
}

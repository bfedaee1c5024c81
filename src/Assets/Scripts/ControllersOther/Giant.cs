/*
 * Animates the giant. It starts on game start, plays an ingest animation and sound whenever a
 * figure reaches the throat, and from score 13 runs a loop that now and then triggers eructation.
 * The eructation AudioSource volume follows the sound setting every frame.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Giant : MonoBehaviour
{
	public static Giant inst;

	[SerializeField] protected Animator animator;
	[SerializeField] protected AudioSource eructationSfx;
	IEnumerator eructationCor;

	private void Awake ()
	{
		inst = this;
	}

	private void Start ()
	{
		MainMenuScreen.inst.startEvent += onGameStart;
		FigureCreator.inst.figureCreatedEvent += onFigureCreated;
	}

	private void Update ()
	{
		eructationSfx.volume = SoundManager.instance.IsSoundsOn ? 1 : 0;
	}

	void onGameStart ()
	{
		animator.SetTrigger("start");
	}

	void onFigureCreated (Figure f)
	{
		f.inThroatEvent += onFigureInThroat;
	}

	void onFigureInThroat (Figure f)
	{
		animator.SetTrigger("ingest");
		f.inThroatEvent -= onFigureInThroat;

		SoundManager.instance.PlaySingle(SoundLib.inst.getOmnomSfx());
	}

	void onDoneIngestAnim ()
	{
		animator.ResetTrigger("ingest");
		animator.SetBool("idle", true);
		animator.SetInteger("idle_number", UnityEngine.Random.Range(0, 6));
		// Leaves idle on for only 0.1 s, so it acts as a short pulse.
		Invoke("turnOffIdle", 0.1f);
	}

	void turnOffIdle ()
	{
		animator.SetBool("idle", false);

	}

	IEnumerator eructationProcess ()
	{
		while(true)
		{
			// Each second there is about a 5% chance to eructate for 2.5 to 7.5 seconds, that is 5
			// × 0.5 to 5 × 1.5.
			if(UnityEngine.Random.value > 0.95f)
			{
				animator.SetBool("eructation", true);
				yield return new WaitForSeconds(5*(UnityEngine.Random.value+0.5f));
				eructationSfx.Stop();
				animator.SetBool("eructation", false);
			}

			yield return new WaitForSeconds(1);
		}
	}

	public void trackScore (int currentScore)
	{
		// The null check starts the loop only once.
		if(currentScore >= 13 && eructationCor == null)
		{
			eructationCor = eructationProcess();
			StartCoroutine(eructationCor);
		}	
	}

	public void startPlayingEructationSfx ()
	{
		eructationSfx.Play();
	}
}

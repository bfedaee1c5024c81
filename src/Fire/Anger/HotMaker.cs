/*
 * Turns on a timed hot mode once three figures in a row reach the throat. A figure destroyed
 * without reaching it clears the streak and ends hot mode, and a coroutine ends hot mode after
 * hotDuration seconds.
 */
using System.Collections;
using UnityEngine;
using System;

public class HotMaker : MonoBehaviour
{

	public static HotMaker inst;

	public event Action<bool> hotChangeEvent;

	private float hotAmount = 0;

	private bool hot = false;

	[SerializeField]
	private float hotDuration = 10f;

	private int inRowAmount = 0;


	void Awake ()
	{
		inst =this;
	}
	
	void Start ()
	{
		FigureCreator.inst.figureCreatedEvent += onFigureCreated;
		StartCoroutine (hotProcess ());
		
	}

	private void onFigureCreated (Figure f)
	{
		f.inThroatEvent += onIngredientInThroat;
		f.onDestroyEvent += onFigureDestroy;
	}

	private void onFigureDestroy (Figure f,Collider2D col)
	{
		f.onDestroyEvent -= onFigureDestroy;
		if (!f.WasInThroat) {
			inRowAmount=0;
			if (hot) {
				turnOffHot ();
			}
		}
	}



	private void onIngredientInThroat (Figure f)
	{
		
		f.inThroatEvent -= onIngredientInThroat;

		// Restarts the hot timer, so every catch during hot mode extends it.
		hotAmount = 0f;

		inRowAmount++;

		// The timer ending does not clear the streak, so the next catch after it turns hot mode
		// straight back on.
		if (!hot && inRowAmount>=3) {
			gethot ();
		}
	}


	public void gethot ()
	{
		// The event fires before hot is set, so listeners that read IsHot inside it still see
		// false.
		if (hotChangeEvent != null) {
			hotChangeEvent (true);
		}
		hot = true;
	}

	IEnumerator hotProcess(){
		while (true) {
			while (!hot) {
				yield return null;
			}
			hotAmount = 0;
			while (hotAmount < hotDuration && hot) {
				yield return null;
				hotAmount += Time.deltaTime;
			}

			if (hot) {
				turnOffHot ();
			}
		}
	}

	void turnOffHot ()
	{
		hot = false;
		if (hotChangeEvent != null) {
			hotChangeEvent (false);
		}
	}

	public bool IsHot {
		get {
			return hot;
		}
	}

	/// <summary>
	/// Remaining share of hot time: hotAmount 2.5 of 10 seconds gives 0.75.
	/// </summary>
	public float HotPercentage{
		get { 
			return 1f - Mathf.Clamp01(hotAmount / hotDuration);
		}
	}


}

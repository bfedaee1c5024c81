/*
 * Scores each figure that reaches the throat and decides which ingredients can be handed out. It
 * subscribes to every created figure; a throat hit adds a point, plays sounds, saves a new best in
 * PlayerPrefs, spawns coins, and passes the score to the bird and giant scripts. Ingredients join
 * the pool once the saved best score meets their pointsRequire, and getIngredient picks one at
 * random from that pool.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "IngredientProgression", menuName = "ScrObj/IngredientProgression")]
public class IngredientProgression : ScriptableObject
{
    [SerializeField] public int pointsRequire;
    [SerializeField] public string unlockMessage;
    [SerializeField] public Figure figureInstance;
    [SerializeField] public float mass = 1f;
    [SerializeField] public float previewLength = 1f;
}

public class ProgressionManager : MonoBehaviour
{
	public static ProgressionManager inst;

	public event Action<IngredientProgression> newIngredientEvent;

	[SerializeField] IngredientProgression[] allIngredients;

	[Header("Test Ingredient")]
	[SerializeField] bool test;

	[SerializeField] IngredientProgression alwaysGive;

	int points;

	List<IngredientProgression> possibleIngredients = new List<IngredientProgression>();
	bool wasNewBestAlready;

	private void Awake ()
	{
		inst = this;
	}

	private void Start ()
	{
        points = 0;
		test = false;
		updatePossibleIngredients();
		FigureCreator.inst.figureCreatedEvent += onFigureCreated;

		wasNewBestAlready = false;
    }

	void onFigureCreated (Figure f)
	{
		f.inThroatEvent += onFigureInThroat;
	}

	void onFigureInThroat (Figure f)
	{
		// Unsubscribing on the first call means each figure scores at most once.
		f.inThroatEvent -= onFigureInThroat;

		if(HotMaker.inst.IsHot)
		{
			SoundManager.instance.PlaySingle(SoundLib.inst.getApplauseSfx());
		}

		if (!test)
		{
			// Runs before points++ and before the pool update, so it compares the score about to
			// be reached against the old pool. Example: pointsRequire 10, best 9, points 9;
			// nextPoints 10 fires the event, then the best becomes 10 and the pool adds the
			// ingredient.
			notifyNewIngredients(points + 1);
		}

		points++;

		SoundManager.instance.PlaySingle(SoundLib.inst.getNewScoreSfx());

		if (points > BestScore)
		{
			PlayerPrefs.SetInt(bestscoreKey, points);

			// Plays the new-best sound and notification only for the first new best during this
			// component's life.
			if(!wasNewBestAlready)
			{
				SoundManager.instance.PlaySingle(SoundLib.inst.getNewBestSfx());
				wasNewBestAlready = true;
				NewBestNotification.inst.open ();
			}
		}

		updatePossibleIngredients ();

		int coinAmount = HotMaker.inst.IsHot ? 3 : 1;
		for(int i=0; i<coinAmount; i++)
		{
			MoneyManager.inst.generateCoin(f.transform.position);
		}

		BirdManager.inst.trackScore(points);
		Giant.inst.trackScore(points);
	}

	void notifyNewIngredients (int nextPoints)
	{
		foreach (IngredientProgression p in allIngredients)
		{
			if (nextPoints >= p.pointsRequire && possibleIngredients.Contains(p) == false)
			{
				if (newIngredientEvent != null)
					newIngredientEvent(p);
			}
		}
	}

	void updatePossibleIngredients ()
	{
		foreach (IngredientProgression p in allIngredients)
		{
			if (BestScore >= p.pointsRequire && possibleIngredients.Contains(p) == false)
				possibleIngredients.Add(p);
		}
	}

	public IngredientProgression getIngredient ()
	{
		if (test)
			return alwaysGive;

		return possibleIngredients[UnityEngine.Random.Range(0, possibleIngredients.Count)];
	}

	public int Points {
		get 
		{
			return points;
		}
	}

	const string bestscoreKey = "bestscore"; 

	public int BestScore
	{
		get
		{	
			if (!PlayerPrefs.HasKey (bestscoreKey)) {
				PlayerPrefs.SetInt (bestscoreKey, 0);
			}

			return PlayerPrefs.GetInt (bestscoreKey);
		}
	}

	[ContextMenu("Reset Everything")]
	public void resetEverything ()
	{
		PlayerPrefs.DeleteAll();
	}
}

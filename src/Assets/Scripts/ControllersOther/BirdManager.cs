/*
 * Keeps a score-based number of birds flying in two lanes. Start places the spawn points 2 units
 * beyond each side of the camera view and starts two coroutines. Every frame, each coroutine
 * spawns a bird whenever its lane holds fewer than the target, and onBirdDie removes dead birds so
 * they get replaced.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BirdManager : MonoBehaviour
{
	public static BirdManager inst;

	[SerializeField] Transform birdHighCreatePos;
	[SerializeField] Transform birdLowCreatePos;
	[SerializeField] Bird birdInstance;

	int lowBirdAmount;
	int highBirdAmount;

	List<Bird> lowBirds = new List<Bird>();
	List<Bird> highBirds = new List<Bird>();

	private void Awake ()
	{
		inst = this;
	}

	private void Start ()
	{
		birdHighCreatePos.position = new Vector3(Cam.inst.tr.position.x + Cam.inst.width + 2f, birdHighCreatePos.position.y, 0);
		birdLowCreatePos.position = new Vector3(Cam.inst.tr.position.x - Cam.inst.width - 2f, birdLowCreatePos.position.y, 0);

		StartCoroutine(createAndTrackLowBird());
		StartCoroutine(createAndTrackHighBird());
	}

	public void trackScore (int currentScore)
	{
		// The thresholds only raise the targets: score 5 gives one low bird, 7 one high, 20 two
		// low, 25 two high; score 22 means two low and one high.
		if(currentScore >= 5)
		{
			lowBirdAmount = 1;
		}

		if(currentScore >= 7)
		{
			highBirdAmount = 1;
		}

		if(currentScore >= 20)
		{
			lowBirdAmount = 2;
		}

		if(currentScore >= 25)
		{
			highBirdAmount = 2;
		}
	}

	IEnumerator createAndTrackLowBird ()
	{
		while (true)
		{
			if (lowBirds.Count < lowBirdAmount)
			{
				createBird(BirdLevel.low);
			}
			
			yield return null;
		}
	}

	IEnumerator createAndTrackHighBird ()
	{
		while (true)
		{
			if (highBirds.Count < highBirdAmount)
			{
				createBird(BirdLevel.high);
			}
			
			yield return null;
		}
	}

	public void createBird (BirdLevel lvl)
	{
		Vector3 createPos = birdLowCreatePos.position;
		List<Bird> list = lowBirds;
		float teleportPosHor = birdLowCreatePos.position.x;

		// Each lane starts at its own side and wraps at the opposite side's spawn x; low birds
		// begin on the left and fly right.
		switch (lvl)
		{
			case BirdLevel.low:
				createPos = birdLowCreatePos.position;
				list = lowBirds;
				teleportPosHor = birdHighCreatePos.position.x;
				break;
			case BirdLevel.high:
				createPos = birdHighCreatePos.position;
				list = highBirds;
				teleportPosHor = birdLowCreatePos.position.x;
				break;
		}

		Bird b = Instantiate(birdInstance, createPos, Quaternion.identity);
		b.deadEvent += onBirdDie;
		b.init(createPos, teleportPosHor, lvl);

		list.Add(b);
	}

	public void onBirdDie (Bird bird)
	{
		bird.deadEvent -= onBirdDie;

		if(lowBirds.Contains(bird))
		{
			lowBirds.Remove(bird);
		}

		if(highBirds.Contains(bird))
		{
			highBirds.Remove(bird);
		}
	}
}

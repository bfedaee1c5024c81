using System.Linq;
using UnityEngine;
using Xunit;

public class PlayTests : Scene
{
	static Figure newestFigure () => Object.FindObjectsOfType<Figure> ().Last ();

	static Rigidbody2D part (Figure f) => f.GetComponentsInChildren<Rigidbody2D> () [0];

	[Fact]
	public void startingAGameShowsHealthAndAFigureWaits ()
	{
		run ("click MainMenuScreen.startBtnClick");
		Assert.False (MainMenuScreen.inst.contentTr.gameObject.activeSelf);
		Assert.Equal (3, GameScreen.inst.healthIcons.Count (h => h.gameObject.activeInHierarchy));
		Assert.Equal (FigureCreator.inst.createPosTr, newestFigure ().transform.parent);
		Assert.Equal ("Bun(Clone)", newestFigure ().name);
	}

	[Fact]
	public void aPullShootsTheFigureAgainstItAndAShortOneShootsNothing ()
	{
		ProgressionManager.inst.getIngredient ().mass = 2;
		run ("click MainMenuScreen.startBtnClick");
		Assert.Contains ("Sfx: PlayOneShot ropeSfx", run ("touch 540 900", "release", "touch 540 900", "drag 540 880", "release"));
		Assert.Equal (FigureCreator.inst.createPosTr, newestFigure ().transform.parent);
		run ("touch 540 900", "drag 540 500");
		LineRenderer preview = Slingshot.inst.GetComponentsInChildren<LineRenderer> () [1];
		Assert.True (preview.enabled && preview.positionCount > 1);
		Figure f = newestFigure ();
		Assert.Contains ("shootSfx", run ("release"));
		Assert.Null (f.transform.parent);
		float speed = part (f).velocity.y;
		Assert.Equal (speed, (preview.points [1] - preview.points [0]).y / Time.fixedDeltaTime, 0.5);
		run ("wait 0.2");
		Assert.True (part (f).transform.position.y > -4 && part (f).velocity.y < speed);
	}

	[Fact]
	public void aThroatScoresWithCoinAndNewBestOnceAGame ()
	{
		run ("click MainMenuScreen.startBtnClick");
		string scored = run (shot.Append ("trigger Throat").ToArray ());
		Assert.Contains ("Giant: SetTrigger ingest", scored);
		Assert.Contains ("omnomSfx", scored);
		Assert.True (NewBestNotification.inst.contentTr.gameObject.activeSelf);
		Assert.Equal (1, ProgressionManager.inst.Points);
		Figure scorer = newestFigure ();
		run ("collide Giant");
		Assert.NotEqual (scorer, newestFigure ());
		run ("wait 1.5");
		Assert.Equal (1, MoneyManager.inst.CoinsAmount);
		Assert.False (NewBestNotification.inst.contentTr.gameObject.activeSelf);
		Assert.DoesNotContain ("newBestSfx", run (score));
		Assert.Equal (2, ProgressionManager.inst.BestScore);
	}

	[Fact]
	public void bestScoreIsKeptOnlyWhenBeaten ()
	{
		run ("click MainMenuScreen.startBtnClick");
		run (times (2, score));
		run ("click ReloadBtn.reloadScene", "click MainMenuScreen.startBtnClick");
		Assert.DoesNotContain ("newBestSfx", run (score));
		Assert.Equal (2, ProgressionManager.inst.BestScore);
		Assert.Contains ("newBestSfx", run (times (2, score)));
		Assert.Equal (3, ProgressionManager.inst.BestScore);
	}

	[Fact]
	public void missesLoseHealthAndTheThirdEndsTheGame ()
	{
		run ("click MainMenuScreen.startBtnClick");
		Assert.Contains ("lostHealthSfx", run (miss));
		Assert.Equal (2, GameScreen.inst.healthIcons.Count (h => h.gameObject.activeInHierarchy));
		string over = run (miss.Concat (miss).ToArray ());
		Assert.True (GameOverScreen.inst.contentTr.gameObject.activeSelf);
		Assert.Single (over.Split ('\n'), line => line.Contains ("gameOverSfx"));
		Assert.Equal ("Best Result: 0", GameOverScreen.inst.bestscoreText.text);
	}

	[Fact]
	public void aPieceIsLostOnlyOncePerFigure ()
	{
		run ("click MainMenuScreen.startBtnClick");
		run (shot);
		Figure f = newestFigure ();
		run ("collide Giant");
		var ground = new Collision2D { collider = Object.FindObjectsOfType<Collider2D> ().Last (c => c.name == "Ground") };
		part (f).gameObject.SendMessage ("OnCollisionEnter2D", ground);
		part (f).gameObject.SendMessage ("OnCollisionEnter2D", ground);
		Assert.Equal (2, FigureCreator.inst.HealthLeft);
	}

	[Fact]
	public void threeInARowMakeTheGiantHotUntilAMissOrTheDuration ()
	{
		run ("click MainMenuScreen.startBtnClick");
		run (score.Concat (score).Concat (miss).Concat (score).Concat (score).ToArray ());
		Assert.False (HotMaker.inst.IsHot);
		string hot = run (score.Append ("wait 1.5").ToArray ());
		Assert.True (HotMaker.inst.IsHot);
		Assert.Contains ("HotFx(Clone): ParticleSystem.Play", hot);
		Assert.NotNull (newestFigure ().GetComponentsInChildren<HotFx> ().FirstOrDefault ());
		int coins = MoneyManager.inst.CoinsAmount;
		Assert.Contains ("applauseSfx", run (score.Append ("wait 1.5").ToArray ()));
		Assert.Equal (coins + 3, MoneyManager.inst.CoinsAmount);
		Assert.True (Object.FindObjectsOfType<HotMeter> () [0].GetComponentsInChildren<UnityEngine.UI.Image> ().Single ().fillAmount < 1);
		run (miss);
		Assert.False (HotMaker.inst.IsHot);
		run (times (3, score));
		run ("wait 10.1");
		Assert.False (HotMaker.inst.IsHot);
	}

	[Fact]
	public void anIngredientIsUnlockedAtItsPointsAndNotBefore ()
	{
		run ("click MainMenuScreen.startBtnClick");
		run (times (2, score));
		Assert.DoesNotContain (Enumerable.Range (0, 100), i => ProgressionManager.inst.getIngredient ().pointsRequire > 0);
		Assert.Contains ("newIngredientSfx", run (score));
		Assert.Equal ("Tomato unlocked!", NewIngredientNotification.inst.unlockedMsgText.text);
		Assert.True (NewIngredientNotification.inst.contentTr.gameObject.activeSelf);
		run ("wait 1.1");
		Assert.False (NewIngredientNotification.inst.contentTr.gameObject.activeSelf);
		Assert.InRange (Enumerable.Range (0, 1000).Count (i => ProgressionManager.inst.getIngredient ().pointsRequire == 3), 400, 600);
	}

	[Fact]
	public void birdsComeWithScoreAndDieWhenHit ()
	{
		run ("click MainMenuScreen.startBtnClick");
		run (times (4, score));
		Assert.Empty (Object.FindObjectsOfType<Bird> ());
		run (score);
		Bird low = Object.FindObjectsOfType<Bird> ().Single ();
		Assert.True (low.GetComponent<Rigidbody2D> ().velocity.x > 0);
		run ("wait 4");
		Assert.True (low.transform.position.x < 6.1f);
		run (times (2, score).Append ("wait 1.5").ToArray ());
		Assert.Equal (2, Object.FindObjectsOfType<Bird> ().Length);
		int coins = MoneyManager.inst.CoinsAmount;
		string hit = run (shot.Append ("collide Bird").Append ("wait 1.5").ToArray ());
		Assert.Contains ("birdDeathSfx", hit);
		Assert.Equal (coins + 5, MoneyManager.inst.CoinsAmount);
		Assert.Single (Object.FindObjectsOfType<ParticleSystem> (), p => p.name.StartsWith ("Feathers"));
		Assert.Equal (2, Object.FindObjectsOfType<Bird> ().Length);
	}

	[Fact]
	public void theGiantBelchesFromThirteenAndPushesIngredientsUp ()
	{
		run ("click MainMenuScreen.startBtnClick");
		run (times (12, score));
		Assert.DoesNotContain ("SetBool eructation True", run ("wait 60"));
		run (score);
		Assert.Contains ("Giant: SetBool eructation True", run ("wait 300"));
		Assert.Contains ("Giant: Play eructation", run ("send Giant startPlayingEructationSfx"));
		string idle = run ("send Giant onDoneIngestAnim", "wait 0.2");
		Assert.Contains ("Giant: SetInteger idle_number", idle);
		Assert.Contains ("Giant: SetBool idle False", idle);
		run (shot);
		float speed = part (newestFigure ()).velocity.y;
		run ("trigger Eructatater");
		Assert.True (part (newestFigure ()).velocity.y > speed);
	}

	[Fact]
	public void cameraMapsTouchesShakesAndMoves ()
	{
		Vector3 corner = Cam.inst.getWorldPoint (new Vector3 (1080, 1920, 10));
		Assert.Equal (4, corner.x, 3);
		Assert.Equal (Cam.inst.height, corner.y, 3);
		run ("click Cam.Shake 0.5 0.3 0 0 0");
		Assert.NotEqual (new Vector3 (0, 0, -10), Cam.inst.tr.position);
		run ("wait 0.4");
		Assert.Equal (new Vector3 (0, 0, -10), Cam.inst.tr.position);
		run ("click Cam.SetCam 1 2 0");
		Assert.Equal (new Vector3 (1, 2, -10), Cam.inst.tr.position);
	}

	[Fact]
	public void panSwingsUpWhileHeldAndBackWhenLetGo ()
	{
		Pan pan = Object.FindObjectsOfType<Pan> () [0];
		float angle () => Mathf.Atan2 (pan.transform.right.y, pan.transform.right.x) * Mathf.Rad2Deg;
		run ("mouse down", "wait 2");
		Assert.InRange (angle (), 80, 95);
		run ("mouse up", "wait 2");
		Assert.InRange (angle (), -25, -15);
		bool hit = false;
		pan.panHitEvent += p => hit = true;
		run ("click MainMenuScreen.startBtnClick", "collide Pan");
		Assert.True (hit);
	}
}

/*
 * Runs the shooting loop. Game start resets lives and spawns a figure held at createPosTr, aiming
 * past 20% pull draws a predicted path, and release shoots the figure. A figure's first hit spawns
 * the next one unless the game is over. Each figure that reaches a Destroyer costs one of three
 * lives, and the third loss raises gameOverEvent.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class FigureCreator : MonoBehaviour
{

	public static FigureCreator inst;

	public Animator slingshotAnimator;

	public event Action<Figure> figureCreatedEvent;
	public event Action gameOverEvent;
	public event Action saveMeEvent;

	public float shootForce = 10f;

	private Figure figureInst;

	private Figure nextFigure;

	public Transform previewBall;

	public Transform createPosTr;

	private int lostPiecesAmount;

	private const int maxLostPieces = 3;

	private float previewLength = 1f;
	private float previewMass = 1f;

	void Awake ()
	{
		inst = this;
	}

	void Start ()
	{

		MainMenuScreen.inst.startEvent += onGameStarted;
		
		Slingshot.inst.fingerUpEvent += onFingerUp;
		Slingshot.inst.changeAimEvent += onChangeAim;	
	}

	private void onGameStarted ()
	{
		lostPiecesAmount = 0;
		createNextFigure ();
	}

	private void onFingerUp (Vector3 dir,float percentage)
	{
		if (percentage > 0.2f) {
			nextFigure.transform.SetParent (null);
			// Shot opposite the drag direction, and unparented first so it no longer follows
			// createPosTr.
			nextFigure.shootIt (-dir);
			slingshotAnimator.SetBool ("charging", false);
			Slingshot.inst.stopSlingshotting ();
		}
	}

	public void createNextFigure ()
	{
		
		IngredientProgression config = ProgressionManager.inst.getIngredient ();

		figureInst = config.figureInstance;

		nextFigure = Instantiate (figureInst, createPosTr.position, Quaternion.identity);

		nextFigure.init (config);

		nextFigure.hitEvent += onFigureHit;
		nextFigure.onDestroyEvent += onDestroyFigure;

		nextFigure.transform.SetParent (createPosTr);

		previewLength = config.previewLength;
		previewMass = config.mass;

		if (figureCreatedEvent != null) {
			figureCreatedEvent (nextFigure);
		}

		Slingshot.inst.setPreviewLinePoints (null);

		Slingshot.inst.startSlingshotting ();
		slingshotAnimator.SetBool ("charging", true);
	}

	private void onChangeAim (Vector3 dir,float percentage)
	{

		if (percentage > 0.2f) {
			Slingshot.inst.showLine ();

			makePreview (-dir,percentage);

			// Turns the slingshot toward the shot: y rotation 0 when dir.x is negative (shot
			// heading right), 180 otherwise.
			slingshotAnimator.transform.rotation = Quaternion.Euler (0, dir.x < 0 ? 0 : 180, 0);
		} else {
			Slingshot.inst.hideLine ();
		}
	}

	private void makePreview (Vector3 dir,float percentage)
	{
		List<Vector3> linePoints = new List<Vector3> ();
			
		previewBall.position = createPosTr.position;

		// Starting speed matches shootIt, whose total impulse shootForce over the total mass gives
		// the velocity; e.g. shootForce 10 and mass 2 give 5 units per second.
		Vector3 velocity = dir * inst.shootForce / previewMass;

		Vector3 prevBallPos = createPosTr.position;

		float length = 0;

		// Steps a projectile by fixedDeltaTime, moving the position first and then applying
		// gravity, and records each point until the travelled path reaches previewLength;
		// previewBall is moved as the scratch point.
		while(length<previewLength){

			previewBall.position += velocity * Time.fixedDeltaTime;

			velocity += (Vector3)Physics2D.gravity * Time.fixedDeltaTime;
			linePoints.Add (previewBall.transform.position);
	
			length += (previewBall.position - prevBallPos).magnitude;
			prevBallPos = previewBall.position;
		}

		Slingshot.inst.setPreviewLinePoints (linePoints);

	}

	private void onFigureHit (Figure figure,Collider2D whatHit)
	{
		// Only the latest figure should report a hit; a mismatch is only logged.
		if (nextFigure != figure) {
			Debug.Log ("ERROR: this should not happen");
		}

		// Losses are checked on both hit and destroy; LossCounted keeps one figure from costing
		// two lives.
		checkLostPiece (figure, whatHit);

		if (!IsGameOver) {
			createNextFigure ();
		}

		if (IsGameOver) {
			if (gameOverEvent != null) {
				gameOverEvent ();
			}
			SoundManager.instance.PlaySingle (SoundLib.inst.getGameOverSfx ());
		}
	}

	private void checkLostPiece(Figure figure,Collider2D whatHit)
	{
		if (whatHit != null) {
			if (whatHit.CompareTag ("Destroyer") && !figure.LossCounted) {
				figure.hitEvent -= onFigureHit;
				lostPiecesAmount++;
				figure.countLoss ();

				SoundManager.instance.PlaySingle (SoundLib.inst.getLostHealthSfx());
			}
		}
	}

	private void onDestroyFigure (Figure fig,Collider2D whatHit)
	{
		fig.hitEvent -= onFigureHit;
		fig.onDestroyEvent -= onDestroyFigure;

		bool wasGameOver = IsGameOver;
		checkLostPiece (fig, whatHit);

		// Game over is raised here only on the change into it, so a hit that already raised it is
		// not repeated.
		if (IsGameOver && !wasGameOver) {
			if (gameOverEvent != null) {
				gameOverEvent ();
			}
			SoundManager.instance.PlaySingle (SoundLib.inst.getGameOverSfx ());
		}

	}

	public void saveMe ()
	{
		lostPiecesAmount = 0;
		// A destroyed figure compares equal to null in Unity, so a new figure is only made once
		// the current one is gone.
		if (nextFigure == null) {
			createNextFigure ();
		}

		if (saveMeEvent != null) {
			saveMeEvent ();
		}
	}

	public bool IsGameOver{
		get{
			return lostPiecesAmount >= maxLostPieces;
		}
	}

	public int HealthLeft {
		get {
			return maxLostPieces - lostPiecesAmount;
		}
	}

	

	

	
}

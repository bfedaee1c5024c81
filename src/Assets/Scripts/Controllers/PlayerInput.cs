/*
 * Turns the first touch into world points on the z=0 plane and into input events. A touch start
 * records the down point and raises inputDown, moves update the current point, and lifting the
 * finger raises inputUp. Other scripts poll getDownPos and getCurrPos between those events.
 */
using System;
using UnityEngine;

public class PlayerInput : MonoBehaviour
{
	public static PlayerInput inst;

	public event Action inputDown;
	public event Action inputUp;

	Vector3 touchDownPos;

	bool tapDown = false;
	Vector3 movePos;

	private void Awake ()
	{
		inst = this;
	}

	private void Update ()
	{
		if (Input.touchCount > 0)
		{
			Touch touch = Input.touches [0];
			if (touch.phase == TouchPhase.Began)
			{
				fingerTouched (touch.position);
			}

			if (tapDown && touch.phase == TouchPhase.Moved)
			{
				takePos (touch.position);
			}

			if (tapDown && touch.phase == TouchPhase.Ended)
			{
				fingerMovedUp ();
			}
		}
	}

	void fingerTouched (Vector3 screenPos)
	{
		Vector3 pos = Cam.inst.getWorldPoint (screenPos);
		pos.z = 0f;
		touchDownPos = pos;
		movePos = pos;
		tapDown = true;

		if (inputDown != null)
			inputDown ();
	}

	void fingerMovedUp ()
	{
		tapDown = false;

		if (inputUp != null)
			inputUp ();
	}

	/// <summary>
	/// Equals the down point until the finger moves.
	/// </summary>
	public Vector3 getCurrPos ()
	{
		return movePos;
	}

	public Vector3 getDownPos ()
	{
		return touchDownPos;
	}

	void takePos (Vector3 screenPos)
	{
		Vector3 pos = Cam.inst.getWorldPoint (screenPos);
		pos.z = 0f;

		movePos = pos;
	}
}

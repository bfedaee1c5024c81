/*
 * Swings a pan with a spring toward 90 degrees while the mouse button is held and -20 otherwise.
 * Every collision is reported through panHitEvent.
 */
using UnityEngine;
using System;

public class Pan : MonoBehaviour {

	public Rigidbody2D rbody;

	private float targetAngle;

	private float angleVelocity;

	public event Action<Pan> panHitEvent;

	private Pan myself;

	void Awake()
	{
		myself = GetComponent<Pan> ();
	}

	void Update ()
	{
		if (Input.GetMouseButton (0)) {
			targetAngle = 90;
		} else {
			targetAngle = -20;
		}

		float currentAngle = Mathf.Atan2 (transform.right.y, transform.right.x) * Mathf.Rad2Deg;

		// Only angleVelocity is kept; FixedUpdate hands it to the rigidbody, which does the actual
		// turning.
		SpringAnim.springFloat(ref currentAngle, ref angleVelocity,targetAngle,0.9f,8.16814f,Time.deltaTime);
	}

	void FixedUpdate()
	{
		rbody.angularVelocity = angleVelocity;
	}


	void OnCollisionEnter2D(Collision2D col)
	{
		if (panHitEvent != null) {
			panHitEvent (myself);
		}
	}
}

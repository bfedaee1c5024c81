/*
 * Spawns with a random impulse below 20 and a random spin, and flies freely for one second. It
 * then turns kinematic and slides in a straight line toward the coins text over 0.4 seconds,
 * raises finished and destroys itself.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;

public class Coin : MonoBehaviour {

	public Rigidbody2D rbody;

	public event Action<Coin> finished;

	private Coin myself;

	void Awake()
	{
		myself = GetComponent<Coin> ();
	}

	void Start ()
	{
		rbody.AddForce (UnityEngine.Random.insideUnitCircle * UnityEngine.Random.value * 20f, ForceMode2D.Impulse);
		rbody.angularVelocity = UnityEngine.Random.value*360f;

		StartCoroutine (move());
	}

	IEnumerator move()
	{
		yield return new WaitForSeconds (1f);

		rbody.gravityScale = 0;
		rbody.isKinematic = true;

		float t = 0;
		
		// The target is read once, so the coin does not follow the text if it moves.
		Vector3 targPos = GameScreen.inst.coinsText.transform.position;

		Vector3 targDir = targPos - transform.position;

		Vector3 initPos = transform.position;

		while (t < 0.4f) {

			// Frame steps can end the loop with progress just under 1; e.g. t 0.39 sets 0.975 and
			// then exits at 0.41.
			float progress = Mathf.Clamp01 (t / 0.4f);

			transform.position = initPos + targDir * progress;

			t += Time.deltaTime;
			yield return null;
		}

		if (finished != null) {
			finished (myself);
		}

		destroyme ();
	}

	void destroyme()
	{
		Destroy (gameObject);
	}
}

/*
 * A bird that flies across the screen, wraps back to its spawn point, and dies when a Figure hits
 * it. init picks a random look, sets the velocity by level and flips the sprite to face its travel
 * direction. Death drops five coins, spawns the matching death particles and raises deadEvent
 * before the object is destroyed.
 */
using System;
using UnityEngine;

public class Bird : MonoBehaviour
{
	public event Action<Bird> deadEvent;

	[SerializeField] Rigidbody2D rbody;
	[SerializeField] float moveSpeed = 4f;

	[SerializeField] Transform[] birdViews;
	[SerializeField] ParticleSystem[] birdDeaths;

	[SerializeField] AudioSource sfx;

	BirdLevel level;
	Vector3 createPos;
	float teleportPosHorz;

	int birdViewIndex;
	bool alive;

	public void init (Vector3 createPos, float teleportPos, BirdLevel _lvl)
	{
		alive = true;

		this.createPos = createPos;
		this.teleportPosHorz = teleportPos;
		level = _lvl;

		birdViewIndex = UnityEngine.Random.Range(0, birdViews.Length);
		birdViews[birdViewIndex].gameObject.SetActive(true);

		switch (level)
		{
			case BirdLevel.low:
				rbody.velocity = Vector3.right * moveSpeed;
				break;
			case BirdLevel.high:
				rbody.velocity = -Vector3.right * moveSpeed;
				break;
		}

		// Flips the x scale when its sign differs from the velocity's sign, so the bird faces the
		// way it moves.
		Vector3 scale = transform.localScale;
		float velSign = Mathf.Sign(scale.x);
		if(velSign.Equals(Mathf.Sign(rbody.velocity.x)) == false)
		{
			Vector3 newScale = transform.localScale;
			newScale.x *= -1;
			transform.localScale = newScale;
		}
	}

	private void FixedUpdate ()
	{
		// Resets to createPos once the bird passes teleportPosHorz while moving toward it, for
		// example a rightward bird crossing the right-side point.
		if (transform.position.x < teleportPosHorz)
		{
			if (rbody.velocity.x < 0)
			{
				transform.position = createPos;
			}
		}
		else if (transform.position.x > teleportPosHorz)
		{
			if (rbody.velocity.x > 0)
			{
				transform.position = createPos;
			}
		}

		sfx.volume = SoundManager.instance.IsSoundsOn ? 1 : 0;
	}

	private void OnCollisionEnter2D (Collision2D collision)
	{
		Figure f = collision.collider.GetComponentInParent<Figure>();
		if(f != null)
		{
			makeDead();
		}
	}

	void makeDead ()
	{
		// Later collisions that arrive before Destroy takes effect do nothing.
		if(alive == false)
			return;

		SoundManager.instance.PlaySingle(SoundLib.inst.getBirdDeathSfx());

		alive = false;
		int amnt = 5;
		for(int i=0; i<amnt; i++)
		{
			MoneyManager.inst.generateCoin(transform.position);
		}

		Instantiate(birdDeaths[birdViewIndex], transform.position, Quaternion.identity);

		if (deadEvent != null)
			deadEvent (GetComponent<Bird>());

		Destroy (gameObject);
	}
}

/*
 * Represents one multi-body figure shot from the slingshot. Its bodies stay frozen until shootIt.
 * After that, the first collision raises hitEvent and touching the throat raises inThroatEvent
 * once. Hitting a Destroyer-tagged collider, or any collision after the throat, destroys it and
 * raises onDestroyEvent. It adds or removes a hot effect child as HotMaker switches hot mode.
 */
using UnityEngine;
using System;

public class Figure : MonoBehaviour
{

	public event Action<Figure,Collider2D> hitEvent;
	public event Action<Figure> inThroatEvent;
	public event Action<Figure,Collider2D> onDestroyEvent;

	[SerializeField]
	private HotFx hotFxInst;

	private Figure myself;

	private bool hitsmth;

	private bool countedThroat;

	private bool destroyed;

	private SpriteRenderer rend;

	private HotFx hfx;

	private bool shot;

	private bool lossCounted = true;

	void Awake ()
	{
		shot = false;
		hitsmth = false;
		countedThroat = false;
		destroyed = false;
		lossCounted = false;

		myself = GetComponent<Figure> ();
		rend = GetComponent<SpriteRenderer> (); 

		// Turns off collisions between every pair of this figure's own colliders, so its parts
		// never collide with each other.
		Collider2D[] colChildren = GetComponentsInChildren<Collider2D>();

		foreach (var child in colChildren) {
			foreach (var otherChild in colChildren) {
				Physics2D.IgnoreCollision (child, otherChild);
			}
		}

		// Held still and unaffected by gravity until shootIt releases them.
		Rigidbody2D[] bodies = GetComponentsInChildren<Rigidbody2D> ();
		foreach (Rigidbody2D body in bodies) {
			body.constraints = RigidbodyConstraints2D.FreezeAll;
			body.isKinematic = true;
			body.gravityScale = 0;
			body.velocity = Vector2.zero;
		}

		FigureChild[] children = GetComponentsInChildren<FigureChild> ();
		foreach (FigureChild child in children) {
			child.init (myself);
		}
	}


	public void processCollision (Collider2D col)
	{
		if (destroyed || !shot) {
			return;
		}

		// hitEvent fires only on the first collision after the shot; FigureCreator uses it to
		// spawn the next figure.
		if (!hitsmth) {
			if (hitEvent != null) {
				hitEvent (myself,col);
			}	
			hitsmth = true;
		}
														
		// After reaching the throat, any collision at all destroys the figure.
		if (col.CompareTag("Destroyer") || countedThroat) {
			if (!destroyed) {
				destroyMe (col);
			}
		}
	}

	public void childCollisionStay2D(Collision2D other)
	{
		processCollision (other.collider);
	}

	public void childCollisionEnter2D(Collision2D other)
	{
		processCollision (other.collider);
	}

	public void childTriggerEnter2D(Collider2D other)
	{

	}

	public void childTriggerStay2D(Collider2D other)
	{
		if (other.CompareTag ("Throat") && !countedThroat) {
			if (inThroatEvent != null) {
				inThroatEvent (myself);
			}
			countedThroat = true;
		}
	}

	private void destroyMe (Collider2D col)
	{
		// The flag is set and throat listeners are dropped before onDestroyEvent, because Destroy
		// only takes effect at the end of the frame; later callbacks this frame are then ignored.
		destroyed = true;
		StopAllCoroutines ();
		inThroatEvent = null;
		if (onDestroyEvent != null) {
			onDestroyEvent (myself,col);
		}
		Destroy (gameObject);

	}

	public void countLoss()
	{
		lossCounted = true;
	}

	public bool LossCounted {
		get {
			return lossCounted;
		}
	}

	public void shootIt(Vector3 dir)
	{
		shot = true;
		Rigidbody2D[] bodies = GetComponentsInChildren<Rigidbody2D> ();
		foreach (Rigidbody2D body in bodies) {
			body.constraints = RigidbodyConstraints2D.None;
			body.isKinematic = false;
			body.gravityScale = 1;
			body.velocity = Vector2.zero;
		}

		Vector3 totalForce = dir * FigureCreator.inst.shootForce;

		// Splits the impulse evenly: shootForce 10 along a unit direction over 4 bodies gives 2.5
		// per body, so the whole figure receives 10.
		Vector3 forcePerBody = totalForce / bodies.Length;

		foreach (Rigidbody2D body in bodies) {
			body.AddForce (forcePerBody, ForceMode2D.Impulse);
		}
	}

	public void init(IngredientProgression config)
	{
		float totalMass = config.mass;

		Rigidbody2D[] bodies = GetComponentsInChildren<Rigidbody2D> ();

		// Mass is split the same way; e.g. config mass 2 over 4 bodies gives 0.5 each, keeping the
		// total equal to config.mass.
		float massPerBody = totalMass / bodies.Length;

		foreach (Rigidbody2D body in bodies) {
			body.mass = massPerBody;
		}

		// A figure made while hot mode is already on misses the switch event, so it gets its
		// effect here.
		if (HotMaker.inst.IsHot) {
			hfx = Instantiate (hotFxInst, transform.position, Quaternion.identity,transform);
			hfx.init (myself);
		}
	}


	public Vector3 Center{
		get { 
			// Fetches the renderer on demand because OnDrawGizmos can run in the editor before
			// Awake.
			if (rend == null) {
				rend = GetComponent<SpriteRenderer> (); 
			}
			return rend.bounds.center;
		}
	}

	void OnDrawGizmos()
	{
		Gizmos.color = Color.red;
		Gizmos.DrawLine (transform.position,Center);
	}

	public bool WasInThroat {
		get {
			return countedThroat;
		}
	}

	/// <summary>
	/// HotMaker.inst must already exist when the figure is enabled.
	/// </summary>
	void OnEnable()
	{
		HotMaker.inst.hotChangeEvent += onHotChange;
	}

	void OnDisable()
	{
		HotMaker.inst.hotChangeEvent -= onHotChange;
	}

	void onHotChange (bool isOn)
	{
		if (isOn) {
			hfx = Instantiate (hotFxInst, transform.position, Quaternion.identity,transform);
			hfx.init (myself);
		} else if (hfx != null) {
			hfx.turnOff ();
		}
	}
}

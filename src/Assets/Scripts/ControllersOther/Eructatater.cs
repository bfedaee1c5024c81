/*
 * While a collider tagged Ingredient stays in the trigger, pushes its rigidbody along this
 * object's up axis every physics step.
 */
using UnityEngine;

public class Eructatater : MonoBehaviour
{
	[SerializeField] float pushForce = 10f;

	private void OnTriggerStay2D (Collider2D collision)
	{
		if(collision.CompareTag("Ingredient"))
		{
			Rigidbody2D rbody = collision.GetComponent<Rigidbody2D>();
			if(rbody != null)
			{
				rbody.AddForce(transform.up * pushForce);
			}
		}
	}
}

/*
 * Forwards physics callbacks from one collider of a figure to its parent Figure. init must run
 * first, which Figure.Awake does for its children.
 */
using UnityEngine;

public class FigureChild : MonoBehaviour
{

	private Figure daddy;

	private void OnCollisionStay2D (Collision2D other)
	{
		daddy.childCollisionStay2D (other);
	}

	private void OnCollisionEnter2D (Collision2D collision)
	{
		daddy.childCollisionEnter2D (collision);
	}

	private void OnTriggerStay2D (Collider2D other)
	{
		daddy.childTriggerStay2D (other);
	}

	private void OnTriggerEnter2D (Collider2D other)
	{
		daddy.childTriggerEnter2D (other);
	}
	

	public void init(Figure daddy)
	{
		this.daddy = daddy;
	}

}

/*
 * Arms the slingshot on start, after Slingshot.inst was set in Awake.
 */
using UnityEngine;

public class Player : MonoBehaviour
{
    private void Start ()
	{
		Slingshot.inst.startSlingshotting ();
	}
}

/*
 * Steps a damped spring toward a target with an implicit Euler update, solving for the new
 * position and velocity together; zeta damps, omega sets stiffness, and h is the time step.
 */
using UnityEngine;

public class SpringAnim
{
	public static void springFloat (ref float val, ref float vel, float targ, float zeta, float omega, float h)
	{
		// Example: val 0, vel 0, targ 1, zeta 1, omega 10, h 0.1 gives f 3, new val 0.25 and new
		// vel 2.5.
		float f = 1.0f + 2.0f * h * zeta * omega;
		float oo = omega * omega;
		float hoo = h * oo;
		float hhoo = h * hoo;
		float detInv = 1.0f / (f + hhoo);
		float detX = f * val + h * vel + hhoo * targ;
		float detV = vel + hoo * (targ - val);
		val = detX * detInv;
		vel = detV * detInv;
	}

	public static void springVector3 (ref Vector3 val, ref Vector3 vel, Vector3 targ, float zeta, float omega, float h)
	{
		float f = 1.0f + 2.0f * h * zeta * omega;
		float oo = omega * omega;
		float hoo = h * oo;
		float hhoo = h * hoo;
		float detInv = 1.0f / (f + hhoo);
		Vector3 detX = f * val + h * vel + hhoo * targ;
		Vector3 detV = vel + hoo * (targ - val);
		val = detX * detInv;
		vel = detV * detInv;
	}
}

/*
 * Drives a singleton orthographic camera. Awake sizes it from a target half-width. LateUpdate
 * smooths the position, adds any running shake on top and then raises camPosUpdatedEvent. Shake
 * runs a timed coroutine that puts back the pre-shake x and y when it ends.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;

public class Cam : MonoBehaviour {

	public static Cam inst;

	public Camera cam;

	[HideInInspector]
	public Transform tr;

	public float defSmoothTime=0.1f;
	private float smoothTime=0.3f;

	public event Action camPosUpdatedEvent;

	public float height
	{
		get{return cam.orthographicSize;}
		set{cam.orthographicSize=value;}
	}

	/// <summary>
	/// Half-width in world units, since orthographicSize is the half-height; e.g. height 5 on a
	/// 1920x1080 screen gives 5*1920/1080 ≈ 8.89.
	/// </summary>
	public float width
	{
		get{return Screen.width * height/Screen.height;}
	}

	public float defWidth=8;
	public float defHeight=1;

	public float TargHeight
	{
		get{return targWidth*Screen.height/Screen.width;}
	}

	public float TargWidth
	{
		get{ return targWidth;}
	}

	private float targWidth = 14;

	Vector3 targetPos;

	bool shaking = false;
	Vector3 shakeDir=Vector3.zero;
	float shakeForce=0;
	Vector3 savedShakePos;

	private Vector3 velocity;

	private float widthVel=0;

	void Awake()
	{
		inst = this;

		tr=transform;

		targetPos.z=transform.position.z;

		smoothTime=defSmoothTime;

		// Overrides the field's initial 14; setting height to TargHeight makes width come out at
		// exactly 4.
		targWidth=4;
		height=TargHeight;

	}

	void LateUpdate()
	{
		Vector3 desire = transform.position;
		desire.z=tr.position.z;
		tr.position = Vector3.SmoothDamp(tr.position,desire,ref velocity,smoothTime);

		if (shaking) {
			Vector3 p=tr.position;
			// With no direction the offset is a random point in the unit circle, otherwise
			// shakeDir times a value in [-0.5, 0.5]; both are scaled by shakeForce.
			p+=(shakeDir == Vector3.zero? (Vector3)UnityEngine.Random.insideUnitCircle : shakeDir * (UnityEngine.Random.value-0.5f))*shakeForce;
			tr.position = p;
		}

		if (camPosUpdatedEvent != null) {
			camPosUpdatedEvent ();
		}
		
	}

	public void Shake(float force,float duration,Vector3 dir)
	{
		shakeDir = dir;
		shakeForce = force;
		savedShakePos=tr.position;
		StartCoroutine (ShakeTimer (duration));
	}

	IEnumerator ShakeTimer(float duration)
	{
		shaking = true;
		yield return new WaitForSeconds (duration);
		shaking = false;
		tr.position = new Vector3 (savedShakePos.x,savedShakePos.y,tr.position.z);
	}

	public void SetCam(Vector3 centerPos)
	{
		centerPos.z = tr.position.z;
		tr.position = centerPos;
		targetPos = centerPos;
	}

	public Vector3 getWorldPoint (Vector3 screenPos)
	{
		if (cam == null) {
			return Vector3.zero;
		}
		return cam.ScreenToWorldPoint (screenPos);
	}
}

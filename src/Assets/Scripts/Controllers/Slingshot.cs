/*
 * Drives a drag-to-aim slingshot from PlayerInput events. While active, a touch down that is not
 * over UI starts aiming. Each frame the drag from the down point is clamped to maxLength, drawn
 * with fingerLine and reported through changeAimEvent. Lifting the finger ends aiming and raises
 * fingerUpEvent with the direction and a 0 to 1 power, while other code supplies the trajectory
 * through setPreviewLinePoints.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

public class Slingshot : MonoBehaviour
{
	public static Slingshot inst;

	public event Action fingerDownEvent;
	public event Action<Vector3, float> fingerUpEvent;
	public event Action<Vector3, float> changeAimEvent;

	[SerializeField] float maxLength = 2f;
	[SerializeField] LineRenderer fingerLine;
	[SerializeField] LineRenderer previewLine;
	Vector3 dir;
	Vector3 prevMousePos;
	bool aiming = false;
	bool active = false;

	public bool IsAiming => aiming;

	private void Awake ()
	{
		inst = this;
	}

	private void Start ()
	{
		fingerLine.enabled = false;
		previewLine.enabled = false;

		PlayerInput.inst.inputDown += onInputDown;
		PlayerInput.inst.inputUp += onInputUp;
	}

	void onInputDown ()
	{
		// Ignored when inactive, when already aiming, or when the pointer is over a UI element.
		if (active && !aiming && !EventSystem.current.IsPointerOverGameObject())
		{
			Vector3 mousePos = PlayerInput.inst.getDownPos();
			aiming = true;
			fingerLine.SetPosition (0, mousePos);
			fingerLine.enabled = true;
			previewLine.enabled = true;

			if (fingerDownEvent != null)
				fingerDownEvent ();

			SoundManager.instance.PlaySingle(SoundLib.inst.getRopeSfx());
		}
	}

	void onInputUp ()
	{
		if (active && aiming)
		{
			disableSlingshot ();

			if (fingerUpEvent != null)
				fingerUpEvent (dir, Mathf.Clamp01 (dir.magnitude / maxLength));

			SoundManager.instance.PlaySingle(SoundLib.inst.getShootSfx());
		}
	}

	void onAvatarDie ()
	{
		PlayerInput.inst.inputDown -= onInputDown;
		PlayerInput.inst.inputUp -= onInputUp;
	}

	private void Update ()
	{
		if (!active)
			return;

		if (aiming)
		{
			Vector3 mousePos = PlayerInput.inst.getCurrPos();
			dir = mousePos - PlayerInput.inst.getDownPos();
			// Keeps the aim end on a circle of radius maxLength around the down point, so dir
			// never exceeds maxLength.
			if (dir.magnitude > maxLength)
			{
				mousePos = PlayerInput.inst.getDownPos() + dir.normalized * maxLength;
			}

			dir = mousePos - PlayerInput.inst.getDownPos();

			// Raises changeAimEvent and redraws only when the clamped point has moved since the
			// last redraw.
			if ((mousePos - prevMousePos).magnitude.Equals(0) == false)
			{
				if (changeAimEvent != null)
					changeAimEvent (dir, Mathf.Clamp01 (dir.magnitude / maxLength));

				prevMousePos = mousePos;
				fingerLine.SetPosition (0, PlayerInput.inst.getDownPos());
				fingerLine.SetPosition (1, mousePos);
			}
		}
	}

	public void startSlingshotting ()
	{
		aiming = false;
		active = true;
	}

	public void stopSlingshotting ()
	{
		active = false;
		fingerLine.enabled = false;
		previewLine.enabled = false;
	}

	void disableSlingshot ()
	{
		aiming = false;
		fingerLine.enabled = false;
		previewLine.enabled = false;
	}

    public void setPreviewLinePoints(List<Vector3> previewPoints)
    {
		// A null list empties the preview line but leaves it enabled.
		if(previewPoints == null)
		{
			previewLine.positionCount = 0;
			return ;
		}

		previewLine.positionCount = previewPoints.Count;
		previewLine.SetPositions (previewPoints.ToArray());

		float length = 0;
		Vector3 prevPoint = previewPoints[0];
		foreach(Vector3 point in previewPoints)
		{
			length += (point - prevPoint).magnitude;
			prevPoint = point;
		}
		// Scrolls the line texture with level time, which animates the preview.
		previewLine.material.SetTextureOffset("_MainTex", new Vector2(-Time.timeSinceLevelLoad * 4f, 0));
    }

	public void hideLine ()
    {
		previewLine.enabled = false;
    }
	public void showLine ()
    {
		previewLine.enabled = true;
    }


}

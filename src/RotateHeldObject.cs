/*
 * Rotates a target by dragging, turning it around the camera's right and up axes by mouse
 * movement. StartRotating begins a drag; while rotating is on, Update restarts a drag on
 * FirstInteraction and ends it on SecondInteraction. StopRotating lets the object keep spinning
 * while the axis values decay, then clears all state.
 */
using UnityEngine;
using System.Collections;

public class RotateHeldObject : MonoBehaviour
{
	/// <summary>
	/// Degrees of rotation per unit of mouse axis per frame.
	/// </summary>
	public float rotationSensitivity;
	private Transform _mainCameraTransform;
	private Transform _targetTransform;
	private bool _interactInput;

	private bool _isRotating;
	/// <summary>
	/// True while a RotateObject loop should keep running; clearing it ends the loop on its next
	/// frame.
	/// </summary>
	private bool _clickDownHeld;
	private GameObject _objectToRotate;
	private float _xAxis;
	private float _yAxis;
	/// <summary>
	/// Set during a drag and consumed by StopRotating.
	/// </summary>
	private bool _hasInertia;

	[Range(0, 1)]
	public float inertiaDampener = 0.2f; //The closer the number is to 0, the more inertia it will have

	private void Start()
	{
		_clickDownHeld = false;
	}

	private void Update()
	{
		if (_isRotating)
		{
			// A new press restarts the drag only when no RotateObject coroutine is still running it.
			if (BasicInteractionInput.FirstInteraction() && !_clickDownHeld)
			{
				_clickDownHeld = true;
				if (_objectToRotate != null)
				{
					StartCoroutine(RotateObject(_objectToRotate));
				}
			}
            
			if (BasicInteractionInput.SecondInteraction())
			{
				// Clearing the flag ends the RotateObject loop, after which StopRotating carries
				// on with the last axis values.
				_clickDownHeld = false;
				StopCoroutine("RotateObject");
				StartCoroutine(StopRotating());
			}
		}
	}

	private IEnumerator RotateObject(GameObject target)
	{
		_targetTransform = target.transform;
		while (_clickDownHeld)
		{
			_xAxis = Input.GetAxis("Mouse X");
			_yAxis = Input.GetAxis("Mouse Y");
			if (target != null)
			{
				// Vertical mouse movement pitches the object around the camera's right axis and
				// horizontal movement turns it around the camera's up axis, both pivoting on the
				// object's own position.
				_targetTransform.RotateAround(_targetTransform.position, _mainCameraTransform.right, 
					_yAxis * rotationSensitivity);
				_targetTransform.RotateAround(_targetTransform.position, _mainCameraTransform.up, 
					_xAxis * rotationSensitivity);

				// Inertia is flagged only when an axis value goes above 0.3 in the positive
				// direction.
				if(_xAxis > 0.3f)
				{
					_hasInertia = true;
				}
				if(_yAxis > 0.3f)
				{
					_hasInertia = true;
				}
			}
			yield return null;
		}
		yield return new WaitForSeconds(1f);
	}

	public void StartRotating(GameObject target)
	{
		_objectToRotate = target;
		_mainCameraTransform = Camera.main.transform;
		_isRotating = true;
		// A click on the held object while a drag still runs keeps that drag's coroutine.
		if (!_clickDownHeld)
		{
			_clickDownHeld = true;
			StartCoroutine(RotateObject(_objectToRotate));
		}
	}
	
	public IEnumerator StopRotating()
	{
		while (_hasInertia)
		{
			_targetTransform.RotateAround(_targetTransform.position, _mainCameraTransform.right, 
				_yAxis * rotationSensitivity);
			_targetTransform.RotateAround(_targetTransform.position, _mainCameraTransform.up, 
				_xAxis * rotationSensitivity);
            
			bool xInertia = true;
			bool yInertia = true;
			
			// With _xAxis 0.7 and a dampener of 0.2, the object turns by 0.7, 0.5, 0.3 and 0.1
			// times the sensitivity over four frames; at 0.1 the axis is inside the band and x
			// inertia stops.
			if (_xAxis > inertiaDampener)
			{
				_xAxis -= inertiaDampener;
			}
			else if (_xAxis < -inertiaDampener)
			{
				_xAxis += inertiaDampener;
			}
			else
			{
				xInertia = false;
			}

			if (_yAxis > inertiaDampener)
			{
				_yAxis -= inertiaDampener;
			}
			else if (_yAxis < -inertiaDampener)
			{
				_yAxis += inertiaDampener;
			}
			else
			{
				yInertia = false;
			}
            
			// Spinning continues while either axis is still outside the dampener band.
			_hasInertia = xInertia || yInertia;
			yield return null;
		}

		// Reached at once when no inertia was flagged, so the rotation state is cleared in the
		// same frame.
		if (!_hasInertia)
		{
			_isRotating = false;
			_mainCameraTransform = null;
			_objectToRotate = null;
			_clickDownHeld = false;
		}
	}
}

/*
 * Overlays a preview camera that copies the main camera's view while enabled. Start records its
 * resting position and publishes the instance. Activation copies the main camera's position,
 * rotation and field of view, and deactivation disables it and returns it to rest.
 */
using UnityEngine;

public class PreviewCameraController : MonoBehaviour
{
	private static PreviewCameraController _instance;
	public Transform previewCameraTransform;
	public Camera previewCameraComponent;
	private Vector3 _previewCameraOriginalPosition;

	public static PreviewCameraController Instance {
		get {
			return PreviewCameraController._instance;
		}
	}

	protected void Start ()
	{
		// Instance stays null until this Start has run, so earlier callers get null.
		_instance = this;
		_previewCameraOriginalPosition = previewCameraTransform.position;
	}

	public void ActivatePreviewCamera ()
	{
		previewCameraTransform.position = Camera.main.transform.position;
		previewCameraTransform.rotation = Camera.main.transform.rotation;
		previewCameraComponent.fieldOfView = Camera.main.fieldOfView;
		previewCameraComponent.enabled = true;
	}

	public void DeactivatePreviewCamera ()
	{
		previewCameraComponent.enabled = false;
		previewCameraTransform.position = _previewCameraOriginalPosition;
		// Only the position was recorded, so rotation resets to identity rather than to its
		// starting value.
		previewCameraTransform.rotation = Quaternion.identity;
	}
}

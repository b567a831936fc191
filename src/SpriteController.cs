/*
 * Each frame, pins a UI element over a world object by converting the object's position to
 * viewport coordinates and then to canvas-anchored coordinates.
 */
using UnityEngine;
using UnityEngine.UI;

public class SpriteController : MonoBehaviour{
	
	public Transform linkedObjectTransform;
	public RectTransform ownTransform;
	public Button button;
	public Animator animator;
	private Text _text;

	void Update(){
		AlignWithObject ();
	}

	public void AlignWithObject(){
		
		if (linkedObjectTransform != null)
		{
			var screenPoint = Camera.main.WorldToViewportPoint(linkedObjectTransform.position);
			// The viewport value is scaled by the canvas size and shifted by half of it, so x 0.75
			// on an 800-wide canvas gives 600 - 400 = 200.
			ownTransform.anchoredPosition3D = new Vector3(screenPoint.x * CanvasScript.CanvasRect.sizeDelta.x - CanvasScript.CanvasRect.sizeDelta.x * 0.5f, screenPoint.y * CanvasScript.CanvasRect.sizeDelta.y - CanvasScript.CanvasRect.sizeDelta.y * 0.5f, 0);
		}
		
	}
}

/*
 * Publishes the GameObject and RectTransform it sits on as static properties; both stay null until
 * its Start has run.
 */
using UnityEngine;

public class CanvasScript : MonoBehaviour
{

	private static GameObject _sceneCanvas;
	private static RectTransform _canvasRect;


	public static GameObject SceneCanvas
	{
		get { return _sceneCanvas; }
	}

	public static RectTransform CanvasRect
	{
		get { return _canvasRect; }
	}

	// Use this for initialization
	void Start()
	{
		_sceneCanvas = gameObject;
		_canvasRect = gameObject.GetComponent<RectTransform>();
	}
}

/*
 * Scrolls two images downward by speed each frame and snaps each back to _minPos once it drops
 * below _maxPos, so the pair loops endlessly.
 */
using UnityEngine;
using UnityEngine.UI;

public class SpriteTranslate:MonoBehaviour {

	public Image _image;
	public Image _image2;
	[SerializeField]
	public Transform _minPos;
	[SerializeField]
	public Transform _maxPos;
	public Vector2 _offset;

	public Vector3 targetPosition = new Vector3(100, 0, 0); 
	public float speed = 10;
	public float threshold = 0.5f;


	void Update(){
		// The step is speed units per frame, so the on-screen rate follows the frame rate.
		_image.transform.Translate(Vector3.down * speed);
		_image2.transform.Translate(Vector3.down * speed);
		if (_image.transform.position.y < _maxPos.position.y) {
			_image.transform.position = _minPos.position;
		}
		if (_image2.transform.position.y < _maxPos.position.y) {
			_image2.transform.position = _minPos.position;
		}
	}
  

}

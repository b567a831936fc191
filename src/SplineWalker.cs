/*
 * Moves this object along a BezierCurve by a progress value kept in [0, 1], through + and -
 * operators that change progress and reposition the object.
 */
using UnityEngine;

public class SplineWalker : MonoBehaviour {
	
	public bool lookForward;
	public BezierCurve spline;
	public float duration;
	private float _progress;

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {

	}
	public void Move(float amount, float duration){
		// Example: amount 0.05 over duration 5 advances progress by 0.01; zero or negative speed
		// goes through the subtracting operator.
		float speed = amount/duration;
		if (speed > 0) {
			_progress = this + speed;
		} else {
			_progress = this - Mathf.Abs(speed);
		}
	}

	public static float operator +(SplineWalker walker, float amount){
		walker._progress += amount;
		if(walker._progress > 1f){
			walker._progress = 1f;
		}
		
		walker.transform.position = walker.spline.GetPoint(walker._progress);
		return walker._progress;
	}

	public static float operator -(SplineWalker walker, float amount){
		walker._progress -= amount;
		if(walker._progress < 0){
			walker._progress = 0f;
		}
		
		walker.transform.position = walker.spline.GetPoint(walker._progress);
		return walker._progress;
	}
}

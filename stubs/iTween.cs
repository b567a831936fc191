// Stand-in for iTween, outside code that no registry serves: MoveTo, RotateTo and ScaleBy with the
// keys the scripts pass ("position", "rotation", "amount", "looktarget", "looktime", "time",
// "oncomplete"). The object moves, turns and scales evenly over the frames of "time", and
// "oncomplete" is sent to it at the end; a new tween of the same kind replaces the running one.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	private enum Kind { Move, Rotate, Scale }

	private Kind _kind;
	private float _time;
	private float _elapsed;
	private string _onComplete;
	private Vector3 _from;
	private Vector3 _to;
	private Quaternion _fromRotation;
	private Quaternion _toRotation;
	private object _lookTarget;
	private float _lookTime;

	public static void MoveTo(GameObject target, Hashtable args) {
		iTween tween = Launch(target, Kind.Move, args);
		tween._from = target.transform.position;
		tween._to = Point(args["position"]);
		tween._fromRotation = target.transform.rotation;
		tween._lookTarget = args["looktarget"];
		tween._lookTime = args.Contains("looktime") ? Convert.ToSingle(args["looktime"]) : tween._time;
	}

	public static void RotateTo(GameObject target, Hashtable args) {
		iTween tween = Launch(target, Kind.Rotate, args);
		tween._fromRotation = target.transform.rotation;
		Transform rotation = args["rotation"] as Transform;
		tween._toRotation = rotation != null ? rotation.rotation : Quaternion.Euler((Vector3)args["rotation"]);
	}

	public static void ScaleBy(GameObject target, Hashtable args) {
		iTween tween = Launch(target, Kind.Scale, args);
		tween._from = target.transform.localScale;
		tween._to = Vector3.Scale(tween._from, (Vector3)args["amount"]);
	}

	/// <summary>A new tween replaces the one of the same kind running on the object, whose
	/// "oncomplete" then never comes.</summary>
	private static iTween Launch(GameObject target, Kind kind, Hashtable args) {
		foreach (iTween running in target.GetComponents<iTween>()) {
			if (running._kind == kind) {
				running.enabled = false;
				Destroy(running);
			}
		}
		iTween tween = target.AddComponent<iTween>();
		tween._kind = kind;
		tween._time = args.Contains("time") ? Convert.ToSingle(args["time"]) : 1f;
		tween._onComplete = args["oncomplete"] as string;
		return tween;
	}

	private static Vector3 Point(object value) {
		Transform transform = value as Transform;
		return transform != null ? transform.position : (Vector3)value;
	}

	private void Update() {
		_elapsed += Time.deltaTime;
		float progress = _time <= 0 ? 1f : Mathf.Clamp01(_elapsed / _time);
		if (_kind == Kind.Move) {
			transform.position = Vector3.Lerp(_from, _to, progress);
			if (_lookTarget != null) {
				Quaternion look = Quaternion.LookRotation(Point(_lookTarget) - transform.position);
				transform.rotation = Quaternion.Slerp(_fromRotation, look, _lookTime <= 0 ? 1f : _elapsed / _lookTime);
			}
		} else if (_kind == Kind.Rotate) {
			transform.rotation = Quaternion.Slerp(_fromRotation, _toRotation, progress);
		} else {
			transform.localScale = Vector3.Lerp(_from, _to, progress);
		}
		if (progress >= 1f) {
			enabled = false;
			Destroy(this);
			if (_onComplete != null) {
				gameObject.SendMessage(_onComplete);
			}
		}
	}
}

/*
 * Enumerates three modes, Free, Aligned and Mirrored, for a Bezier control point.
 */
using UnityEngine;

public enum BezierControlPointMode {
	Free,
	Aligned,
	Mirrored
}

/*
 * Holds a start point and an end point as two public Vector2 fields.
 */
using UnityEngine;

public struct KittyPosition {
	public Vector2 mStartPos;
	public Vector2 mEndPos;
}

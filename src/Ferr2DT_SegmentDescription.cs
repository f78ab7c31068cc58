/*
 * Serializable data describing how one terrain edge segment is drawn: which edge it applies to,
 * offsets, cap rectangles and body rectangles.
 */
using System;
using UnityEngine;

[Serializable]
public class Ferr2DT_SegmentDescription
{
	public Ferr2DT_TerrainDirection applyTo;
	public float zOffset;
	public float yOffset;

	public Rect leftCap;
	public Rect innerLeftCap;
	public Rect rightCap;
	public Rect innerRightCap;
	public Rect[] body;

	public float capOffset;
	
	/// <summary>
	/// Defaults to one 50 by 50 body rectangle at the origin on the top edge; caps and offsets stay
	/// zero.
	/// </summary>
	public Ferr2DT_SegmentDescription()
	{
		body = new[] { new Rect(0f, 0f, 50f, 50f) };

		applyTo = Ferr2DT_TerrainDirection.Top;
	}
}

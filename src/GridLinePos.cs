using UnityEngine;

/// <summary>
/// World positions of the customize board's four edges: x is read from left and right, z from
/// top and bottom.
/// </summary>
public struct GridLinePos
{
	public Vector3	left;
	public Vector3	right;
	public Vector3	top;
	public Vector3	bottom;
}

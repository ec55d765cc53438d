/*
 * Holds a horizontal and vertical grid index pair, such as a block's base cell.
 */
using UnityEngine;

public struct GridNo{
	public int x;
	public int y;
	public GridNo(int _x, int _y){
		this.x = _x;
		this.y = _y;
	}
}

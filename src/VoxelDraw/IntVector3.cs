/*
 * Integer grid coordinates used as dictionary keys: two values are equal when all three components
 * match, and ToVector3 gives the float position.
 */
using UnityEngine;

namespace VoxelDraw {
/// <summary>
/// Integer voxel position. Equal positions are equal keys.
/// </summary>
[System.Serializable]
public struct IntVector3 {

	public int x;
	public int y;
	public int z;

	public IntVector3(int x, int y, int z) {
		this.x = x;
		this.y = y;
		this.z = z;
	}

	public Vector3 ToVector3() {
		return new Vector3(x, y, z);
	}

	public override bool Equals(object obj) {
		if (!(obj is IntVector3))
			return false;
		IntVector3 other = (IntVector3)obj;
		return x == other.x && y == other.y && z == other.z;
	}

	public override int GetHashCode() {
		// Each product may overflow and wrap, which does no harm to a hash because C# integer
		// arithmetic is unchecked by default.
		return (x * 73856093) ^ (y * 19349663) ^ (z * 83492791);
	}

}

}

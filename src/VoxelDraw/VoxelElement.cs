/*
 * Holds a Voxel inside a class, so VoxelData's dictionary and element list share one element and
 * see the same colour edits.
 */
using UnityEngine;

namespace VoxelDraw {
[System.Serializable]
public class VoxelElement {

	public Voxel voxel;

}

}

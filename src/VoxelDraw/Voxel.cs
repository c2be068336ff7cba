using UnityEngine;

namespace VoxelDraw {
/// <summary>
/// A voxel is its colour. A clear colour is an empty voxel.
/// </summary>
[System.Serializable]
public struct Voxel {

	public Color32 color;

}

}

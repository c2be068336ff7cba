/*
 * Declares the editor's modes and tools, and the delegate shapes for visiting voxels or single
 * voxel faces.
 */
using UnityEngine;

namespace VoxelDraw {

public enum EditorMode {
	Draw,
	Symmetry,
	Pivot
}

public delegate void ProcessVoxel(IntVector3 pos, Voxel voxel);

public delegate void ProcessVoxelFace(IntVector3 pos, IntVector3 dir, Voxel voxel);

public enum VoxelEditorTool {
	Pen,
	Eraser,
	Brush,
	Pipette,
	Extrude,
	VoxelSelect
}

}

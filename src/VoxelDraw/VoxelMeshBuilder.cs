using System.Collections.Generic;
using UnityEngine;

namespace VoxelDraw {
/// <summary>
/// Builds a cube of voxelSize for each voxel. The voxel colours are written into the texture, one
/// pixel each, and every face maps to the centre of its colour's pixel.
/// </summary>
public class VoxelMeshBuilder {

	static VoxelMeshBuilder instance;

	// Face normals and the corners of each face on the unit cube. Corners run so that the first
	// triangle's cross product points along the normal, which faces the quad outwards.
	static readonly IntVector3[] faceDirs = {
		new IntVector3(1, 0, 0), new IntVector3(-1, 0, 0),
		new IntVector3(0, 1, 0), new IntVector3(0, -1, 0),
		new IntVector3(0, 0, 1), new IntVector3(0, 0, -1)
	};
	static readonly Vector3[,] faceCorners = {
		{ new Vector3(1, 0, 0), new Vector3(1, 1, 0), new Vector3(1, 1, 1), new Vector3(1, 0, 1) },
		{ new Vector3(0, 0, 0), new Vector3(0, 0, 1), new Vector3(0, 1, 1), new Vector3(0, 1, 0) },
		{ new Vector3(0, 1, 0), new Vector3(0, 1, 1), new Vector3(1, 1, 1), new Vector3(1, 1, 0) },
		{ new Vector3(0, 0, 0), new Vector3(1, 0, 0), new Vector3(1, 0, 1), new Vector3(0, 0, 1) },
		{ new Vector3(0, 0, 1), new Vector3(1, 0, 1), new Vector3(1, 1, 1), new Vector3(0, 1, 1) },
		{ new Vector3(0, 0, 0), new Vector3(0, 1, 0), new Vector3(1, 1, 0), new Vector3(1, 0, 0) }
	};

	public static VoxelMeshBuilder Instance {
		get {
			if (instance == null)
				instance = new VoxelMeshBuilder();
			return instance;
		}
	}

	/// <summary>
	/// Optimized leaves out the faces between two voxels.
	/// </summary>
	public void BuildMesh(Mesh mesh, VoxelData data, float voxelSize, Vector3 offset, bool optimized, Texture2D texture) {
		List<Color32> colors = new List<Color32>();
		Dictionary<Color32, int> colorIndex = new Dictionary<Color32, int>();
		foreach (KeyValuePair<IntVector3, VoxelElement> element in data) {
			if (!colorIndex.ContainsKey(element.Value.voxel.color)) {
				colorIndex[element.Value.voxel.color] = colors.Count;
				colors.Add(element.Value.voxel.color);
			}
		}

		// The texture is square, with one pixel per colour from the lower left, row by row.
		int side = Mathf.Max(1, Mathf.CeilToInt(Mathf.Sqrt(colors.Count)));
		Color32[] pixels = new Color32[side * side];
		colors.CopyTo(pixels);
		texture.Resize(side, side);
		texture.SetPixels32(pixels);
		texture.Apply();

		MeshBuilder builder = MeshBuilder.Instance;
		foreach (KeyValuePair<IntVector3, VoxelElement> element in data) {
			IntVector3 pos = element.Key;
			Color32 color = element.Value.voxel.color;
			int index = colorIndex[color];
			Vector2 uv = new Vector2((index % side + 0.5f) / side, (index / side + 0.5f) / side);
			for (int face = 0; face < 6; face++) {
				IntVector3 dir = faceDirs[face];
				if (optimized && data.GetVoxel(new IntVector3(pos.x + dir.x, pos.y + dir.y, pos.z + dir.z)).color.a != 0)
					continue;
				Vector3 normal = dir.ToVector3();
				builder.BeginQuad();
				for (int corner = 0; corner < 4; corner++) {
					builder.AddVertex((pos.ToVector3() + faceCorners[face, corner]) * voxelSize + offset, normal, color, uv);
				}
				builder.EndQuad();
			}
		}
		builder.BuildMesh(mesh);
	}

}

}

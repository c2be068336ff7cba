using System.Collections.Generic;
using UnityEngine;

namespace VoxelDraw {
/// <summary>
/// Collects quads and writes them into a mesh. BuildMesh empties the builder for the next mesh.
/// </summary>
public class MeshBuilder {

	static MeshBuilder instance;

	List<Vector3> vertices = new List<Vector3>();
	List<Vector3> normals = new List<Vector3>();
	List<Color> colors = new List<Color>();
	List<Vector2> uvs = new List<Vector2>();
	List<int> triangles = new List<int>();
	int quadStart;

	public static MeshBuilder Instance {
		get {
			if (instance == null)
				instance = new MeshBuilder();
			return instance;
		}
	}

	public void BeginQuad() {
		quadStart = vertices.Count;
	}

	public void AddVertex(Vector3 position, Vector3 normal, Color color, Vector2 uv) {
		vertices.Add(position);
		normals.Add(normal);
		colors.Add(color);
		uvs.Add(uv);
	}

	/// <summary>
	/// The four vertices since BeginQuad make two triangles, 0-1-2 and 0-2-3.
	/// </summary>
	public void EndQuad() {
		triangles.Add(quadStart);
		triangles.Add(quadStart + 1);
		triangles.Add(quadStart + 2);
		triangles.Add(quadStart);
		triangles.Add(quadStart + 2);
		triangles.Add(quadStart + 3);
	}

	public void BuildMesh(Mesh mesh) {
		mesh.Clear();
		mesh.vertices = vertices.ToArray();
		mesh.normals = normals.ToArray();
		mesh.colors = colors.ToArray();
		mesh.uv = uvs.ToArray();
		mesh.triangles = triangles.ToArray();
		mesh.RecalculateBounds();
		vertices.Clear();
		normals.Clear();
		colors.Clear();
		uvs.Clear();
		triangles.Clear();
	}

}

}

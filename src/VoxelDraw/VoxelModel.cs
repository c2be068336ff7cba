/*
 * A Unity component, active in the editor as well as at runtime, that stores a voxel grid in
 * VoxelData. It maps local positions to integer cells through voxelSize and offset, and rebuilds
 * its MeshFilter mesh and MeshCollider through VoxelMeshBuilder. Editing is bracketed by
 * StartEditing and StopEditing. While editing, a scratch mesh is shown with an edit material, and
 * it is rebuilt unoptimized. When editing stops, the saved mesh is rebuilt optimized and restored.
 * SetVoxel writes a cell plus its mirror images across symCenter for each enabled axis, and
 * Merge(VoxelData), Remove and ColorVoxels all write through it. The bounds cached at each rebuild
 * feed InRange and the grid extents. Init must run before any rebuild, because it fills meshFilter
 * and modelMaterial.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace VoxelDraw {
/// <summary>
/// ExecuteInEditMode makes Awake, Start, OnEnable and OnDisable run in the editor too, which is
/// where the voxel data and symmetry meshes get set up.
/// </summary>
[System.Serializable]
[ExecuteInEditMode]
public class VoxelModel : MonoBehaviour {

	// Constants
	private const int gridBorder = 3;
	
	// Editor
	[SerializeField]
	bool isEditing;
	/// <summary>
	/// Only read by the Is*Mode properties and DrawSymmetryPlanes. It has no SerializeField, so
	/// after deserialization it holds its default, Draw.
	/// </summary>
	EditorMode mode;
	/// <summary>
	/// Local-space bounds of the last rebuilt mesh, or of the mesh widened by AddBounds. InRange
	/// and DrawGrid measure from it.
	/// </summary>
	Bounds bounds;
	/// <summary>
	/// Local-space centre of the cell last passed to SetGridCenter. UpdateGrid places the plane
	/// relative to it.
	/// </summary>
	[SerializeField]
	Vector3 gridCenter;
	[SerializeField]
	Vector3 gridPosition;
	/// <summary>
	/// An axis-aligned local unit vector facing the camera, chosen by UpdateGrid. DrawGrid treats
	/// any value other than ±z or ±y as the x axis.
	/// </summary>
	[SerializeField]
	Vector3 gridDirection;
	/// <summary>
	/// Each enabled flag makes SetVoxel also write the mirror of the cell across symCenter on that
	/// axis.
	/// </summary>
	[SerializeField]
	public bool xSymmetry;
	[SerializeField]
	public bool ySymmetry;
	[SerializeField]
	public bool zSymmetry;
	static Mesh symMeshX;
	static Mesh symMeshY;
	static Mesh symMeshZ;
		
	// Model
	[SerializeField]
	VoxelData data;
	/// <summary>
	/// Local-space origin of cell (0,0,0). On each axis, cell i spans offset + i*voxelSize to
	/// offset + (i+1)*voxelSize. It is not marked for serialization, unlike voxelSize.
	/// </summary>
	Vector3 offset = Vector3.zero;
	[SerializeField]
	float voxelSize = 1f;
	[SerializeField]
	MeshFilter meshFilter;
	/// <summary>
	/// Holds the model's own mesh while editing, when meshFilter shows a scratch mesh instead.
	/// </summary>
	[SerializeField]
	Mesh modelMesh;
	/// <summary>
	/// Restored to the renderer by StopEditing. Its mainTexture is cast to Texture2D and handed to
	/// the mesh builder on every rebuild.
	/// </summary>
	[SerializeField]
	Material modelMaterial;
	
	// Public variables
	[SerializeField]
	public bool showGrid = true;
	/// <summary>
	/// World-space plane that UpdateGrid recomputes from gridPosition and gridDirection. It starts
	/// as the horizontal plane through the origin.
	/// </summary>
	public Plane gridPlane = new Plane(Vector3.up, Vector3.zero);
	[SerializeField]
	public UnityEngine.Color drawColor = VoxelPalette.defaultColor;
	/// <summary>
	/// Mirror centre for SetVoxel, in cell-index units. A whole number mirrors across a cell
	/// boundary, and a fractional value mirrors across the middle of the cell it falls in.
	/// </summary>
	[SerializeField]
	public Vector3 symCenter = new Vector3(0f, 0f, 0f);
	
	public bool IsEditing {
		get { return isEditing; }
	}
	
	public Vector3 Offset {
		get { return offset; }
	}
	
	public void SetMode(EditorMode mode) {
		this.mode = mode;
	}
	
	public bool IsDrawMode {
		get { return mode == EditorMode.Draw; }
	}
	
	public bool IsSymmetryMode {
		get { return mode == EditorMode.Symmetry; }
	}
	
	public bool IsPivotMode {
		get { return mode == EditorMode.Pivot; }
	}
	
	/// <summary>
	/// Gets or sets the size of a voxel in world space. The default value is 1.
	/// </summary>
	/// <value>The size of a voxel.</value>
	[SerializeField]
	public float VoxelSize {
		get {
			return voxelSize;
		}
		// Assigning a different size rebuilds the displayed mesh at once, optimized only when not
		// editing, so meshFilter must already be set. Assigning the same value does nothing.
		set {
			if (voxelSize != value) {
				voxelSize = value;
				Rebuild(meshFilter.sharedMesh, !isEditing);
			}
		}
	}
	public VoxelData Data {
		get {
			return data;
		}
		set {
			data = value;
		}
	}
	
	/// <summary>
	/// Adds the components before calling Init, because Init finds the filter and renderer with
	/// GetComponent. The mesh starts empty until something calls Rebuild.
	/// </summary>
	public static VoxelModel CreateNewModel(string name, Vector3 position, Quaternion rotation, Vector3 scale) {
		GameObject go = new GameObject(name);
		go.transform.position = position;
		go.transform.rotation = rotation;
		go.transform.localScale = scale;
		VoxelModel model = go.AddComponent<VoxelModel>();
		MeshFilter mfilter = go.AddComponent<MeshFilter>();
		Mesh mesh = new Mesh();
		mfilter.sharedMesh = mesh;
		MeshRenderer mrender = go.AddComponent<MeshRenderer>();
		// A 1x1 texture that is not saved with the scene. Rebuild later passes it to the mesh
		// builder through modelMaterial.mainTexture.
		Texture2D texture = new Texture2D(1, 1, TextureFormat.ARGB32, false);
		texture.hideFlags = HideFlags.DontSave;
		Material material = new Material(Shader.Find("Diffuse"));
		material.mainTexture = texture;
		mrender.sharedMaterial = material;
		go.AddComponent<MeshCollider>();
		model.Init();
		return model;
	}
	
	/// <summary>
	/// Copies settings and editor state but not the voxel data, meshes, material or mode. voxelSize
	/// is written to the field directly, so no rebuild happens.
	/// </summary>
	public void CopyAttributes(VoxelModel model) {
		voxelSize = model.voxelSize;
		offset = model.offset;
		bounds = model.bounds;
		gridCenter = model.gridCenter;
		gridPosition = model.gridPosition;
		gridDirection = model.gridDirection;
		showGrid = model.showGrid;
		gridPlane = model.gridPlane;
		drawColor = model.drawColor;
		xSymmetry = model.xSymmetry;
		ySymmetry = model.ySymmetry;
		zSymmetry = model.zSymmetry;
		symCenter = model.symCenter;
	}
	
	/// <summary>
	/// Unity calls this when the component is added or reset in the editor. It centres the grid on
	/// cell (0,0,0), facing up.
	/// </summary>
	public void Reset() {
		SetGridCenter(new IntVector3(0, 0, 0), Vector3.up);
	}
	
	/// <summary>
	/// Must run before Rebuild or StartEditing, since both read meshFilter and modelMaterial.
	/// </summary>
	public void Init() {	
		meshFilter = GetComponent<MeshFilter>();	
		modelMaterial = GetComponent<MeshRenderer>().sharedMaterial;
	}
	
	/// <summary>
	/// In play mode the component schedules its own removal. Destroy takes effect only after the
	/// current frame, so Init still runs. StartEditing calls this directly to refresh references.
	/// </summary>
	public void Start() {
		if (Application.isPlaying) {
			Destroy(this);
		}
		Init();
	}
	
	/// <summary>
	/// Creates an empty data object when none was deserialized, and otherwise calls SyncData on the
	/// existing one.
	/// </summary>
	public void Awake() {
		if (data == null) {
			data = VoxelData.CreateInstance(typeof(VoxelData)) as VoxelData;
		} else {
			data.SyncData();
		}
	}
	
	/// <summary>
	/// The symmetry meshes are static, so they are shared by every model. An enable creates them
	/// when they are missing, and each disable destroys them for all models.
	/// </summary>
	public void OnEnable() {
		// The three meshes are created together here and destroyed together in OnDisable, so
		// testing one of them is enough.
		if (symMeshX == null) {
			symMeshX = new Mesh();
			symMeshX.hideFlags = HideFlags.DontSave;
			symMeshY = new Mesh();
			symMeshY.hideFlags = HideFlags.DontSave;
			symMeshZ = new Mesh();
			symMeshZ.hideFlags = HideFlags.DontSave;
		}
		// Relies on Awake having run first, so data is never null here.
		data.SyncData();
	}
		
	public void OnDisable() {
		DestroyImmediate(symMeshX);
		DestroyImmediate(symMeshY);
		DestroyImmediate(symMeshZ);
	}
	
	/// <summary>
	/// Saves the renderer's material and the filter's mesh before replacing them. It then shows
	/// editMaterial on a new scratch mesh, rebuilt without optimization from the current data.
	/// </summary>
	public void StartEditing(Material editMaterial) {
		Start();
		modelMaterial = renderer.sharedMaterial;
		renderer.sharedMaterial = editMaterial;
		modelMesh = meshFilter.sharedMesh;
		meshFilter.sharedMesh = new Mesh();
		Rebuild(meshFilter.sharedMesh, false);
		isEditing = true;
	}
	
	/// <summary>
	/// Rebuilds the saved mesh, optimized, before swapping it back. That rebuild also moves the
	/// collider onto it, so the scratch mesh is no longer referenced when it is destroyed. This
	/// only makes sense after StartEditing has filled modelMesh.
	/// </summary>
	public void StopEditing() {
		renderer.sharedMaterial = modelMaterial;
		Rebuild(modelMesh, true);
		Mesh tempMesh = meshFilter.sharedMesh;
		meshFilter.sharedMesh = modelMesh;
		DestroyImmediate(tempMesh);
		isEditing = false;
	}
	
	/// <summary>
	/// Maps a local-space point to the cell that contains it. Flooring keeps negative coordinates
	/// correct: with size 1 and zero offset, x = -0.2 gives cell -1, not 0.
	/// </summary>
	public IntVector3 GetVoxelPos(Vector3 position) {
		return new IntVector3(
			Mathf.FloorToInt((position.x - offset.x) / voxelSize),
			Mathf.FloorToInt((position.y - offset.y) / voxelSize),
			Mathf.FloorToInt((position.z - offset.z) / voxelSize)
		);
	}
	
	public Voxel GetVoxel(Vector3 position) {
		return data.GetVoxel(GetVoxelPos(position));
	}
	
	/// <summary>
	/// Writes the colour into pos and into every mirror combination of the enabled axes, so 1, 2, 4
	/// or 8 cells are set. Cells that coincide are simply written twice.
	/// </summary>
	public bool SetVoxel(IntVector3 pos, Color32 color) {
		IntVector3 pivot = new IntVector3(Mathf.FloorToInt(symCenter.x), Mathf.FloorToInt(symCenter.y), Mathf.FloorToInt(symCenter.z));
		// With the axis off, x runs only with the value 1. With it on, x takes 1 and then -1, and
		// the loop stops at -3.
		for (int x = 1; xSymmetry ? x >= -1 : x >= 1; x -= 2) {
			for (int y = 1; ySymmetry ? y >= -1 : y >= 1; y -= 2) {
				for (int z = 1; zSymmetry ? z >= -1 : z >= 1; z -= 2) {
					// The mirror index is pivot - (pos - pivot). For a whole-number centre one
					// more is subtracted, putting the plane on a cell boundary: with symCenter.x =
					// 4, cell 5 maps to 2 and cell 4 to 3. With 4.5, cell 5 maps to 3 and cell 4
					// to itself.
					int xx = pivot.x + (pos.x - pivot.x) * x;
					if (Mathf.Approximately(symCenter.x - Mathf.Floor(symCenter.x), 0f) && x != 1) xx--;
					int yy = pivot.y + (pos.y - pivot.y) * y;
					if (Mathf.Approximately(symCenter.y - Mathf.Floor(symCenter.y), 0f) && y != 1) yy--;
					int zz = pivot.z + (pos.z - pivot.z) * z;
					if (Mathf.Approximately(symCenter.z - Mathf.Floor(symCenter.z), 0f) && z != 1) zz--;
					IntVector3 sympos = new IntVector3(xx, yy, zz);
					data.SetVoxel(sympos, color);
				}
			}
		}
		// Always true, so callers cannot learn from the result whether anything changed.
		return true;
	}
	
	public bool SetVoxel(Vector3 position, Color32 color) {
		return SetVoxel(GetVoxelPos(position), color);
	}
	
	/// <summary>
	/// Accepts points up to gridBorder cells (3 * voxelSize) outside the cached bounds on each
	/// axis. With bounds 0..2 and size 1, x = -3 passes and x = -3.1 fails.
	/// </summary>
	public bool InRange(Vector3 position) {
		float range = voxelSize * gridBorder;
		if (position.x < bounds.min.x - range ||
			position.y < bounds.min.y - range ||
			position.z < bounds.min.z - range ||
			position.x > bounds.max.x + range ||
			position.y > bounds.max.y + range ||
			position.z > bounds.max.z + range)
			return false;
		return true;
	}
	
	/// <summary>
	/// Subtracts pivot from the offset, so every cell shifts by -pivot in local space and the
	/// former pivot point becomes the local origin. Nothing is rebuilt here.
	/// </summary>
	public void SetPivot(Vector3 pivot) {
		offset = -pivot + offset;
	}
	
	/// <summary>
	/// Copies another model's voxels by position. Each cell centre goes through the source's
	/// local-to-world transform and this object's world-to-local transform, then into this grid.
	/// The writes go to Data directly, so symmetry is not applied, and source cells landing on the
	/// same target cell overwrite in enumeration order.
	/// </summary>
	public void Merge(VoxelModel model) {
		Matrix4x4 trans = transform.worldToLocalMatrix * model.transform.localToWorldMatrix;
		foreach (KeyValuePair<IntVector3, VoxelElement> element in model.Data) {
			Vector3 pos = element.Key.ToVector3() * model.voxelSize;
			// Each voxel is sampled at its centre before it is transformed, so flooring does not
			// drop it into the neighbouring cell on boundary rounding. The half-size offset uses
			// the source model's voxelSize.
			pos += new Vector3(model.voxelSize / 2f, model.voxelSize / 2f, model.voxelSize / 2f);
			// Adding the source's offset puts the point in the source's local space, where its
			// mesh draws that cell.
			pos += model.Offset;
			// MultiplyPoint3x4 skips the projective divide, which is enough for the affine
			// matrices that transforms produce.
			pos = trans.MultiplyPoint3x4(pos);
			IntVector3 p = GetVoxelPos(pos);
			Data.SetVoxel(p, element.Value.voxel.color);
		}
	}
	
	/// <summary>
	/// Unlike the model overload, cell indices are reused unchanged, and each write goes through
	/// SetVoxel, so the enabled mirrors are applied.
	/// </summary>
	public void Merge(VoxelData data) {
		foreach (KeyValuePair<IntVector3, VoxelElement> element in data) {
			SetVoxel(element.Key, element.Value.voxel.color);
		}
	}
	
	/// <summary>
	/// Erases by writing Color.clear through SetVoxel, so the mirrored cells are written the same
	/// way.
	/// </summary>
	public void Remove(VoxelData data) {
		foreach (KeyValuePair<IntVector3, VoxelElement> element in data) {
			SetVoxel(element.Key, Color.clear);
		}
	}
	
	/// <summary>
	/// Writes one colour into each cell listed in data, again through SetVoxel and its mirrors.
	/// </summary>
	public void ColorVoxels(VoxelData data, Color color) {
		foreach (KeyValuePair<IntVector3, VoxelElement> element in data) {
			SetVoxel(element.Key, color);
		}
	}
		
	/// <summary>
	/// Treats the input as a vector relative to the model. It rounds each local component to a
	/// multiple of scale * voxelSize * snapSize. With scale 1, size 1 and snapSize 0.5, a local x
	/// of 1.3 becomes 1.5. A zero scale component returns the input unchanged, avoiding a division
	/// by zero.
	/// </summary>
	public Vector3 SnapToGrid(Vector3 position, float snapSize) {
		Vector3 scale = transform.localScale;
		if (scale.x == 0f || scale.y == 0f || scale.z == 0f)
			return position;
		position = transform.InverseTransformDirection(position);
		position = transform.TransformDirection(
			new Vector3(
				Mathf.Round(position.x / (scale.x * voxelSize * snapSize)) * scale.x * voxelSize * snapSize,
				Mathf.Round(position.y / (scale.y * voxelSize * snapSize)) * scale.y * voxelSize * snapSize,
				Mathf.Round(position.z / (scale.z * voxelSize * snapSize)) * scale.z * voxelSize * snapSize
			)
		);
		return position;
	}

	/// <summary>
	/// Restarts from the current mesh bounds before growing, so repeated calls do not accumulate:
	/// only the last box passed in is included.
	/// </summary>
	public void AddBounds(Bounds addBounds) {
		bounds = meshFilter.sharedMesh.bounds;
		bounds.SetMinMax(
			Vector3.Min(bounds.min, addBounds.min),
			Vector3.Max(bounds.max, addBounds.max)
        );
    }

	public void Rebuild() {
		Rebuild(meshFilter.sharedMesh, !isEditing);
	}
	
	/// <summary>
	/// Throws if modelMaterial.mainTexture is not a Texture2D. The collider is cleared and then
	/// reassigned so it picks up the new geometry of what may be the same mesh object.
	/// </summary>
	void Rebuild(Mesh mesh, bool optimized) {
		VoxelMeshBuilder.Instance.BuildMesh(mesh, data, voxelSize, offset, optimized, (Texture2D)modelMaterial.mainTexture);
		bounds = mesh.bounds;
		GetComponent<MeshCollider>().sharedMesh = null;
		GetComponent<MeshCollider>().sharedMesh = mesh;
	}

	void OnDrawGizmos() {
		
	}
	
	void OnDrawGizmosSelected() {
		
	}	

	/// <summary>
	/// Stores the local centre of cell pos. With size 1 and zero offset, cell (2,0,-1) gives (2.5,
	/// 0.5, -0.5).
	/// </summary>
	public void SetGridCenter(IntVector3 pos, Vector3 direction) {
		gridCenter = new Vector3(
			(pos.x * voxelSize) + (voxelSize / 2f) + offset.x,
			(pos.y * voxelSize) + (voxelSize / 2f) + offset.y,
			(pos.z * voxelSize) + (voxelSize / 2f) + offset.z
		);
		gridDirection = direction;
	}
	
	/// <summary>
	/// Picks the local axis closest to the camera's view and points gridDirection back toward the
	/// camera along it. Camera.main must exist.
	/// </summary>
	void UpdateGrid() {
		Camera cam = Camera.main;
		Vector3 dir = transform.InverseTransformDirection(cam.transform.forward);
		
		float xx = Vector3.Angle(Vector3.right, dir);
		float yy = Vector3.Angle(Vector3.up, dir);
		float zz = Vector3.Angle(Vector3.forward, dir);
		// Folds each angle into 0..90, so looking along either direction of an axis counts the
		// same.
		xx = Mathf.Min(xx, 180f-xx);
		yy = Mathf.Min(yy, 180f-yy) / 2f; // The view angle is longer on the 'xz-axis'
		zz = Mathf.Min(zz, 180f-zz);
		
		// On ties the x axis is chosen, because both strict comparisons fail.
		if (zz < xx && zz < yy)
			gridDirection = dir.z < 0f ? Vector3.forward : Vector3.back;
		else if (yy < xx && yy < zz)
			gridDirection = dir.y < 0f ? Vector3.up : Vector3.down;
		else
			gridDirection = dir.x < 0f ? Vector3.right : Vector3.left;

		// Moves half a voxel away from the camera, onto the far face of the centre cell.
		gridPosition = gridCenter - (gridDirection * (voxelSize / 2f));
		// gridPosition and gridDirection are local, so both are converted to world space for the
		// plane.
		gridPlane.SetNormalAndPosition(transform.TransformDirection(gridDirection), transform.TransformPoint(gridPosition));
	}
	
	void DrawLine(Vector3 a, Vector3 b) {
	}
	
	/// <summary>
	/// Steps lines one voxel apart across the cached bounds, widened by gridBorder cells, in the
	/// plane through gridPosition across gridDirection. With bounds 0..2 and size 1, lines fall at
	/// -3, -2, … 5.
	/// </summary>
	void DrawGrid() {
		if (!showGrid)
			return;
		float range = voxelSize * gridBorder;

		if (gridDirection == Vector3.forward || gridDirection == Vector3.back) {
			// Vertical lines
			{
			float pos = bounds.min.x - range;
			while (pos <= bounds.max.x + range) {
				DrawLine(
					new Vector3(pos, bounds.min.y - range, gridPosition.z),
					new Vector3(pos, bounds.max.y + range, gridPosition.z)
				);
				pos += voxelSize;
			}
			}
			// Horizontal lines
			{
			float pos = bounds.min.y - range;
			while (pos <= bounds.max.y + range) {
				DrawLine(
					new Vector3(bounds.min.x - range, pos, gridPosition.z),
					new Vector3(bounds.max.x + range, pos, gridPosition.z)
				);
				pos += voxelSize;
			}
			}
		}
		else if (gridDirection == Vector3.up || gridDirection == Vector3.down) {
			// Vertical lines
			{
			float pos = bounds.min.x - range;
			while (pos <= bounds.max.x + range) {
				DrawLine(
					new Vector3(pos, gridPosition.y, bounds.min.z - range),
					new Vector3(pos, gridPosition.y, bounds.max.z + range)
				);
				pos += voxelSize;
			}
			}
			// Horizontal lines
			{
			float pos = bounds.min.z - range;
			while (pos <= bounds.max.z + range) {
				DrawLine(
					new Vector3(bounds.min.x - range, gridPosition.y, pos),
					new Vector3(bounds.max.x + range, gridPosition.y, pos)
				);
				pos += voxelSize;
			}
			}
		}
		else {
			// Vertical lines
			{
			float pos = bounds.min.y - range;
			while (pos <= bounds.max.y + range) {
				DrawLine(
					new Vector3(gridPosition.x, pos, bounds.min.z - range),
					new Vector3(gridPosition.x, pos, bounds.max.z + range)
				);
				pos += voxelSize;
			}
			}
			// Horizontal lines
			{
			float pos = bounds.min.z - range;
			while (pos <= bounds.max.z + range) {
				DrawLine(
					new Vector3(gridPosition.x, bounds.min.y - range, pos),
					new Vector3(gridPosition.x, bounds.max.y + range, pos)
				);
				pos += voxelSize;
			}
			}
		}
	}
	
	/// <summary>
	/// Builds one quad on the plane across dir, 0.01 from the origin along that axis. It covers the
	/// mesh bounds plus gridBorder cells and is coloured red, green or blue for x, y or z. The
	/// plane coordinates double as UVs. A dir that is not axis aligned adds no vertices.
	/// </summary>
	void BuildSymMesh(Mesh mesh, Vector3 dir) {
		Bounds bounds = meshFilter.sharedMesh.bounds;
		float range = voxelSize * gridBorder;
		Vector3 min = bounds.min - new Vector3(range, range, range);
		Vector3 max = bounds.max + new Vector3(range, range, range);
		
		MeshBuilder builder = MeshBuilder.Instance;
		builder.BeginQuad();
		if (dir == Vector3.left || dir == Vector3.right) {
			builder.AddVertex(new Vector3(0.01f, min.y, min.z), dir, Color.red, new Vector2(min.y, min.z));
			builder.AddVertex(new Vector3(0.01f, min.y, max.z), dir, Color.red, new Vector2(min.y, max.z));
			builder.AddVertex(new Vector3(0.01f, max.y, max.z), dir, Color.red, new Vector2(max.y, max.z));
			builder.AddVertex(new Vector3(0.01f, max.y, min.z), dir, Color.red, new Vector2(max.y, min.z));
		}
		else if (dir == Vector3.back || dir == Vector3.forward) {
			builder.AddVertex(new Vector3(min.x, min.y, 0.01f), dir, Color.blue, new Vector2(min.x, min.y));
			builder.AddVertex(new Vector3(min.x, max.y, 0.01f), dir, Color.blue, new Vector2(min.x, max.y));
			builder.AddVertex(new Vector3(max.x, max.y, 0.01f), dir, Color.blue, new Vector2(max.x, max.y));
			builder.AddVertex(new Vector3(max.x, min.y, 0.01f), dir, Color.blue, new Vector2(max.x, min.y));
		}
		else if (dir == Vector3.down || dir == Vector3.up) {
			builder.AddVertex(new Vector3(min.x, 0.01f, min.z), dir, Color.green, new Vector2(min.x, min.z));
			builder.AddVertex(new Vector3(min.x, 0.01f, max.z), dir, Color.green, new Vector2(min.x, max.z));
			builder.AddVertex(new Vector3(max.x, 0.01f, max.z), dir, Color.green, new Vector2(max.x, max.z));
			builder.AddVertex(new Vector3(max.x, 0.01f, min.z), dir, Color.green, new Vector2(max.x, min.z));
		}
		builder.EndQuad();
		builder.BuildMesh(mesh);
	}

	public void DrawSymmetryPlane(Material material, Mesh mesh, Vector3 dir, Color color) {
	}

	/// <summary>
	/// Does nothing unless editing in Symmetry mode. Each enabled axis hands its static mesh and
	/// axis colour to DrawSymmetryPlane.
	/// </summary>
	public void DrawSymmetryPlanes(Material material) {
		if (!isEditing)
			return;

		if (mode == EditorMode.Symmetry) {
			if (xSymmetry)
				DrawSymmetryPlane(material, symMeshX, Vector3.right, Color.red);
			if (ySymmetry)
				DrawSymmetryPlane(material, symMeshY, Vector3.up, Color.green);
			if (zSymmetry)
				DrawSymmetryPlane(material, symMeshZ, Vector3.forward, Color.blue);
		}
	}
	
}

}

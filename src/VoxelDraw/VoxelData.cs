using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace VoxelDraw {
/// <summary>
/// Maps positions to voxels. The dictionary is not serialised, so the two lists keep the data and
/// SyncData rebuilds the dictionary from them.
/// </summary>
[System.Serializable]
public class VoxelData : ScriptableObject, IEnumerable<KeyValuePair<IntVector3, VoxelElement>> {

	[SerializeField]
	List<IntVector3> positions = new List<IntVector3>();
	[SerializeField]
	List<VoxelElement> elements = new List<VoxelElement>();
	Dictionary<IntVector3, VoxelElement> voxels = new Dictionary<IntVector3, VoxelElement>();

	public void SyncData() {
		voxels = new Dictionary<IntVector3, VoxelElement>();
		for (int i = 0; i < positions.Count; i++) {
			voxels[positions[i]] = elements[i];
		}
	}

	/// <summary>
	/// Returns a voxel with a clear colour where there is none.
	/// </summary>
	public Voxel GetVoxel(IntVector3 pos) {
		VoxelElement element;
		if (voxels.TryGetValue(pos, out element))
			return element.voxel;
		return new Voxel();
	}

	/// <summary>
	/// A clear colour (alpha 0) removes the voxel.
	/// </summary>
	public void SetVoxel(IntVector3 pos, Color32 color) {
		VoxelElement element;
		bool exists = voxels.TryGetValue(pos, out element);
		if (color.a == 0) {
			if (exists) {
				voxels.Remove(pos);
				int index = positions.IndexOf(pos);
				positions.RemoveAt(index);
				elements.RemoveAt(index);
			}
			return;
		}
		if (!exists) {
			element = new VoxelElement();
			voxels[pos] = element;
			positions.Add(pos);
			elements.Add(element);
		}
		element.voxel.color = color;
	}

	public IEnumerator<KeyValuePair<IntVector3, VoxelElement>> GetEnumerator() {
		return voxels.GetEnumerator();
	}

	IEnumerator IEnumerable.GetEnumerator() {
		return GetEnumerator();
	}

}

}

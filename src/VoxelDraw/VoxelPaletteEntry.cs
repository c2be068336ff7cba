/*
 * Wraps one serializable palette colour and can generate a random fully opaque colour.
 */
using UnityEngine;

namespace VoxelDraw {
[System.Serializable]
public class VoxelPaletteEntry {

	public Color32 color;

	public VoxelPaletteEntry(Color32 color) {
		this.color = color;
	}

	public static Color32 RandomColor() {
		// The integer Random.Range excludes its maximum, so each channel spans 0 to 255.
		return new Color32((byte)Random.Range(0, 256), (byte)Random.Range(0, 256), (byte)Random.Range(0, 256), 255);
	}

}

}

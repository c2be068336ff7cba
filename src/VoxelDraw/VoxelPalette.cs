/*
 * Holds two shared static opaque colours, a default and a current one.
 */
using UnityEngine;

namespace VoxelDraw {
public class VoxelPalette {

	public static Color32 defaultColor = new Color32(255, 255, 0, 255);
	public static Color32 currentColor = new Color32(255, 255, 0, 255);

}

}

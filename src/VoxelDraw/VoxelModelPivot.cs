/*
 * Declares an empty component whose Start and Update do nothing.
 */
using UnityEngine;

namespace VoxelDraw {
public class VoxelModelPivot : MonoBehaviour {

	void Start () {}
	void Update () {}

}

}

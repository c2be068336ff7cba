/*
 * Holds a static version number, 0.1, that can be read without an instance.
 */
using UnityEngine;

public class Version : MonoBehaviour {

	public static float VERSION = 0.1f;
}

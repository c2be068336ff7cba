/*
 * Holds assets shared by spawned objects, reached through a static Instance found in the scene on
 * first use.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Holds the assets that spawned objects share.
/// </summary>
public class MaterialProvider : MonoBehaviour {

	public PhysicMaterial rubberMaterial;
	public Color[] bloodColors;
	public List<GameObject> avatars = new List<GameObject>();
	public AudioClip[] engineSounds;
	public GameObject speedUpNotice;

	private static MaterialProvider _instance;

	public static MaterialProvider Instance {
		get {
			// Searches only while the cache is null; with no MaterialProvider present, every
			// access searches again and returns null.
			if (_instance == null) {
				_instance = FindObjectOfType(typeof(MaterialProvider)) as MaterialProvider;
			}
			return _instance;
		}
	}
}

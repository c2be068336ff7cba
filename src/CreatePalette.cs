/*
 * Holds only an Inspector-editable MixedColorCount integer; no methods read it here.
 */
using UnityEngine;



public class CreatePalette : MonoBehaviour {

	public int MixedColorCount;

}

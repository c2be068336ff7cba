using UnityEngine;

public class MathHelp {

	/// <summary>
	/// Maps value linearly from fromLow..fromHigh to toLow..toHigh, unclamped.
	/// </summary>
	public static float Remap(float value, float fromLow, float fromHigh, float toLow, float toHigh)
	{
		return toLow + (value - fromLow) / (fromHigh - fromLow) * (toHigh - toLow);
	}

	/// <summary>
	/// -1 or 1 with equal chance.
	/// </summary>
	public static int RandomDirection()
	{
		return Random.Range(0, 2) * 2 - 1;
	}
}

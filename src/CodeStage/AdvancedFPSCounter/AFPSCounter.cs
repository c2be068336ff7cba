using UnityEngine;

namespace CodeStage.AdvancedFPSCounter
{
	/// <summary>
	/// Defines Operation Modes of AFPSCounter monitoring speed.
	/// </summary>
	public enum AFPSCounterOperationMode : byte
	{
		/// <summary>
		/// Counter disabled. Not visible, not monitoring fps.
		/// </summary>
		Disabled,

		/// <summary>
		/// Background mode.
		/// Counter doesn't show fps but stills monitors them.
		/// Use it when you want to track down frame rate drops use AFPSCounter.MinFps / AFPSCounter.MaxFps props.
		/// You can also get or set AFPSCounter.Fps property value in this mode for custom drawing or break points checks.
		/// </summary>
		Background,

		/// <summary>
		/// In this mode counter fully visible and updating in near realtime using old-fashioned GUI.
		/// </summary>
		Normal
	}
}

namespace CodeStage.AdvancedFPSCounter.Labels
{
	/// <summary>
	/// Defines where label should be anchored on screen.
	/// </summary>
	public enum LabelAnchor : byte
	{
		/// <summary>
		/// Upper left corner of the screen.
		/// </summary>
		UpperLeft,

		/// <summary>
		/// Upper right corner of the screen.
		/// </summary>
		UpperRight,

		/// <summary>
		/// Lower left corner of the screen.
		/// </summary>
		LowerLeft,

		/// <summary>
		/// Lower right corner of the screen.
		/// </summary>
		LowerRight
	}
}

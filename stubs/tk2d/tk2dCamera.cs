// Stand-in for 2D Toolkit's (tk2d) camera settings: the resolution overrides the game adjusts. The screen
// here is fixed (640x960, world = pixels), so they change nothing. Plain own code, not tk2d's.
using System;
using UnityEngine;

public class tk2dCamera : MonoBehaviour
{
	public tk2dCameraResolutionOverride[] resolutionOverride = new tk2dCameraResolutionOverride[] { new tk2dCameraResolutionOverride() };
}

[Serializable]
public class tk2dCameraResolutionOverride
{
	public enum AutoScaleMode
	{
		None,
		FitWidth,
		FitHeight
	}

	public AutoScaleMode autoScaleMode = AutoScaleMode.None;
}

using UnityEngine;

/// <summary>
/// The frame's seconds, whatever Time.timeScale is.
/// </summary>
public static class RealTime
{
	public static float deltaTime
	{
		get { return Time.unscaledDeltaTime; }
	}
}

/*
 * Rate-limits device vibration with one shared timestamp on unscaled time, so pausing or time
 * scaling does not change the gap.
 */
using UnityEngine;
public static class VibrationUtils
{
	public enum VibrationType
	{
		ExtraSmall,
		Light,
		Medium,
		Strong,
		Double,
		DoubleLight,
		Triple,
	}
	private static float lastVibration;
	private static float timeBetweenVibrations = 1f;
	public static void Vibrate(VibrationType type = VibrationType.Medium)
	{
	}

	public static void StrongVibrate()
	{
		if (Time.unscaledTime - lastVibration > timeBetweenVibrations)
		{
			lastVibration = Time.unscaledTime;
			Handheld.Vibrate();
		}
	}

	public static void VibrateWithCustomMax(float max)
	{
		// Shares lastVibration with StrongVibrate, so a call here also delays it; for example, a
		// max of 0.5 allows one vibration every half second.
		if (Time.unscaledTime - lastVibration > max)
		{
			lastVibration = Time.unscaledTime;
			Handheld.Vibrate();
		}
	}
}

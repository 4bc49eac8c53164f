/*
 * Static helpers that build Unity colors from packed RGB integers or copy a color with a new
 * alpha.
 */
using UnityEngine;

public class ColorUtils : MonoBehaviour
{
	/// <summary>
	/// Reads 0xRRGGBB and ignores bits above the low 24, e.g. 0xFF8000 gives (1, 0.502, 0, alpha).
	/// </summary>
	public static Color HexToColor(uint HexVal, float alpha = 1f){
		var R = (float)((HexVal >> 16) & 0xFF);
		var G = (float)((HexVal >> 8) & 0xFF);
		var B = (float)((HexVal >> 0) & 0xFF);

		return new Color(R / 255f, G / 255f, B / 255f, alpha);
	}

	public static Color SetAlpha(Color color, float alpha = 1f){
		return new Color(color.r, color.g, color.b, alpha);
	}

	/// <summary>
	/// Alpha is on a 0–255 scale here; an int argument picks this overload, so SetAlpha(c, 1)
	/// yields alpha 1/255.
	/// </summary>
	public static Color SetAlpha(Color color, int alpha = 255){
		return new Color(color.r, color.g, color.b, alpha / 255f);
	}
}

using UnityEngine;

public static class ColorExtension
{
	/// <summary>
	/// The colour as "rrggbb" hex, for NGUI's "[rrggbb]text[-]" markup.
	/// </summary>
	public static string ToHexStringRGB(this Color c)
	{
		return Mathf.RoundToInt(Mathf.Clamp01(c.r) * 255).ToString("x2") + Mathf.RoundToInt(Mathf.Clamp01(c.g) * 255).ToString("x2") + Mathf.RoundToInt(Mathf.Clamp01(c.b) * 255).ToString("x2");
	}
}

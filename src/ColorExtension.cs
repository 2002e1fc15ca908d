using UnityEngine;

public static class ColorExtension
{
	/// <summary>"RRGGBB", as the pack record keeps a wolf's tint.</summary>
	public static string ToHexStringRGB(this Color color)
	{
		return ColorUtility.ToHtmlStringRGB(color);
	}
}

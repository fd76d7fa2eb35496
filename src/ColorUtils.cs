/*
 * Wraps text in rich-text color tags, taking the color as a Color, a string or an int written as
 * hex.
 */
using UnityEngine;

public class ColorUtils
{
    public static string SetTextColor(string str, Color color)
    {
        return "<color=#" + ColorUtility.ToHtmlStringRGB(color) + ">" + str + "</color>";
    }

    public static string SetTextColor(string str, string color)
    {
        return "<color=" + color + ">" + str + "</color>";
    }

    public static string SetTextColor(string str, int color)
    {
        // Hex is written without padding, so 0xFF becomes #FF.
        return SetTextColor(str, "#" + color.ToString("X"));
    }
}

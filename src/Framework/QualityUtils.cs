/// <summary>
/// Item names coloured by quality, as rich text.
/// </summary>
public static class QualityUtils
{
    private static readonly string[] QualityColors = { "#FFFFFF", "#2CE800", "#3FA9FF", "#C05BFF", "#FF9C00" };

    /// <summary>
    /// Quality 1 is white, then green, blue, purple and orange; out of range qualities are clamped.
    /// </summary>
    public static string OverlayQualityColor(string name, int quality)
    {
        int index = System.Math.Clamp(quality - 1, 0, QualityColors.Length - 1);
        return ColorUtils.SetTextColor(name, QualityColors[index]);
    }
}

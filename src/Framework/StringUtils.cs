/// <summary>
/// Text helpers.
/// </summary>
public static class StringUtils
{
    public static string ReplaceStr(string source, string oldValue, string newValue)
    {
        return source.Replace(oldValue, newValue);
    }

    /// <summary>
    /// A short form of a number: below 10000 it is written out, then K and M with one decimal,
    /// e.g. 12345 gives "12.3K". isShowSign puts "+" before a positive number; isFull writes the
    /// whole number.
    /// </summary>
    public static string GetSimpleValue(int value, bool isShowSign = false, bool isFull = false)
    {
        string sign = isShowSign && value > 0 ? "+" : "";
        int abs = System.Math.Abs(value);
        if (isFull || abs < 10000)
        {
            return sign + value;
        }
        string minus = value < 0 ? "-" : "";
        if (abs < 1000000)
        {
            return sign + minus + (System.Math.Floor(abs / 100.0) / 10).ToString("0.#") + "K";
        }
        return sign + minus + (System.Math.Floor(abs / 100000.0) / 10).ToString("0.#") + "M";
    }
}

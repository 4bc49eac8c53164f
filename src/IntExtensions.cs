public static class IntExtensions
{
    /// <summary>
    /// Below 1000 the number as it is, else K, M or B with at most one decimal, truncated:
    /// 1500 gives 1.5K, 2000 gives 2K, 1250000 gives 1.2M.
    /// </summary>
    public static string ToShortString(this int value)
    {
        if (value < 1000)
        {
            return value.ToString();
        }
        long unit = value >= 1000000000 ? 1000000000 : value >= 1000000 ? 1000000 : 1000;
        string suffix = unit == 1000000000 ? "B" : unit == 1000000 ? "M" : "K";
        long tenths = value * 10L / unit;
        return (tenths / 10) + (tenths % 10 != 0 ? "." + (tenths % 10) : "") + suffix;
    }
}

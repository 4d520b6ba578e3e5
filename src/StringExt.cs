// String to number, 0 when the text is not a number.
public static class StringExt
{
    public static int ToInt(this string s)
    {
        int v;
        return int.TryParse(s, out v) ? v : 0;
    }

    public static long ToLong(this string s)
    {
        long v;
        return long.TryParse(s, out v) ? v : 0L;
    }
}

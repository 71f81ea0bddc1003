public static class StringExtension
{
    /// <summary>
    /// Keeps the text up to and including the first occurrence of the value; the whole text if it does not occur.
    /// </summary>
    public static string RemoveEverythingAfterFirst(this string text, string value)
    {
        int index = text.IndexOf(value);

        if (index < 0)
        {
            return text;
        }

        return text.Substring(0, index + value.Length);
    }

    public static bool IsNullOrEmpty(this string text)
    {
        return string.IsNullOrEmpty(text);
    }
}

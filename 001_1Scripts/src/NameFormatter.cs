/*
 * Turns an identifier into display text using patterns taken from StringResources.
 */
using System.Linq;
using System.Text.RegularExpressions;
using Localization;

internal static class NameFormatter
{
    /// <summary>
    /// Upper-case-only values, and the empty string, come back unchanged. Any other value goes
    /// through two regex replacements, one plain replace and a Trim.
    /// </summary>
    public static string Humanize(string value)
    {
        return value.All(char.IsUpper)
            ? value
            : Regex.Replace(Regex.Replace(value, StringResources.GetString40(), StringResources.GetString41()), StringResources.GetString42(), StringResources.GetString43()).Replace(StringResources.GetString44(), StringResources.GetString45()).Trim();
    }
}

/*
 * Turns a wildcard such as "*.txt" into the anchored regular expression "^.*\.txt$" by escaping
 * it, then mapping * to .* and ? to a single dot.
 */
namespace WildcardMatching
{
    using System;
    using System.Text.RegularExpressions;

    internal partial class WildcardRegex : Regex
    {
        public static string ConvertWildcardToPattern(string pattern)
        {
            return @"^" + Regex.Escape(pattern).
                        Replace(@"\*", ".*").
                        Replace(@"\?", ".") + @"$";
        }
    }
}

namespace WildcardMatching
{
    using System.Text.RegularExpressions;

    internal partial class WildcardRegex
    {
        /// <summary>
        /// A regex that matches what the wildcard pattern matches.
        /// </summary>
        public WildcardRegex(string pattern, RegexOptions options)
            : base(ConvertWildcardToPattern(pattern), options)
        {
        }
    }
}

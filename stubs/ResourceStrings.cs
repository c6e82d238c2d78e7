// Stand-in for the obfuscator's hidden-string table of 003 (the real table is not in the sources).
// It decodes nothing: each call returns the number it is given, as decimal text.
using System.Globalization;

namespace MJ3RfOIspXfqtcIaQs
{
    internal static class ResourceStrings
    {
        internal static string cofiUf3FyP(int index)
        {
            return index.ToString(CultureInfo.InvariantCulture);
        }
    }
}

// Stand-in for the obfuscator's hidden-string table of 006 (ActionLookup.StringTable; the real
// table is not in the sources). It decodes nothing: each call returns the number it is given, as
// decimal text.
using System.Globalization;

namespace ActionLookup
{
    internal static class StringTable
    {
        internal static string LQ2Oss1loY(int index)
        {
            return index.ToString(CultureInfo.InvariantCulture);
        }

        internal static string GetString(int index)
        {
            return index.ToString(CultureInfo.InvariantCulture);
        }
    }
}

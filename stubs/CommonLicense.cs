// Stand-in for the maker's licence library (Dortatro.Platforms.CommonLicense): only the members 006
// calls. It decodes nothing from a DID: market and platform come back empty, versions null.
using System;

namespace Dortatro.Platforms
{
    internal static class CommonLicense
    {
        internal static string GetPlatform(string did)
        {
            return string.Empty;
        }

        internal static string GetMarket(string did)
        {
            return string.Empty;
        }

        internal static Version GetExtractedDIDVersion(string did)
        {
            return null;
        }

        internal static Version GetDIDVersion(string did)
        {
            return null;
        }
    }
}

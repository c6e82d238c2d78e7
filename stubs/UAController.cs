// Stand-in for Windows user account control (UAController, TOKEN_ELEVATION_TYPE): the elevation
// type is answered from the current identity; root is an administrator. Global namespace, so that
// 003 and 006, which both call it, reach it.
using System;

internal enum TOKEN_ELEVATION_TYPE
{
    TokenElevationTypeDefault = 1,
    TokenElevationTypeFull,
    TokenElevationTypeLimited
}

internal static class UAController
{
    internal static TOKEN_ELEVATION_TYPE GetElevationType()
    {
        return Environment.UserName == "root" ? TOKEN_ELEVATION_TYPE.TokenElevationTypeFull : TOKEN_ELEVATION_TYPE.TokenElevationTypeLimited;
    }
}

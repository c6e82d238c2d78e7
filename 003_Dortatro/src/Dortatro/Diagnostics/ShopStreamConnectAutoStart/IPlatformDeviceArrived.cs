/*
 * Declares the arrival event that a platform device source raises.
 */
namespace Dortatro.Diagnostics.ShopStreamConnectAutoStart
{
    internal interface IPlatformDeviceArrived
    {
        event PlatformDeviceDelegate PlatformDeviceArrived;
    }
}

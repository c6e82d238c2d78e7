namespace Dortatro.Diagnostics.ShopStreamConnectAutoStart
{
    /// <summary>
    /// Handler of PlatformDeviceArrived; it takes no arguments.
    /// </summary>
    public delegate void PlatformDeviceDelegate();
}

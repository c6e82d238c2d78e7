namespace TALTANOR.DeviceManagement.Interface
{
    /// <summary>
    /// A diagnostic device that an updater updates.
    /// </summary>
    public interface IDevice
    {
    }
}

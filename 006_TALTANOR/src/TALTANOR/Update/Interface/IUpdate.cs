using System;
using System.Collections.Generic;

namespace TALTANOR.Update.Interface
{
    /// <summary>
    /// One available update: where it comes from, where it is saved and whom it is for. Updates
    /// sort by version.
    /// </summary>
    public interface IUpdate : IComparable<IUpdate>
    {
        string Type { get; set; }
        long Size { get; set; }
        string Description { get; set; }
        string DID { get; set; }
        int OsType { get; }
        string CountryCode { get; set; }
        string Filename { get; set; }
        string FullPath { get; set; }
        Uri Uri { get; set; }
        List<string> Targets { get; set; }
        Version Version { get; }
        PayloadType PayloadType { get; set; }

        /// <summary>
        /// Whether the file saved at FullPath is the whole update.
        /// </summary>
        bool Validate();
    }

    /// <summary>
    /// Checks for, retrieves and applies one kind of update.
    /// </summary>
    public interface IUpdater
    {
    }

    /// <summary>
    /// An update offered with the subscription (licence) data that goes with it.
    /// </summary>
    public interface IUpdateEx
    {
    }

    /// <summary>
    /// The registered user of a device.
    /// </summary>
    public interface IUserInfo
    {
    }

    public enum UpdateState
    {
        Invalid,
        CheckingForUpdates,
        Retrieving,
        Cancelled,
        Installing,
        CleanningUp,
        DownloadingVersionState,
        Idle,
        DownloadingUpdatesState
    }

    public enum UpdateMechanismTypes
    {
        None,
        RDDebugConfiguration,
        BetaConfiguration
    }

    public enum PayloadType
    {
        ServiceFile,
        Server_Package_Rebuilt_Security,
        DIDImageZip
    }
}

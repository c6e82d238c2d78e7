using System;

namespace TALTANOR.Update
{
    /// <summary>
    /// The operating system the updater runs on.
    /// </summary>
    public static class OSInfo
    {
        /// <summary>
        /// 64 on a 64-bit system, else 32, as update entries give their OsType.
        /// </summary>
        public static int Bits
        {
            get { return Environment.Is64BitOperatingSystem ? 64 : 32; }
        }

        public static int MajorVersion
        {
            get { return Environment.OSVersion.Version.Major; }
        }
    }

    /// <summary>
    /// Words an OUS reply's Status holds (compared upper-cased).
    /// </summary>
    public static class ServerStatus
    {
        public const string Error = "ERROR";
        public const string GenaricMessage = "MESSAGE";
        public const string NoAction = "NOACTION";
    }

    public static class UpdateResources
    {
        /// <summary>
        /// The Type of application updates in the version information.
        /// </summary>
        public static string AppDownloadType
        {
            get { return "Application"; }
        }

        public static string NoInternetMsg
        {
            get { return "Unable to reach the update server. Please check the network connection."; }
        }
    }

    /// <summary>
    /// Thrown when the update server cannot be reached.
    /// </summary>
    public class InternetNotAvailableException : Exception
    {
        public InternetNotAvailableException(string message)
            : base(message)
        {
        }

        public InternetNotAvailableException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}

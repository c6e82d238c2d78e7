using System;
using System.IO;

namespace TALTANOR.Common
{
	/// <summary>
	/// Names and values the TALTANOR applications share: folders, configuration files, market and
	/// what the update service last answered.
	/// </summary>
	public static class CommonResources
	{
		/// <summary>
		/// Folder name of the applications, under Program Files and under common application data.
		/// </summary>
		public static string CommAppDataFolder
		{
			get { return "TALTANOR"; }
		}

		/// <summary>
		/// The user's data folder of the applications; the device folders lie under it.
		/// </summary>
		public static string ApplicationDataFolder
		{
			get { return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), CommAppDataFolder); }
		}

		public static string Application_GUID
		{
			get { return "6F1C2B0E-7A52-4C1F-9E0B-3D2A61C8B7F4"; }
		}

		/// <summary>
		/// The update configuration the application runs with; empty for the release one.
		/// </summary>
		public static string Application_Configuration { get; set; } = string.Empty;

		public static string RDConfigurationFileLocation
		{
			get { return "RDConfiguration.xml"; }
		}

		public static string BetaConfigFileLocation
		{
			get { return "BetaConfiguration.xml"; }
		}

		public static string Market { get; set; } = "US";

		/// <summary>
		/// File name of the OUS utility's reply, in the common application data folder.
		/// </summary>
		public static string OUSInfo
		{
			get { return "OUSInfo.xml"; }
		}

		/// <summary>
		/// Mode the update service last answered.
		/// </summary>
		public static string Application_Mode { get; set; }

		public static string WebServiceVersion { get; set; }
	}
}

/*
 * Maps each update mechanism type to the message used when no update files are available and to a
 * configuration file location, and picks the current mechanism once, from the application's
 * configuration setting.
 */
namespace UpdateMechanisms
{
  using TALTANOR.Common;
  using TALTANOR.Update.Interface;
  using System.Collections.Generic;
  using System.Runtime.CompilerServices;

  internal class UpdateMechanismMap
  {
    private static Dictionary<UpdateMechanismTypes, string> noUpdateMessages;
    private static Dictionary<UpdateMechanismTypes, string> configurationFileLocations;
    /// <summary>
    /// Set once by the static constructor; nothing shown reassigns it.
    /// </summary>
    private static UpdateMechanismTypes currentMechanism;

    [MethodImpl(MethodImplOptions.NoInlining)]
    static UpdateMechanismMap()
    {
      noUpdateMessages = new Dictionary<UpdateMechanismTypes, string>();
      configurationFileLocations = new Dictionary<UpdateMechanismTypes, string>();
      noUpdateMessages.Add(UpdateMechanismTypes.None, "FL006: No update files available.");
      noUpdateMessages.Add(UpdateMechanismTypes.RDDebugConfiguration, "FL013: No update files available to update a Beta configuration application to a Release Candidate build.");
      noUpdateMessages.Add(UpdateMechanismTypes.BetaConfiguration, "FL012: No update files available to update a Release Candidate configuration application to a Beta build.");
      configurationFileLocations.Add(UpdateMechanismTypes.None, string.Empty);
      configurationFileLocations.Add(UpdateMechanismTypes.RDDebugConfiguration, CommonResources.RDConfigurationFileLocation);
      configurationFileLocations.Add(UpdateMechanismTypes.BetaConfiguration, CommonResources.BetaConfigFileLocation);
      // Runs after both tables are filled, so the later lookup finds an entry for each of the
      // three possible results.
      currentMechanism = DetermineCurrentMechanism();
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private static UpdateMechanismTypes DetermineCurrentMechanism()
    {
      // Beta is compared first, so if both locations were equal the Beta mechanism would win.
      if (CommonResources.Application_Configuration == CommonResources.BetaConfigFileLocation)
      {
        return UpdateMechanismTypes.BetaConfiguration;
      }
      if (CommonResources.Application_Configuration == CommonResources.RDConfigurationFileLocation)
      {
        return UpdateMechanismTypes.RDDebugConfiguration;
      }
      return UpdateMechanismTypes.None;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public static string GetUpdateMechanismName()
    {
      // Returns the no-update message, not a name: for BetaConfiguration it yields the FL012 text,
      // and with no match it yields the FL006 text.
      return noUpdateMessages[currentMechanism];
    }
  }
}

/*
 * Asks an external update utility whether a device has a new update bundle, reads the XML reply
 * the utility leaves on disk, and turns that reply into an UpgradeInfoEx.
 * Check4OUSSubsciptionUpdate picks a server address from the application configuration, starts the
 * utility with elevation when the user token is limited, and waits for it. It then loads the reply
 * through LoadOusInfo, which deletes the file, and routes it to one of the private builders. DoOUS
 * starts the same utility without a response folder and returns without waiting or reading any
 * reply.
 */
using System;
using System.IO;
using System.Xml.Serialization;
using TALTANOR.Common;
using System.Diagnostics;
using TALTANOR.Update.Interface;
namespace TALTANOR.Update
{
    /// <summary>
    /// The XML shape of the utility's reply; XmlSerializer needs the public parameterless
    /// constructor and the public read/write properties below.
    /// </summary>
    [Serializable()] 
    [XmlType()]
    public class OusInfo
    {
        const string OUS_UTILITY_NAME = "OUSUtility.exe";

        /// <summary>
        /// Being empty, the utility resolves to OUS\OUSUtility.exe under the application base
        /// folder; a non-empty value would prefix both the folder suffix and the executable name.
        /// </summary>
        static string OUS_UTILITY_VARIANT = string.Empty;

        /// <summary>
        /// Index 0 is the default server, 1 is used for the beta configuration and 2 for the RD
        /// configuration, as selected in Check4OUSSubsciptionUpdate and DoOUS.
        /// </summary>
        static string[] OUS_CONFIGURATION_URL = 
        {
            "https://www3.updates.example/GetLatestHub.asmx",
            "https://www3.updates.example/GetLatestHubBeta.asmx",
            "https://www3.updates.example/GetLatestHubRD.asmx"
        };

        private string _BundleName;
        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string BundleName
        {
            get { return _BundleName; }
            set { _BundleName = value; }
        }

        /// <summary>
        /// Kept as text in the XML and converted with Convert.ToInt64 only in ProcessUpgrade; a
        /// null value becomes 0 there, and non-numeric text throws FormatException, which the
        /// caller turns into an error result.
        /// </summary>
        private string _BundleSize;
        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string BundleSize
        {
            get { return _BundleSize; }
            set { _BundleSize = value; }
        }

        private string _DealerID;
        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string DealerID
        {
            get { return _DealerID; }
            set { _DealerID = value; }
        }

        private string _BundleURL;
        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string BundleURL
        {
            get { return _BundleURL; }
            set { _BundleURL = value; }
        }

        private string _FileName;
        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string FileName
        {
            get { return _FileName; }
            set { _FileName = value; }
        }

        /// <summary>
        /// Read only after the error and message checks fail, so a reply flagged as an error never
        /// produces an upgrade even when this is true.
        /// </summary>
        private bool _HasNewBundle;
        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public bool HasNewBundle
        {
            get { return _HasNewBundle; }
            set { _HasNewBundle = value; }
        }

        private string _ServerMessage;
        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string ServerMessage
        {
            get { return _ServerMessage; }
            set { _ServerMessage = value; }
        }

        private string _SerialNo;
        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string SerialNo
        {
            get { return _SerialNo; }
            set { _SerialNo = value; }
        }

        private string _PlatformName;
        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string PlatformName
        {
            get { return _PlatformName; }
            set { _PlatformName = value; }
        }

        /// <summary>
        /// Matched upper-cased by substring against ServerStatus constants; a null Status makes
        /// both flag properties return false but makes CreateStatusMessage throw.
        /// </summary>
        private string _Status;
        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Status
        {
            get { return _Status; }
            set { _Status = value; }
        }

        private string _BundlePrompt;
        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string BundlePrompt
        {
            get { return _BundlePrompt; }
            set { _BundlePrompt = value; }
        }

        /// <summary>
        /// Also feeds CommonLicense.GetMarket and GetPlatform, so the country code and update type
        /// both come from this one value.
        /// </summary>
        private string _BundleDID;
        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string BundleDID
        {
            get { return _BundleDID; }
            set { _BundleDID = value; }
        }
        /// <summary>
        /// FileMode.Create replaces any existing file; the finally block closes the stream even
        /// when serialization throws, and the exception still reaches the caller.
        /// </summary>
        internal void SaveToFile(string fullName)
        {
            FileStream file = null;
            try
            {
               file = new FileStream(fullName, FileMode.Create);
               
               XmlSerializer fileSerializer = new XmlSerializer(typeof(OusInfo));
               fileSerializer.Serialize(file, this);
               
            }
            finally
            {
                if(file != null)
                    file.Close();
            }

         
        }
        /// <summary>
        /// Upper-cases Status and checks it for ServerStatus.Error; a null Status throws inside the
        /// try, the exception is swallowed, and the result is false.
        /// </summary>
        public bool ReturnedErrro
        {
            get
            {
                try
                {
                    return this.Status.ToUpper().Contains(ServerStatus.Error);
                }
                catch
                {
                }
                return false;
            }
        }
        /// <summary>
        /// Same test against ServerStatus.GenaricMessage; a reply whose Status holds both markers
        /// is still treated as an error, because ReturnedErrro is checked first.
        /// </summary>
        public bool DisplayOUSMessage
        {
            get
            {
                try
                {
                    return this.Status.ToUpper().Contains(ServerStatus.GenaricMessage);
                }
                catch
                {   
                }
                return false;
            }
        }
        /// <summary>
        /// Builds a successful upgrade result from this reply: the bundle identity, name, prompt
        /// and size fill the FullUpdate, the device drive is carried through, and the payload type
        /// is fixed to a rebuilt server package.
        /// </summary>
        private UpgradeInfoEx ProcessUpgrade(string deviceDrive)
        {
            UpgradeInfoEx upgradeInfo = new UpgradeInfoEx();
            upgradeInfo.OUSUpgrade = true;
            upgradeInfo.DeviceDrive = deviceDrive;
            
            upgradeInfo.FullUpdate = new TALTANOR.Update.Update();
            upgradeInfo.FullUpdate.DID = this.BundleDID;
            upgradeInfo.FullUpdate.Filename = this.BundleName;
            upgradeInfo.FullUpdate.Description = this.BundlePrompt;
            upgradeInfo.FullUpdate.CountryCode = Dortatro.Platforms.CommonLicense.GetMarket(this.BundleDID);
            upgradeInfo.FullUpdate.Size = Convert.ToInt64(this.BundleSize);
            upgradeInfo.FullUpdate.Type = Dortatro.Platforms.CommonLicense.GetPlatform(this.BundleDID);
            upgradeInfo.SubscriptionStatus = this.ServerMessage;
            upgradeInfo.FullUpdate.PayloadType = PayloadType.Server_Package_Rebuilt_Security;

            return upgradeInfo;
        }

        /// <summary>
        /// Failure result: OUSUpgrade is false, the exception is kept in Error, and the
        /// subscription status is emptied.
        /// </summary>
        private static UpgradeInfoEx CreateError(Exception ex)
        {
            UpgradeInfoEx upgradeInfo = new UpgradeInfoEx();
            upgradeInfo.OUSUpgrade = false;
            upgradeInfo.OUSUpgradeError = true;
            upgradeInfo.Error = ex;
            upgradeInfo.SubscriptionStatus = string.Empty;
            return upgradeInfo;
        }

        /// <summary>
        /// Also marks OUSUpgradeError, but sets OnlyDisplayUserMessage and keeps only the
        /// exception's message text, not the exception itself.
        /// </summary>
        private static UpgradeInfoEx CreateLicenseMessage(Exception ex)
        {
            UpgradeInfoEx upgradeInfo = new UpgradeInfoEx();
            upgradeInfo.OUSUpgrade = false;
            upgradeInfo.OUSUpgradeError = true;
            upgradeInfo.OnlyDisplayUserMessage = true;
            upgradeInfo.ServerMessage = ex.Message;
            upgradeInfo.SubscriptionStatus = string.Empty;
            return upgradeInfo;
        }

        /// <summary>
        /// Result for a reply with no bundle and no error: a Status containing
        /// ServerStatus.NoAction hides the server message; any other Status passes ServerMessage
        /// through as the subscription status.
        /// </summary>
        private UpgradeInfoEx CreateStatusMessage()
        {
            UpgradeInfoEx upgradeInfo = new UpgradeInfoEx();
            upgradeInfo.OUSUpgrade = false;
            upgradeInfo.OUSUpgradeError = false;
            if (this.Status.ToUpper().Contains(ServerStatus.NoAction))
                upgradeInfo.SubscriptionStatus = string.Empty;
            else
                upgradeInfo.SubscriptionStatus = this.ServerMessage;
            return upgradeInfo;
        }
        /// <summary>
        /// Returns the deserialized reply, or null on any failure after logging it; callers must
        /// treat null as no usable reply.
        /// </summary>
        public static OusInfo LoadOusInfo(string fullName)
        {
            Stream reader = null;
            {
                try
                {
                    reader = new FileStream(fullName, FileMode.Open);
                    XmlSerializer serializer = new XmlSerializer(typeof(OusInfo));
                    Console.WriteLine("Loading OUS Info Server Response");
                    OusInfo info = (OusInfo)serializer.Deserialize(reader);
                    // The reader is closed and set to null here so the finally block does not
                    // close it a second time.
                    reader.Close();
                    reader = null;
                    return info;
                }
                catch (Exception ex)
                {
                    Logger.WriteLine("Ensure that XMLSybaseNative.dll is in the bin folder. XMLSybaseNative.dll can be found in the SetupFiles folder of this build");
                    Logger.WriteLine(ex.ToString());
                }
                finally
                {
                    if (reader != null)
                    {
                        reader.Close();
                    }
                    // Runs on success and on failure, so each reply file is read at most once and
                    // a stale reply cannot be picked up by the next check.
                    if (File.Exists(fullName))
                    {
                        File.Delete(fullName);
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Round trip of a sample reply through SaveToFile and LoadOusInfo, using a path relative
        /// to the current directory; the loaded result is discarded and the file is deleted by
        /// LoadOusInfo.
        /// </summary>
        public static void Test()
        {
            OusInfo info = new OusInfo();
            info.BundleDID = "36500010001000100011000080000000";
            info.BundleName = "HUB-070060-01-60-v1.0.0_Full.rpc";
            info.BundlePrompt = "This is a prompt from the Hub";
            info.BundleSize = "108214445";
            info.BundleURL = "www.updates.example";
            info.DealerID = "0XX-000-000";
            info.FileName = "HCortHubOnDemand(Temp).mdb";
            info.HasNewBundle = true;
            info.PlatformName = "Hub";
            info.SerialNo = "70060";
            info.ServerMessage = "Server Message here";
            info.Status = "Success";
            info.SaveToFile(@"bin\OUSInfoResponse.xml");
            LoadOusInfo(@"bin\OUSInfoResponse.xml");
        }

        /// <summary>
        /// Runs the utility and waits for it, then maps its reply to an UpgradeInfoEx; timeouts,
        /// unreadable replies and exceptions while reading come back as error results rather than
        /// being thrown.
        /// </summary>
        public static UpgradeInfoEx Check4OUSSubsciptionUpdate(string driveLetter)
        {
            string configurationURL = OUS_CONFIGURATION_URL[0];
            if (CommonResources.Application_Configuration == CommonResources.BetaConfigFileLocation)
            {
                configurationURL = OUS_CONFIGURATION_URL[1];
            }
            else if (CommonResources.Application_Configuration == CommonResources.RDConfigurationFileLocation)
            {
                configurationURL = OUS_CONFIGURATION_URL[2];
            }

            // Despite the name this holds a folder path: the utility is told to write there, and
            // the reply is read from CommonResources.OUSInfo inside it.
            string responseFile = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), CommonResources.CommAppDataFolder);

            Process processRemoteUpdate = new Process();
            string ousAppFolder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "OUS" + OUS_UTILITY_VARIANT);
            processRemoteUpdate.StartInfo.FileName=Path.Combine(ousAppFolder, OUS_UTILITY_VARIANT + OUS_UTILITY_NAME);
            // Only the first character of driveLetter is passed, so "F:\" yields the argument F;
            // an empty string throws IndexOutOfRangeException before the process starts.
            processRemoteUpdate.StartInfo.Arguments = string.Format("{0} \"{1}\" \"{2}\"", driveLetter[0], responseFile, configurationURL);
            processRemoteUpdate.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
            processRemoteUpdate.StartInfo.UseShellExecute = false;
            if (OSInfo.MajorVersion >= 6)
            {
                //running on Vista or newer, see if we need to elevate.
               TOKEN_ELEVATION_TYPE elevationType = UAController.GetElevationType();
               Logger.WriteLine("UpdateManager::Check4OUSSubsciptionUpdate() TOKEN_ELEVATION_TYPE -> " + elevationType.ToString());                   
               switch (elevationType)
               {
                    case TOKEN_ELEVATION_TYPE.TokenElevationTypeDefault:
                       break;
                    case TOKEN_ELEVATION_TYPE.TokenElevationTypeFull:
                       break;
                    case TOKEN_ELEVATION_TYPE.TokenElevationTypeLimited:
                       //Limited means the user holds a filtered administrator token, so the utility is started elevated
                       processRemoteUpdate.StartInfo.UseShellExecute = true;
                       processRemoteUpdate.StartInfo.Verb = "runas";
                       break;
                    default:
                       break;
                }
            }            
            // This call sits outside every try block, so a failure to start, such as a declined
            // elevation prompt, propagates to the caller.
            processRemoteUpdate.Start();

            // WaitForExit takes milliseconds, so 180000 allows three minutes; Kill is best effort
            // because the process may exit between the timeout and the call.
            if (!processRemoteUpdate.WaitForExit(180000))
            {
                try
                {
                    processRemoteUpdate.Kill();
                }
                catch { }
                processRemoteUpdate.Dispose();
                return CreateError(new TimeoutException("Remote Update did not respond in a timely fashion."));
            }
            processRemoteUpdate.Dispose();

            try
            {
                string retFile = Path.Combine(responseFile, CommonResources.OUSInfo);
                OusInfo OUSInfo = OusInfo.LoadOusInfo(retFile);
                if (OUSInfo == null)
                    return CreateError(new InvalidDataException("No readable OUS reply in " + retFile));
                // Order sets precedence: error first, then a message to display, then a new
                // bundle, otherwise a plain status; for example Status containing the error marker
                // with HasNewBundle true still returns CreateError.
                if (OUSInfo.ReturnedErrro)
                    return CreateError(new Exception(OUSInfo.ServerMessage));
                else if (OUSInfo.DisplayOUSMessage)
                    return CreateLicenseMessage(new Exception(OUSInfo.ServerMessage));
                else if (OUSInfo.HasNewBundle)
                    return OUSInfo.ProcessUpgrade(driveLetter);
                else
                    return OUSInfo.CreateStatusMessage();
            }
            catch (Exception ex)
            {
                // Also catches exceptions from ProcessUpgrade and CreateStatusMessage, such as a
                // non-numeric BundleSize or a null Status.
                return CreateError(ex);
            }
        }

        /// <summary>
        /// Same launch as Check4OUSSubsciptionUpdate but with only the drive letter and server
        /// address as arguments and no window; it returns at once and never reads a reply.
        /// </summary>
        public static void DoOUS(string driveLetter)
        {
            string configurationURL = OUS_CONFIGURATION_URL[0];
            
           if (CommonResources.Application_Configuration == CommonResources.BetaConfigFileLocation)
            {
                configurationURL = OUS_CONFIGURATION_URL[1];
            }
            else if (CommonResources.Application_Configuration == CommonResources.RDConfigurationFileLocation)
            {
                configurationURL = OUS_CONFIGURATION_URL[2];
            }

            Process processRemoteUpdate = new Process();
            string ousAppFolder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "OUS" + OUS_UTILITY_VARIANT);
            processRemoteUpdate.StartInfo.FileName = Path.Combine(ousAppFolder, OUS_UTILITY_VARIANT + OUS_UTILITY_NAME);
            processRemoteUpdate.StartInfo.Arguments = string.Format("{0} \"{1}\"", driveLetter[0], configurationURL);
            processRemoteUpdate.StartInfo.CreateNoWindow = true;
            processRemoteUpdate.StartInfo.UseShellExecute = false;
            if (OSInfo.MajorVersion >= 6)
            {
                //running on Vista or newer, see if we need to elevate.
                TOKEN_ELEVATION_TYPE elevationType = UAController.GetElevationType();
                Logger.WriteLine("UpdateManager::Check4OUSSubsciptionUpdate() TOKEN_ELEVATION_TYPE -> " + elevationType.ToString());
                switch (elevationType)
                {
                    case TOKEN_ELEVATION_TYPE.TokenElevationTypeDefault:
                        break;
                    case TOKEN_ELEVATION_TYPE.TokenElevationTypeFull:
                        break;
                    case TOKEN_ELEVATION_TYPE.TokenElevationTypeLimited:
                        //Limited means the user holds a filtered administrator token, so the utility is started elevated
                        processRemoteUpdate.StartInfo.UseShellExecute = true;
                        processRemoteUpdate.StartInfo.Verb = "runas";
                        break;
                    default:
                        break;
                }
            }            
            processRemoteUpdate.Start();
            // Dispose only releases this object's handle; the started utility keeps running on its
            // own.
            processRemoteUpdate.Dispose();
        }


    }
}

/*
 * Checks a remote service for a newer build of the running application, fetches and filters the
 * list of updates, and launches the chosen installer. CheckForUpdates pings the update client
 * service. When the response allows an update and says one exists, it moves to
 * DownloadingVersionState and asks WebCtrl for the list at the returned URL.
 * WebCtrl_dlStringComplete then parses that list, keeps the entries that pass ValidUpdatePredicate
 * and reports the last one after sorting. The download handlers validate the fetched file or
 * report a failure, ApplyUpdate runs it, and State records each stage as subscribers are told
 * through the protected events.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using TALTANOR.Common;
using TALTANOR.Update.Interface;

namespace TALTANOR.Update
{
    public class AppUpdater : Updater
    {
        /// <summary>
        /// Reused for every launch by applyUpdateEXE, which replaces its StartInfo before each
        /// Start.
        /// </summary>
        private Process appProcess = new Process();
        /// <summary>
        /// Created in the string constructor, or lazily by CheckForUpdates when the Uri constructor
        /// left it null; once set, it is never rebuilt.
        /// </summary>
        private UpdateClient.UpdateClientService appVersion;
        /// <summary>
        /// Mechanism passed to the service client when CheckForUpdates builds it lazily; it comes
        /// from the string constructor or the write-only UpdateMechanismType property.
        /// </summary>
        private UpdateMechanismTypes _MechanismType;

        /// <summary>
        /// Backing delegates for the public events; every raise below first checks for null, so an
        /// event with no subscribers is skipped.
        /// </summary>
        protected override event EventHandler<UpdateEventArgs.ApplyUpdateBeginEventArgs> m_updateApplyBegin;
        protected override event EventHandler<UpdateEventArgs.ApplyUpdateCompleteEventArgs> m_updateApplyComplete;
        protected override event EventHandler<UpdateEventArgs.GetUpdateCompleteEventArgs> m_updateGetComplete;
        protected override event EventHandler<UpdateEventArgs.CheckUpdatesCompleteEventArgs> m_updateCheckComplete;
        protected override event EventHandler<UpdateEventArgs.UpdateFailedEventArgs> m_updateFailed;

        public override event EventHandler<UpdateEventArgs.ApplyUpdateBeginEventArgs> UpdateApplyBegin
        {
            add
            {
                m_updateApplyBegin += value;
            }
            remove
            {
                m_updateApplyBegin -= value;
            }
        }

        public override event EventHandler<UpdateEventArgs.ApplyUpdateCompleteEventArgs> UpdateApplyComplete
        {
            add
            {
                m_updateApplyComplete += value;
            }
            remove
            {
                m_updateApplyComplete -= value;
            }
        }

        /// <summary>
        /// Write-only; it affects only a service client built later, because CheckForUpdates keeps
        /// an existing appVersion.
        /// </summary>
        public UpdateMechanismTypes UpdateMechanismType
        {
            set
            {
                _MechanismType = value;
            }
        }

        /// <summary>
        /// Leaves appVersion null, so the first CheckForUpdates builds it from _MechanismType,
        /// which holds the enum default unless UpdateMechanismType was set.
        /// </summary>
        public AppUpdater(Uri verUri)
            : base(verUri)
        {
        }

        public AppUpdater(string verUriString, UpdateMechanismTypes updateType)
            : base(verUriString)
        {
            _MechanismType = updateType;
            appVersion = new UpdateClient.UpdateClientService(UpdateMechanisms.UpdateMechanismMap.GetUpdateMechanismName(), updateType.ToString(), TALTANOR.Common.CommonResources.Market);
        }

        /// <summary>
        /// Marks the updater as Installing, starts the update file as a process, and only then
        /// raises ApplyUpdateBegin with CloseApp set to true.
        /// </summary>
        public override void ApplyUpdate(IUpdate update)
        {
            base.State = UpdateState.Installing;
            UpdateEventArgs.ApplyUpdateBeginEventArgs eventData = new UpdateEventArgs.ApplyUpdateBeginEventArgs();
            eventData.CloseApp = true;

            applyUpdateEXE(update.FullPath);
            if (m_updateApplyBegin != null)
            {
                m_updateApplyBegin(this, eventData);
            }
        }

        private void applyUpdateEXE(string iFile)
        {
            CommonUtilities.stopTALTANORAutoStart();
            // The update's full path is started as the program itself, with no arguments.
            appProcess.StartInfo = new ProcessStartInfo(iFile);
            appProcess.Start();
        }

        public override string Type
        {
            get
            {
                return UpdateResources.AppDownloadType;
            }
        }

        public override TALTANOR.DeviceManagement.Interface.IDevice UpdateDevice
        {
            get
            {
                return null;
            }
        }

        public override bool RestartOnApply
        {
            get
            {
                return true;  // app updates always restart
            }
        }

        /// <summary>
        /// Accepts an update only when three checks pass: its market list includes the current
        /// market, its OS bitness equals OSInfo.Bits, and either its Targets name the running
        /// version or, if it has no Targets, its Version is higher.
        /// </summary>
        public override Predicate<IUpdate> ValidUpdatePredicate
        {
            get
            {
                return delegate(IUpdate update)
                {
                    Assembly asm = Assembly.GetEntryAssembly();
                    AssemblyName.GetAssemblyName(asm.Location);
                    Version currentAppVersion = asm.GetName().Version;

                    // CountryCode holds markets separated by '|', and each piece is trimmed before
                    // an exact, case-sensitive match; "A| B" gives " B", which trims to "B" and
                    // matches a market of "B".
                    string[] updateMarket = update.CountryCode.Split('|');
                    string taltanorMarket = TALTANOR.Common.CommonResources.Market;

                    bool validMarket = false;
                    for (int i = 0; i < updateMarket.Length; i++)
                    {
                        if (taltanorMarket == updateMarket[i].Trim())
                        {
                            validMarket = true;
                            break;
                        }
                    }

                    if (!validMarket)
                    {
                        return false;
                    }
                    if (OSInfo.Bits != update.OsType)
                    {
                        return false;
                    }

                    if (update.Targets != null)
                    {
                        return update.Targets.Contains(string.Format("{0}.{1}.{2}.x",
                                                                     currentAppVersion.Major, currentAppVersion.Minor, currentAppVersion.Build));
                    }
                    else
                    {
                        return update.Version > currentAppVersion;
                    }
                };
            }
        }

        /// <summary>
        /// Any exception that escapes the steps below, including one thrown by an event handler, is
        /// rethrown as InternetNotAvailableException; a failing or null ping instead raises
        /// UpdateFailed and returns.
        /// </summary>
        public override void CheckForUpdates(bool ousChk, bool ousDRChk)
        {
            try
            {
                AppUpdateResponse GetValueResponse = new AppUpdateResponse();
                try
                {
                    // The ping has its own try, so errors from the service become an UpdateFailed
                    // event rather than the outer exception.
                    if (appVersion == null)
                        appVersion = new UpdateClient.UpdateClientService(UpdateMechanisms.UpdateMechanismMap.GetUpdateMechanismName(), _MechanismType.ToString(), TALTANOR.Common.CommonResources.Market);
                    GetValueResponse = appVersion.PingApplication();
                }
                catch
                {
                    // The failure args capture State before it switches to CleanningUp.
                    UpdateEventArgs.UpdateFailedEventArgs eventData =
                        new UpdateEventArgs.UpdateFailedEventArgs(
                            new InvalidOperationException(AppResources.ResourceStrings.NullResponseMessage()), this.State, "", PayloadType.ServiceFile);
                    this.State = UpdateState.CleanningUp;
                    if (m_updateFailed != null)
                    {
                        m_updateFailed(this, eventData);
                    }
                    return;
                }

                if (GetValueResponse == null)
                {
                    UpdateEventArgs.UpdateFailedEventArgs eventData =
                        new UpdateEventArgs.UpdateFailedEventArgs(
                            new InvalidOperationException(AppResources.ResourceStrings.NullResponseMessage()), this.State, "", PayloadType.ServiceFile);
                    this.State = UpdateState.CleanningUp;
                    if (m_updateFailed != null)
                    {
                        m_updateFailed(this, eventData);
                    }
                    return;
                }

                // Both flags must be true before the list is fetched; otherwise
                // CheckUpdatesComplete is raised at once with no update and State returns to Idle.
                if (GetValueResponse.AllowUpdate && GetValueResponse.UpdateExists)
                {
                    string market = TALTANOR.Common.CommonResources.Market;

                    string updtUrl = GetValueResponse.Url;

                    this.State = UpdateState.DownloadingVersionState;

                    // Removing before adding keeps a single subscription across repeated checks,
                    // so the handler runs once per download.
                    this.WebCtrl.RemoveDownloadStringComplete(new WebCtrl.DownloadStringComplete(WebCtrl_dlStringComplete));
                    this.WebCtrl.AddDownloadStringComplete(new WebCtrl.DownloadStringComplete(WebCtrl_dlStringComplete));

                    // The result arrives later in WebCtrl_dlStringComplete, so on this path
                    // CheckForUpdates returns without raising CheckUpdatesComplete.
                    this.WebCtrl.GetAsString(updtUrl, true); // true - state request
                }
                else
                {
                    Update dlUpdate = null;
                    UpdateEventArgs.CheckUpdatesCompleteEventArgs eventData = new UpdateEventArgs.CheckUpdatesCompleteEventArgs(false, dlUpdate);

                    if (m_updateCheckComplete != null)
                    {
                        m_updateCheckComplete(this, eventData);
                    }
                    this.State = UpdateState.Idle;
                }
            }
            catch (Exception ex)
            {
                throw new InternetNotAvailableException(UpdateResources.NoInternetMsg, ex);
            }
        }

        protected override void WebCtrl_dlStringComplete(object sender, WebCtrlDLStringCompleteEventArgs e, string result)
        {
            // Unsubscribes first, so a later string download through the shared WebCtrl does not
            // enter this handler again.
            this.WebCtrl.RemoveDownloadStringComplete(new WebCtrl.DownloadStringComplete(WebCtrl_dlStringComplete));

            // A null or empty body is reported as a null response; here the failure event is
            // raised before State moves to CleanningUp.
            if (string.IsNullOrEmpty(result))
            {
                if (m_updateFailed != null)
                {
                    m_updateFailed(this, new UpdateEventArgs.UpdateFailedEventArgs(new InvalidOperationException(AppResources.ResourceStrings.NullResponseMessage()), this.State, "", PayloadType.ServiceFile));
                }
                State = UpdateState.CleanningUp;
                return;
            }

            UpdateEventArgs.CheckUpdatesCompleteEventArgs eventData;
            List<IUpdate> updates = new List<IUpdate>();

            try
            {
                // The text is encoded back to UTF-8 bytes so the configuration loader can read it
                // as a stream.
                MemoryStream stringBuffer = new MemoryStream(System.Text.Encoding.UTF8.GetBytes(result));

                TALTANORConfiguration cfg = TALTANORConfiguration.LoadFromFile(stringBuffer);

                // Only updates of this updater's Type are kept, and the license URL from the same
                // document is stored in _licenseProxyURL.
                updates = cfg.GetServiceUpdatesByType(Type);

                _licenseProxyURL = cfg.LicenseURL;
            }
            catch (System.Xml.XmlException ex)
            {
                if (m_updateFailed != null)
                {
                    m_updateFailed(this, new UpdateEventArgs.UpdateFailedEventArgs(ex, this.State, "", PayloadType.ServiceFile));
                }
                State = UpdateState.CleanningUp;
                Logger.WriteLine("Error while parsing Version: " + ex.Message);
                return;
            }
            catch (InvalidOperationException ex)
            {
                if (m_updateFailed != null)
                {
                    m_updateFailed(this, new UpdateEventArgs.UpdateFailedEventArgs(ex, this.State, "", PayloadType.ServiceFile));
                }
                Logger.WriteLine("Error while parsing Version: " + ex.Message);
                State = UpdateState.CleanningUp;
                return;
            }

            // Sort uses the default comparer of the update objects, and the last element after
            // sorting is the one offered.
            updates = updates.FindAll(ValidUpdatePredicate);
            updates.Sort();

            if (updates.Count > 0)
            {
                this.Update = updates[updates.Count - 1];
                // The chosen update is marked as a service-file payload before it is reported.
                this.Update.PayloadType = PayloadType.ServiceFile;
            }
            else
            {
                this.Update = null;
            }

            // The flag is true exactly when an update was chosen, and the same update object is
            // passed along.
            eventData = new UpdateEventArgs.CheckUpdatesCompleteEventArgs(this.Update != null, this.Update);

            if (m_updateCheckComplete != null)
            {
                m_updateCheckComplete(this, eventData);
            }
            this.State = UpdateState.Idle;
        }

        /// <summary>
        /// Runs when a file download ends; Validate on the current Update decides whether the file
        /// is kept or deleted and reported.
        /// </summary>
        protected override void WebCtrl_dlFileComplete(object sender, EventArgs e)
        {
            if (this.Update.Validate())
            {
                // GetComplete is raised only while State is Retrieving, but State returns to Idle
                // in either case.
                if (State == UpdateState.Retrieving && m_updateGetComplete != null)
                {
                    UpdateEventArgs.GetUpdateCompleteEventArgs eventData =
                        new UpdateEventArgs.GetUpdateCompleteEventArgs(this.Update);

                    m_updateGetComplete(this, eventData);
                }

                State = UpdateState.Idle;
                return;
            }

            // On a failed Validate the partial file is deleted and logged before UpdateFailed is
            // raised.
            DeletePartialDownload(this.Update);
            Logger.WriteLine(this.Update.Description + " - Md5 checksum was not identical as expected. Hence Deleted.");
            Exception error_Renamed = new Exception(AppResources.ResourceStrings.ResourceText06());
            UpdateEventArgs.UpdateFailedEventArgs failedData = new UpdateEventArgs.UpdateFailedEventArgs(error_Renamed, this.State, "", PayloadType.ServiceFile);

            if (m_updateFailed != null)
            {
                m_updateFailed(this, failedData);
            }

            State = UpdateState.CleanningUp;
        }

        protected override void WebCtrl_dlFailed(object sender, EventArgs e, Exception error)
        {
            // The failure args capture State before it switches to CleanningUp, and the error is
            // logged before subscribers are told.
            UpdateEventArgs.UpdateFailedEventArgs eventData = new UpdateEventArgs.UpdateFailedEventArgs(error, this.State, "", PayloadType.ServiceFile);

            Logger.WriteLine(error.Message);
            State = UpdateState.CleanningUp;
            if (m_updateFailed != null)
            {
                m_updateFailed(this, eventData);
            }
        }
    }
}

/*
 * Abstract base for updaters that fetch a version-information document and then an update file
 * through a WebCtrl, turning its download callbacks into updater-level events. Both constructors
 * register six handlers on the WebCtrl; derived classes implement three of them, for string
 * completion, file completion and failure, plus the abstract members. The State property routes
 * events: CheckForUpdates sets CheckingForUpdates before requesting the version document, and
 * GetUpdate sets Retrieving before requesting the file, so the shared begin and progress handlers
 * can tell the two downloads apart. Update must be set by a derived class before GetUpdate runs,
 * and Dispose removes the handlers again.
 */
using System;
using System.IO;
using System.Text;
using System.Threading;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using TALTANOR.Common;
using TALTANOR.Update;
using TALTANOR.Update.Interface;
using TALTANOR.Update.Interface.UpdateEventArgs;
using TALTANOR.DeviceManagement.Interface;

namespace TALTANOR.Update
{
    /// <summary>
    /// Default updater.
    /// </summary>
    public abstract class Updater : IUpdater, IDisposable
    {
        #region Local Variables


        /// <summary>
        /// Nothing in this class assigns this field; derived classes are expected to fill it, and
        /// it is read back through LicenseProxyURL.
        /// </summary>
        protected string _licenseProxyURL;
        /// <summary>
        /// Default value returned by ActivationMethod; it is protected, so derived classes can
        /// overwrite it.
        /// </summary>
        protected string _activationMethod = "m";
        private WebCtrl _webCtrl;
        private Uri _verInfoUri;
        /// <summary>
        /// Monitor object for GetUpdate, which uses TryEnter so that a second concurrent call
        /// returns at once instead of waiting.
        /// </summary>
        private object _lockKey1 = new object();
        /// <summary>
        /// Backing field for Update; GetUpdate reads it and also rewrites its Filename, FullPath
        /// and Uri.
        /// </summary>
        private IUpdate _currentUpdate = null;
        private IUpdateEx _currentUpdateEx = null;          
        private IUpdateEx _currentDevUpdateEx = null;       
        /// <summary>
        /// Written through the State setter so that every change raises updaterStateChanged.
        /// </summary>
        private UpdateState _state;
        
        #endregion       
        #region Import WIn32api Dlls
        /// <summary>
        /// Win32 conversions between short (8.3) and long path forms; each fills the caller's
        /// StringBuilder up to the given length and returns a character count, or 0 on failure.
        /// </summary>
        [DllImport("kernel32.dll", CharSet = CharSet.Auto)]
        public static extern int GetShortPathName([MarshalAs(UnmanagedType.LPTStr)]string path, [MarshalAs(UnmanagedType.LPTStr)]StringBuilder shortPath, int shortPathLength);
        [DllImport("kernel32.dll", CharSet = CharSet.Auto)]
        public static extern int GetLongPathName([MarshalAs(UnmanagedType.LPTStr)]string path,[MarshalAs(UnmanagedType.LPTStr)]StringBuilder longPath, int longPathLength);

        #endregion
        #region IUpdater Overridable Methods


        /// <summary>
        /// Parses the string first, so a malformed URI fails before any WebCtrl is created; the
        /// UriFormatException is kept as the inner exception.
        /// </summary>
        protected Updater(string verUriString)
        {
            try
            {
                _verInfoUri = new Uri(verUriString);
            }
            catch (UriFormatException ex)
            {
                throw new Exception("[Updater:Init:Exception] Invalid Version Infomation URI", ex);
            }
            // Starts in Invalid until a check or download moves the state on.
            _state = UpdateState.Invalid;
            _currentUpdate = null;
            Logger.WriteLine("[Updater:Init] Version Uri: " + verUriString);
            // Each handler is bound to this instance; Dispose later removes the same target/method
            // pairs.
            this._webCtrl = new WebCtrl();
            this._webCtrl.AddDownloadProgressChanged(new WebCtrl.DownloadProgressChanged(WebCtrl_dlPercentChanged));
            this._webCtrl.AddDownloading(new WebCtrl.Downloading(WebCtrl_dlBegin));
            this._webCtrl.AddDownloadStringComplete(new WebCtrl.DownloadStringComplete(WebCtrl_dlStringComplete));
            this._webCtrl.AddDownloadFileComplete(new WebCtrl.DownloadFileComplete(WebCtrl_dlFileComplete));
            this._webCtrl.AddDownloadCancel(new WebCtrl.DownloadCancel(WebCtrl_dlCancelled));
            this._webCtrl.AddDownloadFailed(new WebCtrl.DownloadFailed(WebCtrl_dlFailed));
        }

        /// <summary>
        /// Construct the updater with the verion of the software available for update, on the TALTANOR server specified.
        /// </summary>
        /// <param name="verUri">Version Information containing infomration about what versions of software secure available on server</param>
        protected Updater(Uri verUri)
        {
            // Unlike the string overload, the Uri is stored as given, without parsing or
            // validation.
            _state = UpdateState.Invalid;
            _currentUpdate = null;
            _verInfoUri = verUri;
            Logger.WriteLine("[Updater:Init] Version Uri: " + verUri);
            this._webCtrl = new WebCtrl();
            this._webCtrl.AddDownloadProgressChanged(new WebCtrl.DownloadProgressChanged(WebCtrl_dlPercentChanged));
            this._webCtrl.AddDownloading(new WebCtrl.Downloading(WebCtrl_dlBegin));
            this._webCtrl.AddDownloadStringComplete(new WebCtrl.DownloadStringComplete(WebCtrl_dlStringComplete));
            this._webCtrl.AddDownloadFileComplete(new WebCtrl.DownloadFileComplete(WebCtrl_dlFileComplete));
            this._webCtrl.AddDownloadCancel(new WebCtrl.DownloadCancel(WebCtrl_dlCancelled));
            this._webCtrl.AddDownloadFailed(new WebCtrl.DownloadFailed(WebCtrl_dlFailed));
        }


        protected WebCtrl WebCtrl
        {
            get { return _webCtrl; }
        }


        /// <summary>
        /// Gets a value indicating whether on apply the client will be required to restart.
        /// </summary>
        public virtual bool RestartOnApply
        {
            // Base updaters need no restart; derived classes override this to require one.
            get { return false; }
        }

        /// <summary>
        /// Passes a status message about the 'Apply Process' to the ApplyStatusChanged subscribers.
        /// </summary>
        protected void FireApplyStatusChanged(string message)
        {
            // Raised only when someone has subscribed through ApplyStatusChanged.
            if (m_applyStatusChanged != null)
                m_applyStatusChanged(this, new ApplyStatusChangedEventArgs(message));
        }

        protected string LicenseProxyURL
        {
            get { return _licenseProxyURL; }
        }

        /// <summary>
        /// Returns true if there is a download underway.
        /// </summary>
        public virtual bool IsDownloading
        {
            get { return _webCtrl.IsBusy; }
        }

        /// <summary>
        /// TALTANOR server uri where version infomration is located
        /// </summary>
        protected Uri VerInfoUri
        {
            get { return _verInfoUri; }
            // The setter lets a derived class redirect the version check; the new URI is used by
            // the next CheckForUpdates.
            set { _verInfoUri = value; }
        }
       

        /// <summary>
        /// This function cancels the current download if there one.
        /// </summary>
        public virtual void Cancel()
        {
            // The state is set before cancelling so that updaterStateChanged subscribers see
            // Cancelled even when no download is active.
            State = UpdateState.Cancelled;
            this.WebCtrl.CancelDownload();
        }

        /// <summary>
        /// Deletes the file of the given update if it is partially downloaded.
        /// </summary>
        public virtual void DeletePartialDownload(IUpdate update)
        {
            // A null update is ignored, and any error while deleting the file is swallowed, so
            // this method does not throw for file problems.
            if (update != null)
            {
                try
                {
                    if (File.Exists(update.FullPath))
                    {
                        File.Delete(update.FullPath);
                    }
                }
                catch
                { }
            }
        }

        /// <summary>
        /// Async method to check if updates for software exist on a server.
        /// </summary>
        public virtual void CheckForUpdates(bool ourChk, bool ousDRChk)
        {
            try
            {
                // The state must be set before the request so that WebCtrl_dlBegin and
                // WebCtrl_dlPercentChanged raise the check events rather than the get events. The
                // result arrives later through WebCtrl_dlStringComplete.
                State = UpdateState.CheckingForUpdates;
                this.WebCtrl.GetAsString(this.VerInfoUri, true);
            }
            catch (Exception)
            {
                // Only exceptions thrown synchronously while starting the request land here; they
                // are all reported as InternetNotAvailableException, and the original exception is
                // not attached.
                Logger.WriteLine("[Updater:CheckForUpdates:Exception] Internet not contactable for update " + this.VerInfoUri.AbsoluteUri);
                //Throw to Client To Try Company Proxy
                throw new InternetNotAvailableException("[Updater:CheckForUpdates:Exception] Internet not available for update");
            }

        }

        /// <summary>
        /// Gets the software update.
        /// </summary>
        public virtual void GetUpdate(string path)
        {
            // TryEnter does not block: if another thread holds the lock, this call does nothing
            // and raises no event.
            if (!Monitor.TryEnter(_lockKey1))
            {
                // If we cant get this lock then  download is already coming.
                return;
            }
            try
            {
                // Switches event routing to the get events for the begin and progress handlers.
                State = UpdateState.Retrieving;

                // First figure out what path the update file needs
                string filename = Path.GetFileName(path);
                // Path.GetFileName returns an empty string for a path ending in a separator, for
                // example "C:\Updates\", so the update keeps its existing Filename;
                // "C:\Updates\pkg.exe" gives "pkg.exe". A null Update throws here and is reported
                // through the outer catch.
                if (filename != string.Empty)
                    Update.Filename = filename;

                string updatePath;
                // GetDirectoryName throws ArgumentException for invalid path characters and
                // returns empty for a bare file name such as "pkg.exe"; both cases fall back to
                // the common application data folder.
                try
                {
                    updatePath = Path.GetDirectoryName(path);
                }
                catch (ArgumentException)
                {
                    updatePath = Updater.EnsureCommonAppDataFolder();
                }
                if (string.IsNullOrEmpty(updatePath))
                    updatePath = Updater.EnsureCommonAppDataFolder();

                // If EnsureCommonAppDataFolder returned an empty string, CreateDirectory throws,
                // and the outer catch reports the failure.
                if (!Directory.Exists(updatePath))
                    Directory.CreateDirectory(updatePath);

                Update.FullPath = Path.Combine(updatePath, Update.Filename);

                if (!Update.Uri.AbsoluteUri.Contains(Update.Filename))
                {
                    string pathUri = Update.Uri.AbsoluteUri + "/" + Update.Filename;
                    Update.Uri = new Uri(pathUri);
                }

                // An existing file whose length equals Update.Size counts as already downloaded;
                // only the size is compared, not the content.
                if (File.Exists(Update.FullPath))
                {
                    FileInfo fi = new FileInfo(Update.FullPath);
                    if (fi.Length == Update.Size)
                    {
                        // The completion handler is called directly, on the caller's thread, while
                        // the lock is still held; no download is started.
                        WebCtrl_dlFileComplete(this, new EventArgs());
                        return;
                    }
                    else
                    {
                        try
                        {
                            // Clearing the attributes first lets a read-only partial file be
                            // deleted; if deletion still fails, the failure goes to the derived
                            // failure handler.
                            fi.Attributes = FileAttributes.Normal;
                            fi.Delete();
                        }
                        catch
                        {
                            WebCtrl_dlFailed(this, new EventArgs(), new Exception("[Updater:GetUpdate:Exception] Insufficient permissions to delete older version."));
                            return;
                        }
                    }
                }
                // Completion or failure of this request is reported through WebCtrl_dlFileComplete
                // or WebCtrl_dlFailed.
                this.WebCtrl.GetFile(Update.Uri.AbsoluteUri, Update.FullPath);

            }
            catch (Exception ex)
            {
                // The original exception message is only logged; subscribers receive a generic
                // not-found error instead.
                Logger.WriteLine(String.Format("[Updater:GetUpdate:Exception] Error: {0}", ex.Message));
                WebCtrl_dlFailed(this, new EventArgs(), new Exception("[Updater:GetUpdate:Exception] Update not found on update server."));
            }
            finally
            {
                // Runs on every path, including the early returns inside the try, so the lock is
                // never left held.
                Monitor.Exit(_lockKey1);
            }
        }

        /// <summary>
        /// Gets the external update.
        /// </summary>
        protected virtual IUpdate Update
        {
            // Derived classes set this, normally after the version check, before GetUpdate is
            // called.
            get { return _currentUpdate; }
            set { _currentUpdate = value; }
        }
        protected virtual IUpdateEx UpdateEx
        {
            get { return _currentUpdateEx; }
            set { _currentUpdateEx = value; }
        }
        protected virtual IUpdateEx DevUpdate
        {
            get { return _currentDevUpdateEx; }
            set { _currentDevUpdateEx = value; }
        }
        /// <summary>
        /// Gets the type of updater
        /// </summary>
        public abstract string Type { get;}

        /// <summary>
        /// Applies the software update.
        /// </summary>
        public abstract void ApplyUpdate(IUpdate update);
        /// <summary>
        /// No-op by default; derived classes that activate devices override it.
        /// </summary>
        public virtual void ActivateDevice() { }
        /// <summary>
        /// Gets the device
        /// </summary>
        public abstract IDevice UpdateDevice { get;}

        /// <summary>
        /// Gets the valid update predicate.
        /// </summary>
        /// <value>The valid update predicate.</value>
        public abstract Predicate<IUpdate> ValidUpdatePredicate
        {
            get;
        }

        #endregion

        #region IUpdater Events



        /// <summary>
        /// Backing delegates for the public events below; protected so derived classes can raise
        /// them, and null when there are no subscribers.
        /// </summary>
        protected virtual event EventHandler<ApplyStatusChangedEventArgs> m_applyStatusChanged;
        protected virtual event EventHandler m_updateCheckBegin;
        protected virtual event EventHandler<UpdateProgressChangedEventArgs> m_updateCheckProgressChanged;
        protected virtual event EventHandler<CheckUpdatesCompleteEventArgs> m_updateCheckComplete;
        protected virtual event EventHandler m_updateGetBegin;
        protected virtual event EventHandler<UpdateProgressChangedEventArgs> m_updateGetProgressChanged;
        protected virtual event EventHandler<GetUpdateCompleteEventArgs> m_updateGetComplete;
        protected virtual event EventHandler m_updateGetCancelled;
        protected virtual event EventHandler<ApplyUpdateBeginEventArgs> m_updateApplyBegin;
        protected virtual event EventHandler m_updateApplyProgressChanged;
        protected virtual event EventHandler<ApplyUpdateCompleteEventArgs> m_updateApplyComplete;
        protected virtual event EventHandler<UpdateFailedEventArgs> m_updateFailed;
        /// <summary>
        /// Dispatches by the current state: progress during a file download goes to the get
        /// subscribers, progress during a version check goes to the check subscribers, and progress
        /// in any other state is dropped.
        /// </summary>
        protected virtual void WebCtrl_dlPercentChanged(object sender, EventArgs e, long totalBytes, long bytesRecieved, int percentComplete)
        {
            if (State == UpdateState.Retrieving)
            {
                if (m_updateGetProgressChanged != null)
                {
                    UpdateProgressChangedEventArgs args = new UpdateProgressChangedEventArgs(totalBytes, bytesRecieved, percentComplete);
                    m_updateGetProgressChanged(this, args);
                }
            }
            if (State == UpdateState.CheckingForUpdates)
            {
                if (m_updateCheckProgressChanged != null)
                {
                    UpdateProgressChangedEventArgs args = new UpdateProgressChangedEventArgs(totalBytes, bytesRecieved, percentComplete);
                    m_updateCheckProgressChanged(this, args);
                }
            }
        }
        /// <summary>
        /// Same routing as the progress handler; a download that begins in any other state raises
        /// nothing.
        /// </summary>
        protected virtual void WebCtrl_dlBegin(object sender, EventArgs e)
        {
            switch (State)
            {
                case UpdateState.CheckingForUpdates:
                    if (m_updateCheckBegin != null)
                        m_updateCheckBegin(this, e);
                    break;
                case UpdateState.Retrieving:
                    if (m_updateGetBegin != null)
                        m_updateGetBegin(this, e);
                    break;
                default:
                    break;
            }
        }
        protected virtual void WebCtrl_dlCancelled(object sender, EventArgs e)
        {
            // The old state is captured before it is overwritten, because only a cancelled file
            // download (Retrieving) raises UpdateGetCancelled; a cancelled version check only
            // changes the state.
            UpdateState oldState = this.State;
            State = UpdateState.Cancelled;
            if (oldState == UpdateState.Retrieving && m_updateGetCancelled != null)
                m_updateGetCancelled(this, e);

        }

        #endregion

        #region IUpdater Members
        public UpdateState State
        {
            get { return _state; }
            protected set
            {
                // The args are built before _state changes so they carry both the old and the new
                // value. The event is raised even when the new value equals the old one.
                UpdaterStateChangedEventArgs args = new UpdaterStateChangedEventArgs(this, _state, value);
                _state = value;
                
                if (updaterStateChanged != null)
                updaterStateChanged(this, args); 
            }
        }

        public event UpdaterStateChanged updaterStateChanged;
        public string ActivationMethod
        {
            get { return _activationMethod;}
        }

        /// <summary>
        /// Public events forward add and remove to the protected backing delegates, so derived
        /// classes can raise them.
        /// </summary>
        public event EventHandler<ApplyStatusChangedEventArgs> ApplyStatusChanged
        {
            add { m_applyStatusChanged += value; }
            remove { m_applyStatusChanged -= value; }
        }
        public event EventHandler UpdateCheckBegin
        {
            add { this.m_updateCheckBegin += value; }
            remove { this.m_updateCheckBegin -= value; }
        }
        public event EventHandler<UpdateProgressChangedEventArgs> UpdateCheckProgressChanged
        {
            add { this.m_updateCheckProgressChanged += value; }
            remove { this.m_updateCheckProgressChanged -= value; }
        }
        public virtual event EventHandler<CheckUpdatesCompleteEventArgs> UpdateCheckComplete
        {
            add { this.m_updateCheckComplete += value; }
            remove { this.m_updateCheckComplete -= value; }
        }
        public event EventHandler UpdateGetBegin
        {
            add { this.m_updateGetBegin += value; }
            remove { this.m_updateGetBegin -= value; }
        }
        public event EventHandler<UpdateProgressChangedEventArgs> UpdateGetProgressChanged
        {
            add { this.m_updateGetProgressChanged += value; }
            remove { this.m_updateGetProgressChanged -= value; }

        }
        public virtual event EventHandler<GetUpdateCompleteEventArgs> UpdateGetComplete
        {
            add { this.m_updateGetComplete += value; }
            remove { this.m_updateGetComplete -= value; }
        }
        public event EventHandler UpdateGetCancelled
        {
            add { this.m_updateGetCancelled += value; }
            remove { this.m_updateGetCancelled -= value; }
        }
        /// <summary>
        /// Subscribing or unsubscribing throws unless a derived class overrides this event.
        /// </summary>
        public virtual event EventHandler<ApplyUpdateBeginEventArgs> UpdateApplyBegin
        {
            add
            {
                throw new NotImplementedException("UpdateApplyBegin is not supported by this Updater.");
            }
            remove
            {
                throw new NotImplementedException("UpdateApplyBegin is not supported by this Updater.");
            }
        }
        public event EventHandler UpdateApplyProgressChanged
        {
            add { this.m_updateApplyProgressChanged += value; }
            remove { this.m_updateApplyProgressChanged -= value; }

        }
        /// <summary>
        /// Throws on add and remove in the same way as UpdateApplyBegin; derived classes that
        /// support it must override this event.
        /// </summary>
        public virtual event EventHandler<ApplyUpdateCompleteEventArgs> UpdateApplyComplete
        {
            add
            {
                throw new NotImplementedException("UpdateApplyComplete is not supported by this Updater.");
            }
            remove
            {
                throw new NotImplementedException("UpdateApplyComplete is not supported by this Updater.");
            }
        }
        public virtual event EventHandler<UpdateFailedEventArgs> UpdateFailed
        {
            add { this.m_updateFailed += value; }
            remove { this.m_updateFailed -= value; }
        }
        #endregion

        internal static string GetUpdateFolderPath()
        {
            // Determine where the update executables reside.
            string startupPath = Application.StartupPath;
            // An empty UpdateFolder setting returns an empty string instead of the startup path.
            // Otherwise "C:\App" with "Updates" gives "C:\App\Updates"; if the setting is rooted,
            // Path.Combine returns the setting unchanged.
            string updateFolder = Properties.Settings.Default.UpdateFolder;
            if (string.IsNullOrEmpty(updateFolder))
                return string.Empty;

            string outFolder = Path.Combine(startupPath, updateFolder);
            return outFolder;
        }
        //Defer the Update folder creation to only when download is started.
        internal static string EnsureCommonAppDataFolder()
        {
            // The CommAppDataFolder setting is appended to the machine-wide application data
            // folder; that base folder is never created here.
            string commAppDataFolder = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
            commAppDataFolder = Path.Combine(commAppDataFolder, Properties.Settings.Default.CommAppDataFolder);

            // Returning an empty string tells GetUpdate that no folder is available; GetUpdate
            // then fails when it tries to create the directory.
            if (!System.IO.Directory.Exists(commAppDataFolder))
                // even the parent CommAppData folder does not exist. This should not happen
                return string.Empty;

            string updateFolder = Properties.Settings.Default.UpdateFolder;

            // Each backslash-separated level is created in turn, so a setting of "Updates\Pkg"
            // creates ...\Updates and then ...\Updates\Pkg. Segments are trimmed of surrounding
            // spaces, and an empty segment leaves the path unchanged.
            string[] folderName = updateFolder.Split('\\');
            for (int i = 0; i < folderName.Length; i++)
            {
                commAppDataFolder = Path.Combine(commAppDataFolder, folderName[i].Trim());

                if (!System.IO.Directory.Exists(commAppDataFolder))
                    // Create Update folder in CommAppData path
                    System.IO.Directory.CreateDirectory(commAppDataFolder);
            }
            return commAppDataFolder;
        }

        /// <summary>
        /// void IDisposable
        /// </summary>
       
        public void Dispose()
        {
            // New delegate instances are created here; .NET delegate equality compares target and
            // method, so they match the ones registered in the constructor. The WebCtrl itself is
            // neither disposed nor cleared.
            if (this._webCtrl != null)
            {

                this._webCtrl.RemoveDownloadProgressChanged(new WebCtrl.DownloadProgressChanged(WebCtrl_dlPercentChanged));
                this._webCtrl.RemoveDownloading(new WebCtrl.Downloading(WebCtrl_dlBegin));
                this._webCtrl.RemoveDownloadStringComplete(new WebCtrl.DownloadStringComplete(WebCtrl_dlStringComplete));
                this._webCtrl.RemoveDownloadFileComplete(new WebCtrl.DownloadFileComplete(WebCtrl_dlFileComplete));
                this._webCtrl.RemoveDownloadCancel(new WebCtrl.DownloadCancel(WebCtrl_dlCancelled));
                this._webCtrl.RemoveDownloadFailed(new WebCtrl.DownloadFailed(WebCtrl_dlFailed));
            }
        }
        /// <summary>
        /// Derived classes handle the downloaded version document here, typically deciding whether
        /// an update exists and raising the check-complete event.
        /// </summary>
        protected abstract void WebCtrl_dlStringComplete(object sender, WebCtrlDLStringCompleteEventArgs e, string result);
        /// <summary>
        /// Also called directly by GetUpdate when a complete file is already present, so
        /// implementations must handle both paths.
        /// </summary>
        protected abstract void WebCtrl_dlFileComplete(object sender, EventArgs e);
        /// <summary>
        /// GetUpdate also calls this directly for local failures, passing its own exception and an
        /// empty EventArgs.
        /// </summary>
        protected abstract void WebCtrl_dlFailed(object sender, EventArgs e, Exception error);
        /// <summary>
        /// Signature of updaterStateChanged, which is raised from the State setter.
        /// </summary>
        public delegate void UpdaterStateChanged(object sender, UpdaterStateChangedEventArgs e);
    }
}

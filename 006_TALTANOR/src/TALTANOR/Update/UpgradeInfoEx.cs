/*
 * Holds the outcome of an upgrade check as a mutable set of flags, server strings, license bytes,
 * customer data and update descriptors, exposed through IUpdateEx. Callers fill the properties
 * after construction. Only FullUpdate does real work: on first read it builds an Update from
 * UpgradeInfo and caches it. CustomerInfo and UserInfo read the same field, so replacing one
 * changes the other. String properties start empty, while DeviceDrive, UpgradeInfo, License, Error
 * and both update objects start null until assigned.
 */
using System;


namespace TALTANOR.Update
{
    public class UpgradeInfoEx : TALTANOR.Update.Interface.IUpdateEx
    {
        /// <summary>
        /// These decision flags are read and written only through their matching properties, and
        /// each starts false because the constructor does not set them.
        /// </summary>
        private bool _requireRegistration;
        private bool _requireLicenseUpdate;
        private bool _requireFullUpgrade;
        private bool _requireServiceUpgrade;
        private bool _continue;
        private bool _stop;
        private bool _serialInternalMatchExternal;
        private string _didStartWith;
        private string _serverMessage;
        private string _subscriptionStatus;
        private bool _showMessage;
        /// <summary>
        /// License returns and stores this same array, so a change made through either reference
        /// shows in both.
        /// </summary>
        private byte[] _license;
        /// <summary>
        /// CreateFullUpdate reads this field, and it stays null until UpgradeInfo is assigned.
        /// </summary>
        private UpgradeData _upgradeInfo;
        private CustomerData _customerInfo;
        private TALTANOR.Update.Interface.IUpdate _serviceUpdate;
        /// <summary>
        /// This is the cache behind FullUpdate; null means it has not been built yet or the last
        /// build failed.
        /// </summary>
        private TALTANOR.Update.Interface.IUpdate _fullUpdate;
        private System.Exception _error;
        private string _srUrl;
        private bool _ousUpgrade;
        private bool _ousUpgradeError;
        private bool _onlyDisplayUserMessage;
        /// <summary>
        /// The constructor does not initialise this field, so DeviceDrive returns null rather than
        /// an empty string until it is assigned.
        /// </summary>
        private string _deviceDrive;

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public  UpgradeInfoEx()
        {
            // The strings start empty so they can be read without a null check; _deviceDrive is
            // not in this list.
            _didStartWith = String.Empty;
            _serverMessage = String.Empty;
            _subscriptionStatus = String.Empty;
            _srUrl = String.Empty;
            // A fresh CustomerData means UserInfo returns a non-null object from the start.
            _customerInfo = new CustomerData();
            // These values equal the bool defaults the fields already hold.
            OUSUpgrade = false;
            OUSUpgradeError = false;
            OnlyDisplayUserMessage = false;
        }

        public bool OUSUpgrade
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get { return _ousUpgrade;}
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			set { _ousUpgrade = value;}					
        }

        public bool OUSUpgradeError
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get { return _ousUpgradeError;}
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			set { _ousUpgradeError = value;}					
        }

        public bool OnlyDisplayUserMessage
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get { return _onlyDisplayUserMessage;}
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			set { _onlyDisplayUserMessage = value;}					
        }

        public string DeviceDrive
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get { return _deviceDrive;}
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			set { _deviceDrive = value;}					
        }

        public bool RequireFullUpgrade
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get { return _requireFullUpgrade;}
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			set { _requireFullUpgrade = value;}					
        }

        public bool RequireServiceUpgrade
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get { return _requireServiceUpgrade;}
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			set { _requireServiceUpgrade = value;}					
        }

        public bool SerialInternalMatchExternal
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get { return _serialInternalMatchExternal;}
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			set { _serialInternalMatchExternal = value;}					
        }

        public UpgradeData UpgradeInfo
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get { return _upgradeInfo;}
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			set { _upgradeInfo = value;}					
        }

        /// <summary>
        /// Setting this also changes what UserInfo returns, since both read _customerInfo, and the
        /// setter accepts null.
        /// </summary>
        public CustomerData CustomerInfo
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get { return _customerInfo;}
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			set { _customerInfo = value;}					
        }

        /// <summary>
        /// Builds an Update from UpgradeInfo and returns null on any exception inside the try. That
        /// covers a null UpgradeInfo, a null or malformed DownloadURL rejected by System.Uri, and a
        /// DID for which neither version lookup yields a value. The caught exception is dropped and
        /// is not stored in Error.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        TALTANOR.Update.Interface.IUpdate CreateFullUpdate()
        {
            try
            {
                Update update = new Update();

                // The DID comes from VersionInfo and drives Type and Version; CountryCode is taken
                // from VersionInfo directly.
                update.DID = UpgradeInfo.VersionInfo;
                update.Type = Dortatro.Platforms.CommonLicense.GetPlatform(update.DID);
                update.Uri = new System.Uri(UpgradeInfo.DownloadURL);

                // The extracted version is preferred, and GetDIDVersion is asked only when that
                // returns null. If both return null, version.Major throws and the method returns
                // null.
                System.Version version = Dortatro.Platforms.CommonLicense.GetExtractedDIDVersion(update.DID);
                if (version == null)
                {
                    version = Dortatro.Platforms.CommonLicense.GetDIDVersion(update.DID); 
                }
                update.Version = new System.Version(version.Major, version.Minor, version.Build, 0);

                update.Description = UpgradeInfo.Description;
                update.CountryCode = Dortatro.Platforms.CommonLicense.GetMarket(UpgradeInfo.VersionInfo);
                update.Filename = UpgradeInfo.FileName;
                update.Size = UpgradeInfo.FileSize;
                // PayloadType is always DIDImageZip, whatever UpgradeInfo holds.
                update.PayloadType = TALTANOR.Update.Interface.PayloadType.DIDImageZip;
                return update;
            }
            catch
            {
            }
            return null;
        }

        /// <summary>
        /// The update is built lazily on first read and then cached. Changing UpgradeInfo
        /// afterwards does not refresh the cached object; assign null here to force a rebuild on
        /// the next read. The setter also accepts an update built elsewhere.
        /// </summary>
        public TALTANOR.Update.Interface.IUpdate FullUpdate
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get { if (_fullUpdate == null)
                {
                    _fullUpdate = CreateFullUpdate();
                }
                return _fullUpdate;}
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set { _fullUpdate = value;}
        }

        /// <summary>
        /// Unlike FullUpdate, nothing builds this one, so it stays null until a caller assigns it.
        /// </summary>
        public TALTANOR.Update.Interface.IUpdate ServiceUpdate
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get { return _serviceUpdate;}
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set { _serviceUpdate = value;}
        }

        /// <summary>
        /// This returns the same CustomerData as CustomerInfo, typed as IUserInfo, and is null if
        /// CustomerInfo was set to null.
        /// </summary>
        public TALTANOR.Update.Interface.IUserInfo UserInfo
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get { return _customerInfo;}
        }

        /// <summary>
        /// This holds only what a caller stores, because CreateFullUpdate does not write it when it
        /// fails.
        /// </summary>
        public System.Exception Error
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get { return _error;}
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set { _error = value;}
        }

        /// <summary>
        /// SRUrl starts as an empty string and is stored as given, so null is accepted.
        /// </summary>
        public string SRUrl
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get { return _srUrl;}
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set { _srUrl = value;}
        }
        public string DidStartWith
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get { return _didStartWith; }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set { _didStartWith = value; }
        }
        public bool RequireRegistration
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get { return _requireRegistration; }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set { _requireRegistration = value; }
        }
        /// <summary>
        /// ServerMessage keeps its initial empty string until a caller replaces it.
        /// </summary>
        public string ServerMessage
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get { return _serverMessage; }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set { _serverMessage = value; }
        }
        public bool RequireLicenseUpdate
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get { return _requireLicenseUpdate; }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set { _requireLicenseUpdate = value; }
        }
        public Byte[] License
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get { return _license; }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set { _license = value; }
        }
        /// <summary>
        /// Continue and Stop are independent fields, and nothing here keeps them from both being
        /// true.
        /// </summary>
        public bool Continue
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get { return _continue; }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set { _continue = value; }
        }
        public bool Stop
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get { return _stop; }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set { _stop = value; }
        }


        /// <summary>
        /// SubscriptionStatus starts as an empty string and is stored exactly as given, null
        /// included.
        /// </summary>
        public string SubscriptionStatus
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get { return _subscriptionStatus; }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set { _subscriptionStatus = value; }
        }

        /// <summary>
        /// ShowMessage and OnlyDisplayUserMessage are separate fields, so setting one leaves the
        /// other unchanged.
        /// </summary>
        public bool ShowMessage
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get { return _showMessage; }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set { _showMessage = value; }
        }
    }
}

/*
 * Data exchanged with the subscription web service, plus the event types of its asynchronous
 * calls. The response classes are public fields that XmlSerializer maps in the service's XML
 * namespace, so element names follow the field names. Each completed-event type derives from
 * SoapCompletedEventArgs<T>, which keeps the raw results array and, on read, rethrows any failure
 * or cancellation before casting entry 0 to T. The delegates that take plain
 * AsyncCompletedEventArgs belong to calls that return nothing.
 */
namespace TALTANOR.Update {
    using System;
    using System.ComponentModel;
    using System.Xml.Serialization;
    
    
    /// <summary>
    /// The subscription service's answer to a device check, registration or licence request.
    /// </summary>
    [XmlType(Namespace="http://service.example")]
    public class ServerResponse {
        public bool ExceptionThrown;
        public string Message;
        public string StatusChangedMessage;
        public string SubscriptionStatus;
        public UpdateAction Action;
        public BundleInfo Bundle;
        public bool AllowSRUpdate;
        public string SrConfigurationUrl;
        public bool LicenseChanged;
        /// <summary>
        /// DataType base64Binary makes the serializer carry the licence bytes as Base64 text in the
        /// element and decode them back into a byte array.
        /// </summary>
        [XmlElement(DataType="base64Binary")]
        public byte[] License;
        public string Mode;
    }
    
    /// <summary>
    /// A software bundle the service offers.
    /// </summary>
    [XmlType(Namespace="http://service.example")]
    public class BundleInfo {
        public string Description;
        public string DownloadURL;
        public string PackageName;
        /// <summary>
        /// PackageSize is a long, so sizes above int's 2,147,483,647 bytes still fit.
        /// </summary>
        public long PackageSize;
        /// <summary>
        /// The version stays as text, so comparing two versions needs parsing first.
        /// </summary>
        public string Version;
    }
    
    /// <summary>
    /// XmlSerializer reads each member by its name, so a reply must hold exactly Register, Continue
    /// or Stop. Any other text makes deserialization throw.
    /// </summary>
    [XmlType(Namespace="http://service.example")]
    public enum UpdateAction {
        Register,
        Continue,
        Stop,
    }
    
    [XmlType(Namespace="http://service.example")]
    public class AppUpdateResponse {
        public bool AllowUpdate;
        public bool UpdateExists;
        public string Url;
        public string Mode;
        public string ServiceVersion;
    }
    
    [XmlType(Namespace="http://service.example")]
    public class DeviceCheckResponse {
        public string Mode;
    }
    
    /// <summary>
    /// The registration details are all plain strings that are not checked here. XmlSerializer
    /// leaves a field that is null out of the XML.
    /// </summary>
    [XmlType(Namespace="http://service.example")]
    public class CustomerInfo {
        public string Address1;
        public string Address2;
        public string City;
        public string Country;
        public string DistributorCode;
        public string Email;
        public string FaxNumber;
        public string FirstName;
        public string LastName;
        public string PhoneNumber;
        public string PostalCode;
        public string ProvinceStateRegion;
        public string ShopName;
    }
    
    /// <summary>
    /// The completed-event data of an asynchronous SOAP call whose result is T.
    /// </summary>
    public class SoapCompletedEventArgs<T> : AsyncCompletedEventArgs {
        /// <summary>
        /// The call's raw results in order, of which only entry 0 is read.
        /// </summary>
        private object[] results;
        
        /// <summary>
        /// Internal, so only code in this assembly creates these, handing over the exception and
        /// cancel flag that the base class checks later.
        /// </summary>
        internal SoapCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public T Result {
            get {
                // This throws InvalidOperationException when the call was cancelled, and a
                // TargetInvocationException wrapping Error when it failed. Result can therefore be
                // read only after a successful call.
                this.RaiseExceptionIfNecessary();
                // A mismatched entry throws InvalidCastException. For bool, unboxing a null entry
                // throws NullReferenceException.
                return ((T)(this.results[0]));
            }
        }
    }
    
    public class AppPingCompletedEventArgs : SoapCompletedEventArgs<AppUpdateResponse> {
        internal AppPingCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(results, exception, cancelled, userState) { }
    }
    
    public class DevicePingCompletedEventArgs : SoapCompletedEventArgs<DeviceCheckResponse> {
        internal DevicePingCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(results, exception, cancelled, userState) { }
    }
    
    public class CheckDeviceStatusCompletedEventArgs : SoapCompletedEventArgs<ServerResponse> {
        internal CheckDeviceStatusCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(results, exception, cancelled, userState) { }
    }
    
    public class BuildNewLicenseCompletedEventArgs : SoapCompletedEventArgs<ServerResponse> {
        internal BuildNewLicenseCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(results, exception, cancelled, userState) { }
    }
    
    public class UploadRegistrationInfoCompletedEventArgs : SoapCompletedEventArgs<ServerResponse> {
        internal UploadRegistrationInfoCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(results, exception, cancelled, userState) { }
    }
    
    /// <summary>
    /// The result is read as bool, unboxed from results[0].
    /// </summary>
    public class SetSubcriptionStatusCompletedEventArgs : SoapCompletedEventArgs<bool> {
        internal SetSubcriptionStatusCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(results, exception, cancelled, userState) { }
    }
    
    public class GetTableContentsCompletedEventArgs : SoapCompletedEventArgs<string> {
        internal GetTableContentsCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(results, exception, cancelled, userState) { }
    }
    
    /// <summary>
    /// One handler type for each operation's completion event, matching its typed event data.
    /// </summary>
    public delegate void AppPingCompletedEventHandler(object sender, AppPingCompletedEventArgs e);
    
    public delegate void DevicePingCompletedEventHandler(object sender, DevicePingCompletedEventArgs e);
    
    public delegate void CheckDeviceStatusCompletedEventHandler(object sender, CheckDeviceStatusCompletedEventArgs e);
    
    public delegate void BuildNewLicenseCompletedEventHandler(object sender, BuildNewLicenseCompletedEventArgs e);
    
    public delegate void UploadRegistrationInfoCompletedEventHandler(object sender, UploadRegistrationInfoCompletedEventArgs e);
    
    /// <summary>
    /// With no result type, handlers read e.Error and e.Cancelled directly to learn how the call
    /// ended.
    /// </summary>
    public delegate void LogUpdateResultCompletedEventHandler(object sender, AsyncCompletedEventArgs e);
    
    public delegate void DeleteRecordCompletedEventHandler(object sender, AsyncCompletedEventArgs e);
    
    public delegate void SetSubcriptionStatusCompletedEventHandler(object sender, SetSubcriptionStatusCompletedEventArgs e);
    
    public delegate void GetTableContentsCompletedEventHandler(object sender, GetTableContentsCompletedEventArgs e);
    
    /// <summary>
    /// Raised when WebCtrl has downloaded a string.
    /// </summary>
    public class WebCtrlDLStringCompleteEventArgs : EventArgs {
        /// <summary>
        /// Whether the download was asked for by an update check.
        /// </summary>
        public bool UpdateCheckComplete { get; set; }
    }
}

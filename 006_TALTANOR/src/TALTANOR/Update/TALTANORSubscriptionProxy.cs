namespace TALTANOR.Update {
    using System;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.0.30319.1")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="ServiceContractSoap", Namespace="http://service.example")]
    public class TALTANORSubscriptionProxy : System.Web.Services.Protocols.SoapHttpClientProtocol {
        private System.Threading.SendOrPostCallback AppPingOperationCompleted;
        
        private System.Threading.SendOrPostCallback DevicePingOperationCompleted;
        
        private System.Threading.SendOrPostCallback CheckDeviceStatusOperationCompleted;
        
        private System.Threading.SendOrPostCallback BuildNewLicenseOperationCompleted;
        
        private System.Threading.SendOrPostCallback UploadRegistrationInfoOperationCompleted;
        
        private System.Threading.SendOrPostCallback LogUpdateResultOperationCompleted;
        
        private System.Threading.SendOrPostCallback DeleteRecordOperationCompleted;
        
        private System.Threading.SendOrPostCallback SetSubcriptionStatusOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetTableContentsOperationCompleted;
        
        public TALTANORSubscriptionProxy(string url) {
            this.Url = url;
        }
        
        public event AppPingCompletedEventHandler AppPingCompleted;
        
        public event DevicePingCompletedEventHandler DevicePingCompleted;
        
        public event CheckDeviceStatusCompletedEventHandler CheckDeviceStatusCompleted;
        
        public event BuildNewLicenseCompletedEventHandler BuildNewLicenseCompleted;
        
        public event UploadRegistrationInfoCompletedEventHandler UploadRegistrationInfoCompleted;
        
        public event LogUpdateResultCompletedEventHandler LogUpdateResultCompleted;
        
        public event DeleteRecordCompletedEventHandler DeleteRecordCompleted;
        
        public event SetSubcriptionStatusCompletedEventHandler SetSubcriptionStatusCompleted;
        
        public event GetTableContentsCompletedEventHandler GetTableContentsCompleted;
        
        [System.Diagnostics.DebuggerStepThroughAttribute()]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://service.example/AppPing", RequestNamespace="http://service.example", ResponseNamespace="http://service.example", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public AppUpdateResponse AppPing(string appLanguage, string clientName, string clientVersion, string appMode) {
            object[] results = this.Invoke("AppPing", new object[] {
                        appLanguage,
                        clientName,
                        clientVersion,
                        appMode});
            return ((AppUpdateResponse)(results[0]));
        }
        
        [System.Diagnostics.DebuggerStepThroughAttribute()]
        public System.IAsyncResult BeginAppPing(string appLanguage, string clientName, string clientVersion, string appMode, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("AppPing", new object[] {
                        appLanguage,
                        clientName,
                        clientVersion,
                        appMode}, callback, asyncState);
        }
        
        [System.Diagnostics.DebuggerStepThroughAttribute()]
        public AppUpdateResponse EndAppPing(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((AppUpdateResponse)(results[0]));
        }
        
        [System.Diagnostics.DebuggerStepThroughAttribute()]
        public void AppPingAsync(string appLanguage, string clientName, string clientVersion, string appMode) {
            this.AppPingAsync(appLanguage, clientName, clientVersion, appMode, null);
        }
        
        [System.Diagnostics.DebuggerStepThroughAttribute()]
        public void AppPingAsync(string appLanguage, string clientName, string clientVersion, string appMode, object userState) {
            if ((this.AppPingOperationCompleted == null)) {
                this.AppPingOperationCompleted = new System.Threading.SendOrPostCallback(this.OnAppPingOperationCompleted);
            }
            this.InvokeAsync("AppPing", new object[] {
                        appLanguage,
                        clientName,
                        clientVersion,
                        appMode}, this.AppPingOperationCompleted, userState);
        }
        
        private void OnAppPingOperationCompleted(object arg) {
            if ((this.AppPingCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.AppPingCompleted(this, new AppPingCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Diagnostics.DebuggerStepThroughAttribute()]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://service.example/DevicePing", RequestNamespace="http://service.example", ResponseNamespace="http://service.example", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public DeviceCheckResponse DevicePing(string language, string platform, string clientName, string clientVersion, string appMode) {
            object[] results = this.Invoke("DevicePing", new object[] {
                        language,
                        platform,
                        clientName,
                        clientVersion,
                        appMode});
            return ((DeviceCheckResponse)(results[0]));
        }
        
        [System.Diagnostics.DebuggerStepThroughAttribute()]
        public System.IAsyncResult BeginDevicePing(string language, string platform, string clientName, string clientVersion, string appMode, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("DevicePing", new object[] {
                        language,
                        platform,
                        clientName,
                        clientVersion,
                        appMode}, callback, asyncState);
        }
        
        [System.Diagnostics.DebuggerStepThroughAttribute()]
        public DeviceCheckResponse EndDevicePing(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((DeviceCheckResponse)(results[0]));
        }
        
        [System.Diagnostics.DebuggerStepThroughAttribute()]
        public void DevicePingAsync(string language, string platform, string clientName, string clientVersion, string appMode) {
            this.DevicePingAsync(language, platform, clientName, clientVersion, appMode, null);
        }
        
        [System.Diagnostics.DebuggerStepThroughAttribute()]
        public void DevicePingAsync(string language, string platform, string clientName, string clientVersion, string appMode, object userState) {
            if ((this.DevicePingOperationCompleted == null)) {
                this.DevicePingOperationCompleted = new System.Threading.SendOrPostCallback(this.OnDevicePingOperationCompleted);
            }
            this.InvokeAsync("DevicePing", new object[] {
                        language,
                        platform,
                        clientName,
                        clientVersion,
                        appMode}, this.DevicePingOperationCompleted, userState);
        }
        
        private void OnDevicePingOperationCompleted(object arg) {
            if ((this.DevicePingCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.DevicePingCompleted(this, new DevicePingCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Diagnostics.DebuggerStepThroughAttribute()]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://service.example/CheckDeviceStatus", RequestNamespace="http://service.example", ResponseNamespace="http://service.example", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ServerResponse CheckDeviceStatus([System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")] byte[] serial, [System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")] byte[] license, string appLanguage, string appMode) {
            object[] results = this.Invoke("CheckDeviceStatus", new object[] {
                        serial,
                        license,
                        appLanguage,
                        appMode});
            return ((ServerResponse)(results[0]));
        }
        
        [System.Diagnostics.DebuggerStepThroughAttribute()]
        public System.IAsyncResult BeginCheckDeviceStatus(byte[] serial, byte[] license, string appLanguage, string appMode, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("CheckDeviceStatus", new object[] {
                        serial,
                        license,
                        appLanguage,
                        appMode}, callback, asyncState);
        }
        
        [System.Diagnostics.DebuggerStepThroughAttribute()]
        public ServerResponse EndCheckDeviceStatus(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((ServerResponse)(results[0]));
        }
        
        [System.Diagnostics.DebuggerStepThroughAttribute()]
        public void CheckDeviceStatusAsync(byte[] serial, byte[] license, string appLanguage, string appMode) {
            this.CheckDeviceStatusAsync(serial, license, appLanguage, appMode, null);
        }
        
        [System.Diagnostics.DebuggerStepThroughAttribute()]
        public void CheckDeviceStatusAsync(byte[] serial, byte[] license, string appLanguage, string appMode, object userState) {
            if ((this.CheckDeviceStatusOperationCompleted == null)) {
                this.CheckDeviceStatusOperationCompleted = new System.Threading.SendOrPostCallback(this.OnCheckDeviceStatusOperationCompleted);
            }
            this.InvokeAsync("CheckDeviceStatus", new object[] {
                        serial,
                        license,
                        appLanguage,
                        appMode}, this.CheckDeviceStatusOperationCompleted, userState);
        }
        
        private void OnCheckDeviceStatusOperationCompleted(object arg) {
            if ((this.CheckDeviceStatusCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.CheckDeviceStatusCompleted(this, new CheckDeviceStatusCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Diagnostics.DebuggerStepThroughAttribute()]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://service.example/BuildNewLicense", RequestNamespace="http://service.example", ResponseNamespace="http://service.example", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ServerResponse BuildNewLicense([System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")] byte[] serial, [System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")] byte[] currentLicense, [System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")] byte[] newLicense, string appLanguage, string appMode) {
            object[] results = this.Invoke("BuildNewLicense", new object[] {
                        serial,
                        currentLicense,
                        newLicense,
                        appLanguage,
                        appMode});
            return ((ServerResponse)(results[0]));
        }
        
        [System.Diagnostics.DebuggerStepThroughAttribute()]
        public System.IAsyncResult BeginBuildNewLicense(byte[] serial, byte[] currentLicense, byte[] newLicense, string appLanguage, string appMode, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("BuildNewLicense", new object[] {
                        serial,
                        currentLicense,
                        newLicense,
                        appLanguage,
                        appMode}, callback, asyncState);
        }
        
        [System.Diagnostics.DebuggerStepThroughAttribute()]
        public ServerResponse EndBuildNewLicense(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((ServerResponse)(results[0]));
        }
        
        [System.Diagnostics.DebuggerStepThroughAttribute()]
        public void BuildNewLicenseAsync(byte[] serial, byte[] currentLicense, byte[] newLicense, string appLanguage, string appMode) {
            this.BuildNewLicenseAsync(serial, currentLicense, newLicense, appLanguage, appMode, null);
        }
        
        [System.Diagnostics.DebuggerStepThroughAttribute()]
        public void BuildNewLicenseAsync(byte[] serial, byte[] currentLicense, byte[] newLicense, string appLanguage, string appMode, object userState) {
            if ((this.BuildNewLicenseOperationCompleted == null)) {
                this.BuildNewLicenseOperationCompleted = new System.Threading.SendOrPostCallback(this.OnBuildNewLicenseOperationCompleted);
            }
            this.InvokeAsync("BuildNewLicense", new object[] {
                        serial,
                        currentLicense,
                        newLicense,
                        appLanguage,
                        appMode}, this.BuildNewLicenseOperationCompleted, userState);
        }
        
        private void OnBuildNewLicenseOperationCompleted(object arg) {
            if ((this.BuildNewLicenseCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.BuildNewLicenseCompleted(this, new BuildNewLicenseCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Diagnostics.DebuggerStepThroughAttribute()]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://service.example/UploadRegistrationInfo", RequestNamespace="http://service.example", ResponseNamespace="http://service.example", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ServerResponse UploadRegistrationInfo([System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")] byte[] serial, [System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")] byte[] license, CustomerInfo customerInfo, string appLanguage, string appMode) {
            object[] results = this.Invoke("UploadRegistrationInfo", new object[] {
                        serial,
                        license,
                        customerInfo,
                        appLanguage,
                        appMode});
            return ((ServerResponse)(results[0]));
        }
        
        [System.Diagnostics.DebuggerStepThroughAttribute()]
        public System.IAsyncResult BeginUploadRegistrationInfo(byte[] serial, byte[] license, CustomerInfo customerInfo, string appLanguage, string appMode, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("UploadRegistrationInfo", new object[] {
                        serial,
                        license,
                        customerInfo,
                        appLanguage,
                        appMode}, callback, asyncState);
        }
        
        [System.Diagnostics.DebuggerStepThroughAttribute()]
        public ServerResponse EndUploadRegistrationInfo(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((ServerResponse)(results[0]));
        }
        
        [System.Diagnostics.DebuggerStepThroughAttribute()]
        public void UploadRegistrationInfoAsync(byte[] serial, byte[] license, CustomerInfo customerInfo, string appLanguage, string appMode) {
            this.UploadRegistrationInfoAsync(serial, license, customerInfo, appLanguage, appMode, null);
        }
        
        [System.Diagnostics.DebuggerStepThroughAttribute()]
        public void UploadRegistrationInfoAsync(byte[] serial, byte[] license, CustomerInfo customerInfo, string appLanguage, string appMode, object userState) {
            if ((this.UploadRegistrationInfoOperationCompleted == null)) {
                this.UploadRegistrationInfoOperationCompleted = new System.Threading.SendOrPostCallback(this.OnUploadRegistrationInfoOperationCompleted);
            }
            this.InvokeAsync("UploadRegistrationInfo", new object[] {
                        serial,
                        license,
                        customerInfo,
                        appLanguage,
                        appMode}, this.UploadRegistrationInfoOperationCompleted, userState);
        }
        
        private void OnUploadRegistrationInfoOperationCompleted(object arg) {
            if ((this.UploadRegistrationInfoCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.UploadRegistrationInfoCompleted(this, new UploadRegistrationInfoCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Diagnostics.DebuggerStepThroughAttribute()]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://service.example/LogUpdateResult", RequestNamespace="http://service.example", ResponseNamespace="http://service.example", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void LogUpdateResult([System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")] byte[] serial, string platform, string bundleFrom, string bundleTo, string upgradeType, string appLanguage, string appMode) {
            this.Invoke("LogUpdateResult", new object[] {
                        serial,
                        platform,
                        bundleFrom,
                        bundleTo,
                        upgradeType,
                        appLanguage,
                        appMode});
        }
        
        [System.Diagnostics.DebuggerStepThroughAttribute()]
        public System.IAsyncResult BeginLogUpdateResult(byte[] serial, string platform, string bundleFrom, string bundleTo, string upgradeType, string appLanguage, string appMode, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("LogUpdateResult", new object[] {
                        serial,
                        platform,
                        bundleFrom,
                        bundleTo,
                        upgradeType,
                        appLanguage,
                        appMode}, callback, asyncState);
        }
        
        [System.Diagnostics.DebuggerStepThroughAttribute()]
        public void EndLogUpdateResult(System.IAsyncResult asyncResult) {
            this.EndInvoke(asyncResult);
        }
        
        [System.Diagnostics.DebuggerStepThroughAttribute()]
        public void LogUpdateResultAsync(byte[] serial, string platform, string bundleFrom, string bundleTo, string upgradeType, string appLanguage, string appMode) {
            this.LogUpdateResultAsync(serial, platform, bundleFrom, bundleTo, upgradeType, appLanguage, appMode, null);
        }
        
        [System.Diagnostics.DebuggerStepThroughAttribute()]
        public void LogUpdateResultAsync(byte[] serial, string platform, string bundleFrom, string bundleTo, string upgradeType, string appLanguage, string appMode, object userState) {
            if ((this.LogUpdateResultOperationCompleted == null)) {
                this.LogUpdateResultOperationCompleted = new System.Threading.SendOrPostCallback(this.OnLogUpdateResultOperationCompleted);
            }
            this.InvokeAsync("LogUpdateResult", new object[] {
                        serial,
                        platform,
                        bundleFrom,
                        bundleTo,
                        upgradeType,
                        appLanguage,
                        appMode}, this.LogUpdateResultOperationCompleted, userState);
        }
        
        private void OnLogUpdateResultOperationCompleted(object arg) {
            if ((this.LogUpdateResultCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.LogUpdateResultCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Diagnostics.DebuggerStepThroughAttribute()]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://service.example/DeleteRecord", RequestNamespace="http://service.example", ResponseNamespace="http://service.example", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void DeleteRecord([System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")] byte[] serial, string appLanguage) {
            this.Invoke("DeleteRecord", new object[] {
                        serial,
                        appLanguage});
        }
        
        [System.Diagnostics.DebuggerStepThroughAttribute()]
        public System.IAsyncResult BeginDeleteRecord(byte[] serial, string appLanguage, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("DeleteRecord", new object[] {
                        serial,
                        appLanguage}, callback, asyncState);
        }
        
        [System.Diagnostics.DebuggerStepThroughAttribute()]
        public void EndDeleteRecord(System.IAsyncResult asyncResult) {
            this.EndInvoke(asyncResult);
        }
        
        [System.Diagnostics.DebuggerStepThroughAttribute()]
        public void DeleteRecordAsync(byte[] serial, string appLanguage) {
            this.DeleteRecordAsync(serial, appLanguage, null);
        }
        
        [System.Diagnostics.DebuggerStepThroughAttribute()]
        public void DeleteRecordAsync(byte[] serial, string appLanguage, object userState) {
            if ((this.DeleteRecordOperationCompleted == null)) {
                this.DeleteRecordOperationCompleted = new System.Threading.SendOrPostCallback(this.OnDeleteRecordOperationCompleted);
            }
            this.InvokeAsync("DeleteRecord", new object[] {
                        serial,
                        appLanguage}, this.DeleteRecordOperationCompleted, userState);
        }
        
        private void OnDeleteRecordOperationCompleted(object arg) {
            if ((this.DeleteRecordCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.DeleteRecordCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Diagnostics.DebuggerStepThroughAttribute()]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://service.example/SetSubcriptionStatus", RequestNamespace="http://service.example", ResponseNamespace="http://service.example", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public bool SetSubcriptionStatus([System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")] byte[] serial, string status, string appLanguage) {
            object[] results = this.Invoke("SetSubcriptionStatus", new object[] {
                        serial,
                        status,
                        appLanguage});
            return ((bool)(results[0]));
        }
        
        [System.Diagnostics.DebuggerStepThroughAttribute()]
        public System.IAsyncResult BeginSetSubcriptionStatus(byte[] serial, string status, string appLanguage, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("SetSubcriptionStatus", new object[] {
                        serial,
                        status,
                        appLanguage}, callback, asyncState);
        }
        
        [System.Diagnostics.DebuggerStepThroughAttribute()]
        public bool EndSetSubcriptionStatus(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((bool)(results[0]));
        }
        
        [System.Diagnostics.DebuggerStepThroughAttribute()]
        public void SetSubcriptionStatusAsync(byte[] serial, string status, string appLanguage) {
            this.SetSubcriptionStatusAsync(serial, status, appLanguage, null);
        }
        
        [System.Diagnostics.DebuggerStepThroughAttribute()]
        public void SetSubcriptionStatusAsync(byte[] serial, string status, string appLanguage, object userState) {
            if ((this.SetSubcriptionStatusOperationCompleted == null)) {
                this.SetSubcriptionStatusOperationCompleted = new System.Threading.SendOrPostCallback(this.OnSetSubcriptionStatusOperationCompleted);
            }
            this.InvokeAsync("SetSubcriptionStatus", new object[] {
                        serial,
                        status,
                        appLanguage}, this.SetSubcriptionStatusOperationCompleted, userState);
        }
        
        private void OnSetSubcriptionStatusOperationCompleted(object arg) {
            if ((this.SetSubcriptionStatusCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.SetSubcriptionStatusCompleted(this, new SetSubcriptionStatusCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Diagnostics.DebuggerStepThroughAttribute()]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://service.example/GetTableContents", RequestNamespace="http://service.example", ResponseNamespace="http://service.example", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string GetTableContents(string appLanguage, string tableName, int count) {
            object[] results = this.Invoke("GetTableContents", new object[] {
                        appLanguage,
                        tableName,
                        count});
            return ((string)(results[0]));
        }
        
        [System.Diagnostics.DebuggerStepThroughAttribute()]
        public System.IAsyncResult BeginGetTableContents(string appLanguage, string tableName, int count, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetTableContents", new object[] {
                        appLanguage,
                        tableName,
                        count}, callback, asyncState);
        }
        
        [System.Diagnostics.DebuggerStepThroughAttribute()]
        public string EndGetTableContents(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((string)(results[0]));
        }
        
        [System.Diagnostics.DebuggerStepThroughAttribute()]
        public void GetTableContentsAsync(string appLanguage, string tableName, int count) {
            this.GetTableContentsAsync(appLanguage, tableName, count, null);
        }
        
        [System.Diagnostics.DebuggerStepThroughAttribute()]
        public void GetTableContentsAsync(string appLanguage, string tableName, int count, object userState) {
            if ((this.GetTableContentsOperationCompleted == null)) {
                this.GetTableContentsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetTableContentsOperationCompleted);
            }
            this.InvokeAsync("GetTableContents", new object[] {
                        appLanguage,
                        tableName,
                        count}, this.GetTableContentsOperationCompleted, userState);
        }
        
        private void OnGetTableContentsOperationCompleted(object arg) {
            if ((this.GetTableContentsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetTableContentsCompleted(this, new GetTableContentsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        public new void CancelAsync(object userState) {
            base.CancelAsync(userState);
        }
    }
}

using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Threading;
using System.Web.Services;
using System.Web.Services.Description;
using System.Web.Services.Protocols;

[WebServiceBinding(Name = "TALTANORSubscriptionSoap", Namespace = "http://service.example")]
[GeneratedCode("wsdl", "4.0.30319.1")]
[DebuggerStepThrough]
[DesignerCategory("code")]
public class TALTANORSubscriptionabc : SoapHttpClientProtocol
{
    private SendOrPostCallback PingOperationCompleted;
    private SendOrPostCallback SaveFTADataOperationCompleted;
    private SendOrPostCallback GetAllCustomersOperationCompleted;
    private SendOrPostCallback IsEligibleForFTAOperationCompleted;
    private SendOrPostCallback IsServiceReleaseOperationCompleted;
    private SendOrPostCallback IsSerialNumberValidOperationCompleted;
    private SendOrPostCallback GetLatestEligibleVersionOperationCompleted;
    private SendOrPostCallback GetLatestAvailableVersionOperationCompleted;
    private SendOrPostCallback GetSRConfigurationFileURLOperationCompleted;
    private SendOrPostCallback UpdateEventLogOperationCompleted;

    public TALTANORSubscriptionabc()
    {
        this.Url = ActionLookup.StringTable.GetString(7520);
    }

    public event PingCompletedEventHandler PingCompleted;
    public event SaveFTADataCompletedEventHandler SaveFTADataCompleted;
    public event GetAllCustomersCompletedEventHandler GetAllCustomersCompleted;
    public event IsEligibleForFTACompletedEventHandler IsEligibleForFTACompleted;
    public event IsServiceReleaseCompletedEventHandler IsServiceReleaseCompleted;
    public event IsSerialNumberValidCompletedEventHandler IsSerialNumberValidCompleted;
    public event GetLatestEligibleVersionCompletedEventHandler GetLatestEligibleVersionCompleted;
    public event GetLatestAvailableVersionCompletedEventHandler GetLatestAvailableVersionCompleted;
    public event GetSRConfigurationFileURLCompletedEventHandler GetSRConfigurationFileURLCompleted;
    public event UpdateEventLogCompletedEventHandler UpdateEventLogCompleted;

    #region Ping

    [SoapDocumentMethod("http://service.example/Ping", RequestNamespace = "http://service.example", ResponseNamespace = "http://service.example", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
    public bool Ping()
    {
        object[] results = this.Invoke(ActionLookup.StringTable.GetString(7668), new object[0]);
        return (bool)results[0];
    }

    public IAsyncResult BeginPing(AsyncCallback callback, object asyncState)
    {
        return this.BeginInvoke(ActionLookup.StringTable.GetString(7668), new object[0], callback, asyncState);
    }

    public bool EndPing(IAsyncResult asyncResult)
    {
        object[] results = this.EndInvoke(asyncResult);
        return (bool)results[0];
    }

    public void PingAsync()
    {
        this.PingAsync(null);
    }

    public void PingAsync(object userState)
    {
        if (this.PingOperationCompleted == null)
        {
            this.PingOperationCompleted = new SendOrPostCallback(this.OnPingOperationCompleted);
        }
        this.InvokeAsync(ActionLookup.StringTable.GetString(7668), new object[0], this.PingOperationCompleted, userState);
    }

    private void OnPingOperationCompleted(object arg)
    {
        if (this.PingCompleted != null)
        {
            InvokeCompletedEventArgs invokeArgs = (InvokeCompletedEventArgs)arg;
            this.PingCompleted(this, new PingCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
        }
    }

    #endregion Ping

    #region SaveFTAData

    [SoapDocumentMethod("http://service.example/SaveFTAData", RequestNamespace = "http://service.example", ResponseNamespace = "http://service.example", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
    public bool SaveFTAData(FTAData fData, CustomerData cData)
    {
        object[] results = this.Invoke(ActionLookup.StringTable.GetString(7680), new object[] { fData, cData });
        return (bool)results[0];
    }

    public IAsyncResult BeginSaveFTAData(FTAData fData, CustomerData cData, AsyncCallback callback, object asyncState)
    {
        return this.BeginInvoke(ActionLookup.StringTable.GetString(7680), new object[] { fData, cData }, callback, asyncState);
    }

    public bool EndSaveFTAData(IAsyncResult asyncResult)
    {
        object[] results = this.EndInvoke(asyncResult);
        return (bool)results[0];
    }

    public void SaveFTADataAsync(FTAData fData, CustomerData cData)
    {
        this.SaveFTADataAsync(fData, cData, null);
    }

    public void SaveFTADataAsync(FTAData fData, CustomerData cData, object userState)
    {
        if (this.SaveFTADataOperationCompleted == null)
        {
            this.SaveFTADataOperationCompleted = new SendOrPostCallback(this.OnSaveFTADataOperationCompleted);
        }
        this.InvokeAsync(ActionLookup.StringTable.GetString(7680), new object[] { fData, cData }, this.SaveFTADataOperationCompleted, userState);
    }

    private void OnSaveFTADataOperationCompleted(object arg)
    {
        if (this.SaveFTADataCompleted != null)
        {
            InvokeCompletedEventArgs invokeArgs = (InvokeCompletedEventArgs)arg;
            this.SaveFTADataCompleted(this, new SaveFTADataCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
        }
    }

    #endregion SaveFTAData

    #region GetAllCustomers

    [SoapDocumentMethod("http://service.example/GetAllCustomers", RequestNamespace = "http://service.example", ResponseNamespace = "http://service.example", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
    public CustomerData[] GetAllCustomers()
    {
        object[] results = this.Invoke(ActionLookup.StringTable.GetString(7706), new object[0]);
        return (CustomerData[])results[0];
    }

    public IAsyncResult BeginGetAllCustomers(AsyncCallback callback, object asyncState)
    {
        return this.BeginInvoke(ActionLookup.StringTable.GetString(7706), new object[0], callback, asyncState);
    }

    public CustomerData[] EndGetAllCustomers(IAsyncResult asyncResult)
    {
        object[] results = this.EndInvoke(asyncResult);
        return (CustomerData[])results[0];
    }

    public void GetAllCustomersAsync()
    {
        this.GetAllCustomersAsync(null);
    }

    public void GetAllCustomersAsync(object userState)
    {
        if (this.GetAllCustomersOperationCompleted == null)
        {
            this.GetAllCustomersOperationCompleted = new SendOrPostCallback(this.OnGetAllCustomersOperationCompleted);
        }
        this.InvokeAsync(ActionLookup.StringTable.GetString(7706), new object[0], this.GetAllCustomersOperationCompleted, userState);
    }

    private void OnGetAllCustomersOperationCompleted(object arg)
    {
        if (this.GetAllCustomersCompleted != null)
        {
            InvokeCompletedEventArgs invokeArgs = (InvokeCompletedEventArgs)arg;
            this.GetAllCustomersCompleted(this, new GetAllCustomersCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
        }
    }

    #endregion GetAllCustomers

    #region IsEligibleForFTA

    [SoapDocumentMethod("http://service.example/IsEligibleForFTA", RequestNamespace = "http://service.example", ResponseNamespace = "http://service.example", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
    public bool IsEligibleForFTA(string DeviceID)
    {
        object[] results = this.Invoke(ActionLookup.StringTable.GetString(7740), new object[] { DeviceID });
        return (bool)results[0];
    }

    public IAsyncResult BeginIsEligibleForFTA(string DeviceID, AsyncCallback callback, object asyncState)
    {
        return this.BeginInvoke(ActionLookup.StringTable.GetString(7740), new object[] { DeviceID }, callback, asyncState);
    }

    public bool EndIsEligibleForFTA(IAsyncResult asyncResult)
    {
        object[] results = this.EndInvoke(asyncResult);
        return (bool)results[0];
    }

    public void IsEligibleForFTAAsync(string DeviceID)
    {
        this.IsEligibleForFTAAsync(DeviceID, null);
    }

    public void IsEligibleForFTAAsync(string DeviceID, object userState)
    {
        if (this.IsEligibleForFTAOperationCompleted == null)
        {
            this.IsEligibleForFTAOperationCompleted = new SendOrPostCallback(this.OnIsEligibleForFTAOperationCompleted);
        }
        this.InvokeAsync(ActionLookup.StringTable.GetString(7740), new object[] { DeviceID }, this.IsEligibleForFTAOperationCompleted, userState);
    }

    private void OnIsEligibleForFTAOperationCompleted(object arg)
    {
        if (this.IsEligibleForFTACompleted != null)
        {
            InvokeCompletedEventArgs invokeArgs = (InvokeCompletedEventArgs)arg;
            this.IsEligibleForFTACompleted(this, new IsEligibleForFTACompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
        }
    }

    #endregion IsEligibleForFTA

    #region IsServiceRelease

    [SoapDocumentMethod("http://service.example/IsServiceRelease", RequestNamespace = "http://service.example", ResponseNamespace = "http://service.example", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
    public bool IsServiceRelease(string version)
    {
        object[] results = this.Invoke(ActionLookup.StringTable.GetString(7776), new object[] { version });
        return (bool)results[0];
    }

    public IAsyncResult BeginIsServiceRelease(string version, AsyncCallback callback, object asyncState)
    {
        return this.BeginInvoke(ActionLookup.StringTable.GetString(7776), new object[] { version }, callback, asyncState);
    }

    public bool EndIsServiceRelease(IAsyncResult asyncResult)
    {
        object[] results = this.EndInvoke(asyncResult);
        return (bool)results[0];
    }

    public void IsServiceReleaseAsync(string version)
    {
        this.IsServiceReleaseAsync(version, null);
    }

    public void IsServiceReleaseAsync(string version, object userState)
    {
        if (this.IsServiceReleaseOperationCompleted == null)
        {
            this.IsServiceReleaseOperationCompleted = new SendOrPostCallback(this.OnIsServiceReleaseOperationCompleted);
        }
        this.InvokeAsync(ActionLookup.StringTable.GetString(7776), new object[] { version }, this.IsServiceReleaseOperationCompleted, userState);
    }

    private void OnIsServiceReleaseOperationCompleted(object arg)
    {
        if (this.IsServiceReleaseCompleted != null)
        {
            InvokeCompletedEventArgs invokeArgs = (InvokeCompletedEventArgs)arg;
            this.IsServiceReleaseCompleted(this, new IsServiceReleaseCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
        }
    }

    #endregion IsServiceRelease

    #region IsSerialNumberValid

    [SoapDocumentMethod("http://service.example/IsSerialNumberValid", RequestNamespace = "http://service.example", ResponseNamespace = "http://service.example", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
    public bool IsSerialNumberValid(string sernum)
    {
        object[] results = this.Invoke(ActionLookup.StringTable.GetString(7812), new object[] { sernum });
        return (bool)results[0];
    }

    public IAsyncResult BeginIsSerialNumberValid(string sernum, AsyncCallback callback, object asyncState)
    {
        return this.BeginInvoke(ActionLookup.StringTable.GetString(7812), new object[] { sernum }, callback, asyncState);
    }

    public bool EndIsSerialNumberValid(IAsyncResult asyncResult)
    {
        object[] results = this.EndInvoke(asyncResult);
        return (bool)results[0];
    }

    public void IsSerialNumberValidAsync(string sernum)
    {
        this.IsSerialNumberValidAsync(sernum, null);
    }

    public void IsSerialNumberValidAsync(string sernum, object userState)
    {
        if (this.IsSerialNumberValidOperationCompleted == null)
        {
            this.IsSerialNumberValidOperationCompleted = new SendOrPostCallback(this.OnIsSerialNumberValidOperationCompleted);
        }
        this.InvokeAsync(ActionLookup.StringTable.GetString(7812), new object[] { sernum }, this.IsSerialNumberValidOperationCompleted, userState);
    }

    private void OnIsSerialNumberValidOperationCompleted(object arg)
    {
        if (this.IsSerialNumberValidCompleted != null)
        {
            InvokeCompletedEventArgs invokeArgs = (InvokeCompletedEventArgs)arg;
            this.IsSerialNumberValidCompleted(this, new IsSerialNumberValidCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
        }
    }

    #endregion IsSerialNumberValid

    #region GetLatestEligibleVersion

    [SoapDocumentMethod("http://service.example/GetLatestEligibleVersion", RequestNamespace = "http://service.example", ResponseNamespace = "http://service.example", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
    public UpgradeData GetLatestEligibleVersion(string DeviceID, string Mode)
    {
        object[] results = this.Invoke(ActionLookup.StringTable.GetString(7854), new object[] { DeviceID, Mode });
        return (UpgradeData)results[0];
    }

    public IAsyncResult BeginGetLatestEligibleVersion(string DeviceID, string Mode, AsyncCallback callback, object asyncState)
    {
        return this.BeginInvoke(ActionLookup.StringTable.GetString(7854), new object[] { DeviceID, Mode }, callback, asyncState);
    }

    public UpgradeData EndGetLatestEligibleVersion(IAsyncResult asyncResult)
    {
        object[] results = this.EndInvoke(asyncResult);
        return (UpgradeData)results[0];
    }

    public void GetLatestEligibleVersionAsync(string DeviceID, string Mode)
    {
        this.GetLatestEligibleVersionAsync(DeviceID, Mode, null);
    }

    public void GetLatestEligibleVersionAsync(string DeviceID, string Mode, object userState)
    {
        if (this.GetLatestEligibleVersionOperationCompleted == null)
        {
            this.GetLatestEligibleVersionOperationCompleted = new SendOrPostCallback(this.OnGetLatestEligibleVersionOperationCompleted);
        }
        this.InvokeAsync(ActionLookup.StringTable.GetString(7854), new object[] { DeviceID, Mode }, this.GetLatestEligibleVersionOperationCompleted, userState);
    }

    private void OnGetLatestEligibleVersionOperationCompleted(object arg)
    {
        if (this.GetLatestEligibleVersionCompleted != null)
        {
            InvokeCompletedEventArgs invokeArgs = (InvokeCompletedEventArgs)arg;
            this.GetLatestEligibleVersionCompleted(this, new GetLatestEligibleVersionCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
        }
    }

    #endregion GetLatestEligibleVersion

    #region GetLatestAvailableVersion

    [SoapDocumentMethod("http://service.example/GetLatestAvailableVersion", RequestNamespace = "http://service.example", ResponseNamespace = "http://service.example", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
    public UpgradeData GetLatestAvailableVersion(string Platform, string Mode)
    {
        object[] results = this.Invoke(ActionLookup.StringTable.GetString(7906), new object[] { Platform, Mode });
        return (UpgradeData)results[0];
    }

    public IAsyncResult BeginGetLatestAvailableVersion(string Platform, string Mode, AsyncCallback callback, object asyncState)
    {
        return this.BeginInvoke(ActionLookup.StringTable.GetString(7906), new object[] { Platform, Mode }, callback, asyncState);
    }

    public UpgradeData EndGetLatestAvailableVersion(IAsyncResult asyncResult)
    {
        object[] results = this.EndInvoke(asyncResult);
        return (UpgradeData)results[0];
    }

    public void GetLatestAvailableVersionAsync(string Platform, string Mode)
    {
        this.GetLatestAvailableVersionAsync(Platform, Mode, null);
    }

    public void GetLatestAvailableVersionAsync(string Platform, string Mode, object userState)
    {
        if (this.GetLatestAvailableVersionOperationCompleted == null)
        {
            this.GetLatestAvailableVersionOperationCompleted = new SendOrPostCallback(this.OnGetLatestAvailableVersionOperationCompleted);
        }
        this.InvokeAsync(ActionLookup.StringTable.GetString(7906), new object[] { Platform, Mode }, this.GetLatestAvailableVersionOperationCompleted, userState);
    }

    private void OnGetLatestAvailableVersionOperationCompleted(object arg)
    {
        if (this.GetLatestAvailableVersionCompleted != null)
        {
            InvokeCompletedEventArgs invokeArgs = (InvokeCompletedEventArgs)arg;
            this.GetLatestAvailableVersionCompleted(this, new GetLatestAvailableVersionCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
        }
    }

    #endregion GetLatestAvailableVersion

    #region GetSRConfigurationFileURL

    [SoapDocumentMethod("http://service.example/GetSRConfigurationFileURL", RequestNamespace = "http://service.example", ResponseNamespace = "http://service.example", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
    public string GetSRConfigurationFileURL(string Mode, string LocationCode)
    {
        object[] results = this.Invoke(ActionLookup.StringTable.GetString(7960), new object[] { Mode, LocationCode });
        return (string)results[0];
    }

    public IAsyncResult BeginGetSRConfigurationFileURL(string Mode, string LocationCode, AsyncCallback callback, object asyncState)
    {
        return this.BeginInvoke(ActionLookup.StringTable.GetString(7960), new object[] { Mode, LocationCode }, callback, asyncState);
    }

    public string EndGetSRConfigurationFileURL(IAsyncResult asyncResult)
    {
        object[] results = this.EndInvoke(asyncResult);
        return (string)results[0];
    }

    public void GetSRConfigurationFileURLAsync(string Mode, string LocationCode)
    {
        this.GetSRConfigurationFileURLAsync(Mode, LocationCode, null);
    }

    public void GetSRConfigurationFileURLAsync(string Mode, string LocationCode, object userState)
    {
        if (this.GetSRConfigurationFileURLOperationCompleted == null)
        {
            this.GetSRConfigurationFileURLOperationCompleted = new SendOrPostCallback(this.OnGetSRConfigurationFileURLOperationCompleted);
        }
        this.InvokeAsync(ActionLookup.StringTable.GetString(7960), new object[] { Mode, LocationCode }, this.GetSRConfigurationFileURLOperationCompleted, userState);
    }

    private void OnGetSRConfigurationFileURLOperationCompleted(object arg)
    {
        if (this.GetSRConfigurationFileURLCompleted != null)
        {
            InvokeCompletedEventArgs invokeArgs = (InvokeCompletedEventArgs)arg;
            this.GetSRConfigurationFileURLCompleted(this, new GetSRConfigurationFileURLCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
        }
    }

    #endregion GetSRConfigurationFileURL

    #region UpdateEventLog

    [SoapDocumentMethod("http://service.example/UpdateEventLog", RequestNamespace = "http://service.example", ResponseNamespace = "http://service.example", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
    public bool UpdateEventLog(string DeviceID, string Platform, string UpdateTo, string UpdateFrom, string UpdateReason, string UpdateApplication, string UpdateNote)
    {
        object[] results = this.Invoke(ActionLookup.StringTable.GetString(8014), new object[] { DeviceID, Platform, UpdateTo, UpdateFrom, UpdateReason, UpdateApplication, UpdateNote });
        return (bool)results[0];
    }

    public IAsyncResult BeginUpdateEventLog(string DeviceID, string Platform, string UpdateTo, string UpdateFrom, string UpdateReason, string UpdateApplication, string UpdateNote, AsyncCallback callback, object asyncState)
    {
        return this.BeginInvoke(ActionLookup.StringTable.GetString(8014), new object[] { DeviceID, Platform, UpdateTo, UpdateFrom, UpdateReason, UpdateApplication, UpdateNote }, callback, asyncState);
    }

    public bool EndUpdateEventLog(IAsyncResult asyncResult)
    {
        object[] results = this.EndInvoke(asyncResult);
        return (bool)results[0];
    }

    public void UpdateEventLogAsync(string DeviceID, string Platform, string UpdateTo, string UpdateFrom, string UpdateReason, string UpdateApplication, string UpdateNote)
    {
        this.UpdateEventLogAsync(DeviceID, Platform, UpdateTo, UpdateFrom, UpdateReason, UpdateApplication, UpdateNote, null);
    }

    public void UpdateEventLogAsync(string DeviceID, string Platform, string UpdateTo, string UpdateFrom, string UpdateReason, string UpdateApplication, string UpdateNote, object userState)
    {
        if (this.UpdateEventLogOperationCompleted == null)
        {
            this.UpdateEventLogOperationCompleted = new SendOrPostCallback(this.OnUpdateEventLogOperationCompleted);
        }
        this.InvokeAsync(ActionLookup.StringTable.GetString(8014), new object[] { DeviceID, Platform, UpdateTo, UpdateFrom, UpdateReason, UpdateApplication, UpdateNote }, this.UpdateEventLogOperationCompleted, userState);
    }

    private void OnUpdateEventLogOperationCompleted(object arg)
    {
        if (this.UpdateEventLogCompleted != null)
        {
            InvokeCompletedEventArgs invokeArgs = (InvokeCompletedEventArgs)arg;
            this.UpdateEventLogCompleted(this, new UpdateEventLogCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
        }
    }

    #endregion UpdateEventLog

    public new void CancelAsync(object userState)
    {
        base.CancelAsync(userState);
    }
}

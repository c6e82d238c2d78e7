/*
 * Declares the subscription service's data types and the completion callbacks for its operations.
 * CustomerData and UpgradeData are public-field classes that XmlSerializer maps to elements in the
 * service's XML namespace, and FTAData has no fields at all. Each CompletedEventArgs class adds no
 * members: it fixes the result type of one operation on SoapCompletedEventArgs<T> and hands its
 * four constructor arguments straight to that base. Each delegate pairs a sender with one of those
 * args classes, giving the handler signature for that operation.
 */
using System;
using System.Xml.Serialization;
using TALTANOR.Update;

/// <summary>
/// A customer registered with the subscription service.
/// </summary>
[XmlType(Namespace = "http://service.example")]
public class CustomerData : TALTANOR.Update.Interface.IUserInfo
{
    /// <summary>
    /// These are public fields, not properties, so XmlSerializer names each element after its
    /// field. Renaming a field changes the XML the service must send or accept, and a null field is
    /// left out of the written XML.
    /// </summary>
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
/// A version the service offers for download.
/// </summary>
[XmlType(Namespace = "http://service.example")]
public class UpgradeData
{
    /// <summary>
    /// VersionInfo is kept as text; nothing here parses or compares it.
    /// </summary>
    public string VersionInfo;
    public string DownloadURL;
    public string Description;
    public string FileName;
    /// <summary>
    /// This is a long, so sizes past 2 GB fit; when the reply lacks this element, it stays 0 after
    /// deserializing.
    /// </summary>
    public long FileSize;
}

/// <summary>
/// Free-trial data of a device.
/// </summary>
[XmlType(Namespace = "http://service.example")]
public class FTAData
{
}

/// <summary>
/// Ping completes with a bool; every args class here follows this same pattern with its own result
/// type.
/// </summary>
public class PingCompletedEventArgs : SoapCompletedEventArgs<bool>
{
    /// <summary>
    /// The constructor is internal, so only this assembly can create the args; code outside only
    /// receives them in handlers.
    /// </summary>
    internal PingCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(results, exception, cancelled, userState) { }
}

public class SaveFTADataCompletedEventArgs : SoapCompletedEventArgs<bool>
{
    internal SaveFTADataCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(results, exception, cancelled, userState) { }
}

/// <summary>
/// This is the only array result here: a GetAllCustomers completion carries CustomerData[].
/// </summary>
public class GetAllCustomersCompletedEventArgs : SoapCompletedEventArgs<CustomerData[]>
{
    internal GetAllCustomersCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(results, exception, cancelled, userState) { }
}

public class IsEligibleForFTACompletedEventArgs : SoapCompletedEventArgs<bool>
{
    internal IsEligibleForFTACompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(results, exception, cancelled, userState) { }
}

public class IsServiceReleaseCompletedEventArgs : SoapCompletedEventArgs<bool>
{
    internal IsServiceReleaseCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(results, exception, cancelled, userState) { }
}

public class IsSerialNumberValidCompletedEventArgs : SoapCompletedEventArgs<bool>
{
    internal IsSerialNumberValidCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(results, exception, cancelled, userState) { }
}

/// <summary>
/// Both latest-version operations complete with one UpgradeData, giving version, download address,
/// description, file name and size together.
/// </summary>
public class GetLatestEligibleVersionCompletedEventArgs : SoapCompletedEventArgs<UpgradeData>
{
    internal GetLatestEligibleVersionCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(results, exception, cancelled, userState) { }
}

public class GetLatestAvailableVersionCompletedEventArgs : SoapCompletedEventArgs<UpgradeData>
{
    internal GetLatestAvailableVersionCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(results, exception, cancelled, userState) { }
}

/// <summary>
/// This is the only string result among these completions.
/// </summary>
public class GetSRConfigurationFileURLCompletedEventArgs : SoapCompletedEventArgs<string>
{
    internal GetSRConfigurationFileURLCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(results, exception, cancelled, userState) { }
}

public class UpdateEventLogCompletedEventArgs : SoapCompletedEventArgs<bool>
{
    internal UpdateEventLogCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(results, exception, cancelled, userState) { }
}

/// <summary>
/// There is one delegate per args class. Since each takes a different args type, a handler written
/// for one operation's args cannot be attached where another operation's delegate is expected.
/// </summary>
public delegate void PingCompletedEventHandler(object sender, PingCompletedEventArgs e);
public delegate void SaveFTADataCompletedEventHandler(object sender, SaveFTADataCompletedEventArgs e);
public delegate void GetAllCustomersCompletedEventHandler(object sender, GetAllCustomersCompletedEventArgs e);
public delegate void IsEligibleForFTACompletedEventHandler(object sender, IsEligibleForFTACompletedEventArgs e);
public delegate void IsServiceReleaseCompletedEventHandler(object sender, IsServiceReleaseCompletedEventArgs e);
public delegate void IsSerialNumberValidCompletedEventHandler(object sender, IsSerialNumberValidCompletedEventArgs e);
public delegate void GetLatestEligibleVersionCompletedEventHandler(object sender, GetLatestEligibleVersionCompletedEventArgs e);
public delegate void GetLatestAvailableVersionCompletedEventHandler(object sender, GetLatestAvailableVersionCompletedEventArgs e);
public delegate void GetSRConfigurationFileURLCompletedEventHandler(object sender, GetSRConfigurationFileURLCompletedEventArgs e);
public delegate void UpdateEventLogCompletedEventHandler(object sender, UpdateEventLogCompletedEventArgs e);

/*
 * Wraps a subscription web-service proxy. Each public method sends a request carrying the stored
 * application name, entry-assembly version, registration data and application GUID, logs and
 * swallows any exception, and returns a result object instead of throwing. The device status,
 * registration and license calls pass the returned ServerResponse through BuildUpgradeInfo, which
 * fills an UpgradeInfoEx in a fixed order: messages, subscription status, license, then action.
 * Several calls overwrite the shared CommonResources.Application_Mode with the mode from the
 * server, so later code sees the mode from the latest reply handled here.
 */
using System;
using System.Reflection;
using System.Security.Cryptography;
using System.Windows.Forms;
using AppResources;
using TALTANOR.Common;
using TALTANOR.Update;
using TALTANOR.Update.Properties;

namespace UpdateClient
{
	internal class UpdateClientService
	{
		/// <summary>
		/// The version sent with every request comes from the entry assembly, not from this
		/// library, so it reports the host executable's version.
		/// </summary>
		public UpdateClientService(string serverURL, string m, string ard)
		{
			this.applicationName = "TALTANOR.LicenseAgreement";
			this.version = "";
			this.registrationData = "";
			this.applicationGuid = "";
			this.serverUrl = "";
			this.serverUrl = serverURL;
			this.proxy = new TALTANORSubscriptionProxy(serverURL);
			this.version = Assembly.GetEntryAssembly().GetName().Version.ToString();
			this.registrationData = ard;
			this.applicationGuid = CommonResources.Application_GUID;
		}

		/// <summary>
		/// Returns null on any failure. A null reply from the proxy throws when its Mode is read,
		/// is caught, and also ends as null, so callers must check for null.
		/// </summary>
		public AppUpdateResponse PingApplication()
		{
			AppUpdateResponse result;
			try
			{
				AppUpdateResponse appUpdateResponse = this.proxy.AppPing(this.registrationData, this.applicationName, this.version, this.applicationGuid);
				CommonResources.Application_Mode = appUpdateResponse.Mode;
				CommonResources.WebServiceVersion = appUpdateResponse.ServiceVersion;
				result = appUpdateResponse;
			}
			catch (Exception ex)
			{
				Logger.WriteLine("appPing: exception caught!" + ex.Message);
				result = null;
			}
			return result;
		}

		/// <summary>
		/// Starts from an empty DeviceCheckResponse, so callers never get null. A failed call or a
		/// null reply returns that empty object and leaves Application_Mode unchanged.
		/// </summary>
		public DeviceCheckResponse PingDevice(string sn, string mtNr)
		{
			DeviceCheckResponse result = new DeviceCheckResponse();
			try
			{
				DeviceCheckResponse reply = this.proxy.DevicePing(sn, mtNr, this.applicationName, this.version, this.applicationGuid);
				if (reply != null)
				{
					result = reply;
					CommonResources.Application_Mode = result.Mode;
				}
			}
			catch (Exception ex)
			{
				Logger.WriteLine("checkDevicePing: exception caught!" + ex.Message);
			}
			return result;
		}

		/// <summary>
		/// BuildUpgradeInfo itself never returns null, so a null result means the proxy call or the
		/// build threw.
		/// </summary>
		public UpgradeInfoEx CheckDeviceUpgrade(byte[] dk, byte[] ark, string msg)
		{
			UpgradeInfoEx result = null;
			try
			{
				ServerResponse serverResponse = this.proxy.CheckDeviceStatus(dk, ark, this.registrationData, this.applicationGuid);
				result = this.BuildUpgradeInfo(serverResponse, msg);
			}
			catch (Exception ex)
			{
				Logger.WriteLine("checkDevice: exception caught!" + ex.Message);
			}
			return result;
		}

		/// <summary>
		/// ToCustomerInfo reads info.CustomerInfo inside the try, so a null info or null
		/// CustomerInfo is logged and yields null. The caller's DidStartWith text is carried into
		/// the new result.
		/// </summary>
		public UpgradeInfoEx RegisterCustomer(UpgradeInfoEx info, byte[] dk, byte[] ark)
		{
			UpgradeInfoEx result = null;
			try
			{
				CustomerInfo customerInfo = this.ToCustomerInfo(info);
				ServerResponse serverResponse = this.proxy.UploadRegistrationInfo(dk, ark, customerInfo, this.registrationData, this.applicationGuid);
				result = this.BuildUpgradeInfo(serverResponse, info.DidStartWith);
			}
			catch (Exception ex)
			{
				Logger.WriteLine("DoDeviceRegister: exception caught!" + ex.Message);
			}
			return result;
		}

		public UpgradeInfoEx BuildLicense(byte[] dk, byte[] ark, byte[] dk2, string msg)
		{
			UpgradeInfoEx result = null;
			try
			{
				ServerResponse serverResponse = this.proxy.BuildNewLicense(dk, ark, dk2, this.registrationData, this.applicationGuid);
				result = this.BuildUpgradeInfo(serverResponse, msg);
			}
			catch (Exception ex)
			{
				Logger.WriteLine("buildNewLicense: exception caught!" + ex.Message);
			}
			return result;
		}

		public void LogResult(byte[] ark, string sn, string manaulNr, string fileName, string result)
		{
			try
			{
				this.proxy.LogUpdateResult(ark, sn, manaulNr, fileName, result, this.registrationData, this.applicationGuid);
			}
			catch (Exception ex)
			{
				Logger.WriteLine("LogUpdateResult: exception caught!" + ex.Message);
			}
		}

		/// <summary>
		/// Always returns a new object. A null response sets only Error. A response flagged
		/// ExceptionThrown sets Error and a status text and skips everything else, but its Mode is
		/// still copied. For example, Action Continue with a Bundle gives Continue true,
		/// RequireFullUpgrade true and filled UpgradeData. Action Register sets only
		/// RequireRegistration, and any other action leaves all action flags false.
		/// </summary>
		private UpgradeInfoEx BuildUpgradeInfo(ServerResponse serverResponse, string msg)
		{
			UpgradeInfoEx upgradeInfoEx = new UpgradeInfoEx();
			upgradeInfoEx.DidStartWith = msg;
			if (serverResponse != null)
			{
				if (serverResponse.ExceptionThrown)
				{
					this.ApplyServerError(upgradeInfoEx, serverResponse);
				}
				else
				{
					this.ApplyMessages(upgradeInfoEx, serverResponse);
					this.ApplySubscriptionStatus(upgradeInfoEx, serverResponse);
					this.ApplyLicense(upgradeInfoEx, serverResponse);
					if (serverResponse.Action == UpdateAction.Register)
					{
						upgradeInfoEx.RequireRegistration = true;
					}
					else if (serverResponse.Action == UpdateAction.Continue || serverResponse.Action == UpdateAction.Stop)
					{
						this.ApplyAction(upgradeInfoEx, serverResponse);
					}
				}
			}
			else
			{
				upgradeInfoEx.Error = new InvalidOperationException(ResourceStrings.NullResponseMessage());
			}
			if (serverResponse != null)
			{
				CommonResources.Application_Mode = serverResponse.Mode;
			}
			return upgradeInfoEx;
		}

		private void ApplyServerError(UpgradeInfoEx upgradeInfo, ServerResponse serverResponse)
		{
			upgradeInfo.Error = new InvalidOperationException(ResourceStrings.NullResponseMessage());
			upgradeInfo.SubscriptionStatus = ResourceStrings.ResourceText17();
			Logger.WriteLine("Serious error on server side: \r\n" + serverResponse.Message);
		}

		private void ApplyAction(UpgradeInfoEx upgradeInfo, ServerResponse serverResponse)
		{
			// Both flags come from one Action value, so they are never both true.
			upgradeInfo.Continue = (serverResponse.Action == UpdateAction.Continue);
			upgradeInfo.Stop = (serverResponse.Action == UpdateAction.Stop);
			// A bundle takes precedence. The service-upgrade URL is only used when no bundle is
			// present.
			if (serverResponse.Bundle != null)
			{
				UpdateClientService.ApplyBundle(upgradeInfo, serverResponse);
			}
			else if (serverResponse.AllowSRUpdate)
			{
				upgradeInfo.RequireServiceUpgrade = true;
				upgradeInfo.SRUrl = serverResponse.SrConfigurationUrl;
			}
		}

		private static void ApplyBundle(UpgradeInfoEx upgradeInfo, ServerResponse serverResponse)
		{
			upgradeInfo.RequireFullUpgrade = true;
			upgradeInfo.UpgradeInfo = new UpgradeData();
			upgradeInfo.UpgradeInfo.Description = serverResponse.Bundle.Description;
			upgradeInfo.UpgradeInfo.DownloadURL = serverResponse.Bundle.DownloadURL;
			upgradeInfo.UpgradeInfo.FileName = serverResponse.Bundle.PackageName;
			upgradeInfo.UpgradeInfo.FileSize = serverResponse.Bundle.PackageSize;
			upgradeInfo.UpgradeInfo.VersionInfo = serverResponse.Bundle.Version;
		}

		/// <summary>
		/// License is copied only when the server reports a change; otherwise it keeps its default
		/// value.
		/// </summary>
		private void ApplyLicense(UpgradeInfoEx upgradeInfo, ServerResponse serverResponse)
		{
			upgradeInfo.RequireLicenseUpdate = serverResponse.LicenseChanged;
			if (upgradeInfo.RequireLicenseUpdate)
			{
				upgradeInfo.License = serverResponse.License;
			}
		}

		/// <summary>
		/// Example: Message "A" and StatusChangedMessage "B" give "B", a blank line, then "A", with
		/// ShowMessage true. Message alone sets the text but does not set ShowMessage.
		/// </summary>
		private void ApplyMessages(UpgradeInfoEx upgradeInfo, ServerResponse serverResponse)
		{
			if (!string.IsNullOrEmpty(serverResponse.Message))
			{
				upgradeInfo.ServerMessage = serverResponse.Message;
			}
			if (!string.IsNullOrEmpty(serverResponse.StatusChangedMessage))
			{
				upgradeInfo.ShowMessage = true;
				if (!string.IsNullOrEmpty(upgradeInfo.ServerMessage))
				{
					upgradeInfo.ServerMessage = serverResponse.StatusChangedMessage + Environment.NewLine + Environment.NewLine + upgradeInfo.ServerMessage;
					return;
				}
				upgradeInfo.ServerMessage = serverResponse.StatusChangedMessage;
			}
		}

		/// <summary>
		/// An empty or null status leaves the existing SubscriptionStatus unchanged.
		/// </summary>
		private void ApplySubscriptionStatus(UpgradeInfoEx upgradeInfo, ServerResponse serverResponse)
		{
			if (!string.IsNullOrEmpty(serverResponse.SubscriptionStatus))
			{
				upgradeInfo.SubscriptionStatus = serverResponse.SubscriptionStatus;
			}
		}

		/// <summary>
		/// Copies each customer field one by one into a new CustomerInfo, the type that
		/// UploadRegistrationInfo takes.
		/// </summary>
		private CustomerInfo ToCustomerInfo(UpgradeInfoEx info)
		{
			CustomerInfo customerInfo = new CustomerInfo();
			customerInfo.Address1 = info.CustomerInfo.Address1;
			customerInfo.Address2 = info.CustomerInfo.Address2;
			customerInfo.City = info.CustomerInfo.City;
			customerInfo.Country = info.CustomerInfo.Country;
			customerInfo.DistributorCode = info.CustomerInfo.DistributorCode;
			customerInfo.Email = info.CustomerInfo.Email;
			customerInfo.FaxNumber = info.CustomerInfo.FaxNumber;
			customerInfo.FirstName = info.CustomerInfo.FirstName;
			customerInfo.LastName = info.CustomerInfo.LastName;
			customerInfo.PhoneNumber = info.CustomerInfo.PhoneNumber;
			customerInfo.PostalCode = info.CustomerInfo.PostalCode;
			customerInfo.ProvinceStateRegion = info.CustomerInfo.ProvinceStateRegion;
			customerInfo.ShopName = info.CustomerInfo.ShopName;
			return customerInfo;
		}

		private TALTANORSubscriptionProxy proxy;

		private string applicationName;

		private string version;

		private string registrationData;

		private string applicationGuid;

		private string serverUrl;
	}
}

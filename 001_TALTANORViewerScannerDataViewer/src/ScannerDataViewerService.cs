/*
 * Registers a file viewer for a fixed list of scanner file extensions and passes each requested
 * file to ScannerViewer, which starts an external program. The class is both the provider and the
 * service: GetService and SupportedServices both answer only for IFileViewerService and return
 * this same instance. The only state is the static extension list and the supported-service list
 * filled in the constructor.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using DortaTro.XtFramework;

using TALTANOR.Viewer.Interface;

namespace TALTANOR.Viewer.ScannerDataViewer
{
    /// <summary>
    /// Service to display scan information in the ScannerDataViewer module.
    /// </summary>
    public class ScannerDataViewerService : IFileViewerService, IXtServiceProvider, IServiceProvider, IDisposable
    {
        #region Private Data

        // list of supported file extensions
        private static string[] m_supported_File_Extensions = new String[] { "SCM", "SCP", "SCS", "SPM", "PIDS", "LCM" };

        // private list of supported service types
        private List<Type> m_supportedServices;

        #endregion

        // ctor 
        public ScannerDataViewerService()
        {
            // initialize supported services
            m_supportedServices = new List<Type>(1);
            // This is the only entry, matching the single type GetService answers for.
            m_supportedServices.Add(typeof(IFileViewerService));
        }
        
        #region IFileViewerService Members

        public ReadOnlyCollection<string> SupportedFileExtensions
        {
            // A new list is built on each call, so callers can never change the static array;
            // entries are upper-case and have no leading dot.
            get { return new List<string>(m_supported_File_Extensions).AsReadOnly(); }
        }

        public void ShowFile(string filePath)
        {
           
            // Returns as soon as the external program is started, without waiting; ScannerViewer
            // shows its own errors, so nothing is thrown here.
            new ScannerViewer().Show(filePath);

        }

        #endregion

        #region IXtServiceProvider Members

        public void Initialize(IXtServiceBroker broker)
        {
            /// No other services are needed.
        }

        /// <summary>
        /// friendly name
        /// </summary>
        public string Name
        {
            get { return "ScannerDataViewerServiceProvider"; }
        }

        public ReadOnlyCollection<Type> RequiredServices
        {
            // Empty because Initialize uses nothing from the broker.
            get { return new List<Type>(0).AsReadOnly(); } // none
        }

        public ReadOnlyCollection<Type> SupportedServices
        {
            get { return m_supportedServices.AsReadOnly(); }
        }

        #endregion

        #region IServiceProvider Members

        public object GetService(Type serviceType)
        {
            // Any other type, including IXtServiceProvider, gets null.
            if (serviceType == typeof(IFileViewerService))
                return this;
            else
                return null;
        }

        #endregion

        #region IDisposable Members

        public void Dispose()
        {
            // no resources to dispose
        }

        #endregion 

    }
}

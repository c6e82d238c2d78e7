// Example host: does the viewer host's part for the scanner-data plug-in and shows the file named
// on the command line through it.
using System;
using TALTANOR.Viewer.Interface;
using TALTANOR.Viewer.ScannerDataViewer;

namespace ViewerHost
{
    internal static class Program
    {
        private static void Main(string[] args)
        {
            ScannerDataViewerService provider = new ScannerDataViewerService();
            provider.Initialize(null);
            Console.WriteLine("Service: " + provider.Name);
            Console.WriteLine("Supported services: " + string.Join(", ", provider.SupportedServices));
            Console.WriteLine("Supported extensions: " + string.Join(", ", provider.SupportedFileExtensions));
            IFileViewerService viewer = (IFileViewerService)provider.GetService(typeof(IFileViewerService));
            viewer.ShowFile(args[0]);
        }
    }
}

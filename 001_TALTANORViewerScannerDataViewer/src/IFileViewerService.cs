using System.Collections.ObjectModel;

namespace TALTANOR.Viewer.Interface
{
    /// <summary>
    /// A service that shows saved files of the extensions it lists (without the leading dot).
    /// </summary>
    public interface IFileViewerService
    {
        ReadOnlyCollection<string> SupportedFileExtensions { get; }

        void ShowFile(string filePath);
    }
}

using System;
using System.IO;

namespace Tests
{
    /// <summary>
    /// A new folder under the temp path, deleted with its files on Dispose.
    /// </summary>
    internal sealed class TempFolder : IDisposable
    {
        internal string Path { get; } = System.IO.Path.Combine(System.IO.Path.GetTempPath(), Guid.NewGuid().ToString("N"));

        internal TempFolder()
        {
            Directory.CreateDirectory(Path);
        }

        internal string File(string name, byte[] content)
        {
            string path = System.IO.Path.Combine(Path, name);
            System.IO.File.WriteAllBytes(path, content);
            return path;
        }

        public void Dispose()
        {
            Directory.Delete(Path, true);
        }
    }
}

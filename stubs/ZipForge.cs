// Stand-in for the commercial ComponentAce ZipForge library (only the members 003's DeviceSettings
// calls). The password-protected zip work is handed on to SharpZipLib.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using ICSharpCode.SharpZipLib.Zip;

namespace ComponentAce.Compression.ZipForge
{
    public class ZipForge : IDisposable
    {
        private FileMode mode;
        private ZipFile archive;
        private readonly List<string> added = new List<string>();

        public string FileName { get; set; }
        public string BaseDir { get; set; }
        public string Password { get; set; }

        /// <summary>
        /// Create starts a new archive, written at CloseArchive; Open reads an existing one.
        /// </summary>
        public void OpenArchive(FileMode fileMode)
        {
            mode = fileMode;
            added.Clear();
            if (fileMode != FileMode.Create)
            {
                archive = new ZipFile(FileName);
            }
        }

        /// <summary>
        /// Unlike the ZipForge library, which expands wildcard masks, this stub stores the mask as
        /// given, and CloseArchive opens it as one file path only for an archive opened with
        /// FileMode.Create. The entry name is that path minus BaseDir, or just the file name when
        /// the path lies outside BaseDir.
        /// </summary>
        public void AddFiles(string fileMask)
        {
            added.Add(fileMask);
        }

        /// <summary>
        /// Extracts the entries whose names match the wildcard mask into BaseDir.
        /// </summary>
        public void ExtractFiles(string fileMask)
        {
            var pattern = new Regex("^" + Regex.Escape(fileMask).Replace(@"\*", ".*").Replace(@"\?", ".") + "$", RegexOptions.IgnoreCase);
            archive.Password = Password;
            foreach (ZipEntry entry in archive)
            {
                if (!entry.IsFile || !pattern.IsMatch(Path.GetFileName(entry.Name)))
                {
                    continue;
                }
                string target = Path.Combine(BaseDir, entry.Name);
                Directory.CreateDirectory(Path.GetDirectoryName(target));
                using (Stream input = archive.GetInputStream(entry))
                using (FileStream output = File.Create(target))
                {
                    input.CopyTo(output);
                }
            }
        }

        public void CloseArchive()
        {
            if (archive != null)
            {
                archive.Close();
                archive = null;
            }
            if (mode != FileMode.Create)
            {
                return;
            }
            using (var zip = new ZipOutputStream(File.Create(FileName)))
            {
                zip.Password = Password;
                foreach (string path in added)
                {
                    string name = BaseDir != null && path.StartsWith(BaseDir) ? path.Substring(BaseDir.Length).TrimStart('/', '\\') : Path.GetFileName(path);
                    zip.PutNextEntry(new ZipEntry(ZipEntry.CleanName(name)));
                    using (FileStream input = File.OpenRead(path))
                    {
                        input.CopyTo(zip);
                    }
                    zip.CloseEntry();
                }
            }
            added.Clear();
        }

        public void Dispose()
        {
            if (archive != null)
            {
                archive.Close();
                archive = null;
            }
        }
    }
}

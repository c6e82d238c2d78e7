/*
 * Runs small command scripts read from one of two list files in the base directory, chosen by
 * ScriptKind. ReadScriptLines filters the lines. RunScript puts the drive letter in and sends each
 * line, by its leading verb, to the directory, copy or attribute handler, and these use the
 * wildcard and recursive-delete helpers. Attributes are reset to Normal before overwriting or
 * deleting, so read-only files do not block the operation. An exception escaping from the copy or
 * attribute handler ends the run for every later line.
 */
namespace FileScripting
{
    using System;
    using System.Collections.Generic;
    using System.IO;

    internal partial class FileScriptRunner
    {
        private string baseDirectory;

        public FileScriptRunner(string basePath)
        {
            baseDirectory = basePath;
        }
        
        /// <summary>
        /// Returns the kept lines, or an empty list when the kind has no file name (the empty path
        /// fails File.Exists) or when the file is missing.
        /// </summary>
        private List<string> ReadScriptLines(ScriptKind kind)
        {
            string path = "";
            List<string> lines;
            switch (kind)
            {
                case ScriptKind.执行前:
                    path = Path.Combine(baseDirectory, "SyncManager.mylist");
                    break;
                case ScriptKind.执行後:
                    path = Path.Combine(baseDirectory, "SyncManager.the.rest");
                    break;
            }
            lines = new List<string>();
            if (!File.Exists(path))
            {
                return lines;
            }
            TextReader tr = new StreamReader(path);
            // Reading stops at the first line shorter than five characters, so a blank line ends
            // the script. Lines starting with an apostrophe, and lines starting with DEL in any
            // case, are dropped.
            while (true)
            {
                string text = tr.ReadLine();
                if (text == null || text.Length < 5)
                    break;
                if (text[0] == '\'')
                    continue;
                if (text.ToUpper().StartsWith("DEL"))
                    continue;
                lines.Add(text);
            }
            tr.Close();
            return lines;
        }
        
        /// <summary>
        /// Unlike ReadScriptLines, an unknown kind returns false without testing any path.
        /// </summary>
        public bool ScriptExists(ScriptKind kind)
        {
            string path = "";
            switch (kind)
            {
                case ScriptKind.执行前:
                    path = Path.Combine(baseDirectory, "SyncManager.mylist");
                    break;
                case ScriptKind.执行後:
                    path = Path.Combine(baseDirectory, "SyncManager.the.rest");
                    break;
                default:
                    return false;
            }
            return File.Exists(path);
        }
        
        public void RunScript(ScriptKind kind, string drive)
        {
            List<string> lines = ReadScriptLines(kind);
            if (lines.Count == 0)
            {
                return;
            }
            // The try wraps the whole loop, so one exception skips every later line, such as the
            // one thrown by a copy line with too few words.
            try
            {
                string command;
                foreach (var text in lines)
                {
                    // Each '@' becomes the drive's first character: with drive "E:\", "COPY
                    // @:\a.txt @:\b" becomes "COPY E:\a.txt E:\b".
                    command = text.Replace('@', drive[0]);
                    // Verbs are tested by prefix in this order, so MKDIR, MD and MK all reach the
                    // directory handler. Lines matching none of the tests are ignored.
                    if (command.ToUpper().StartsWith("MKDIR") ||
                        command.ToUpper().StartsWith("MD") ||
                        command.ToUpper().StartsWith("MK"))
                    {
                        ExecuteDirectoryCommand(command);
                    }
                    else if (command.ToUpper().StartsWith("COPY") ||
                        command.ToUpper().StartsWith("CP"))
                    {
                        ExecuteCopyCommand(command);
                    }
                    else if (command.ToUpper().StartsWith("ATTRIB"))
                    {
                        ExecuteAttribCommand(command);
                    }
                }
            }
            catch (Exception ex)
            {
                var message = ex.Message;
            }
        }
        
        /// <summary>
        /// The first word is the verb, and the trimmed rest of the line is the path, so the path
        /// may contain spaces. Every exception is swallowed, so a failure here does not stop
        /// RunScript.
        /// </summary>
        private void ExecuteDirectoryCommand(string line)
        {
            string[] tokens = line.Split(new char[] { ' ' });
            string verb = tokens[0].ToUpper();
            string data = line.Remove(0, tokens[0].Length);
            data = data.Trim();

            try
            {
                if (verb.StartsWith("DEL"))
                {
                    if (data.Contains("*") || data.Contains("?"))
                    {
                        DeleteMatchingFiles(data);
                    }
                    else if (File.Exists(data) || Directory.Exists(data))
                    {
                        if (File.Exists(data))
                        {
                            File.SetAttributes(data, FileAttributes.Normal);
                            File.Delete(data);
                        }
                        else
                        {
                            DirectoryInfo dirInfo = new DirectoryInfo(data);

                            DeleteDirectoryFiles(dirInfo);
                            Directory.Delete(data, true);
                        }
                    }
                }
                else if (verb.StartsWith("MD") || 
                        verb.StartsWith("MK"))
                {
                    // MKDIR arrives here because it starts with MK, and an existing directory is
                    // left as it is.
                    if (!Directory.Exists(data))
                    {
                        Directory.CreateDirectory(data);
                    }
                }
            }
            catch
            {

            }
        }
        
        /// <summary>
        /// Source and target are the second and third space-separated words, so paths cannot
        /// contain spaces, and a shorter line throws out to RunScript. Single-file COPY copies and
        /// CP moves, and both give the target the source's attributes.
        /// </summary>
        private void ExecuteCopyCommand(string line)
        {
            string[] tokens = line.Split(new char[] { ' ' });
            string SrcFilePath = tokens[1];
            string DestFilePath = tokens[2];

            // The verb must be exactly COPY or CP, in any case; other words that passed
            // RunScript's prefix test do nothing.
            switch (tokens[0].ToUpper())
            {
                case "COPY":
                    // Only a * selects wildcard copying; a name with just ? is taken literally.
                    if (line.Contains("*"))
                    {
                        CopyMatchingFiles(SrcFilePath, DestFilePath);
                    }
                    else if (File.Exists(SrcFilePath))
                    {
                        // The target's attributes are cleared so a read-only target can be
                        // overwritten. The saved source attributes are then put on the copy.
                        FileAttributes attributes = File.GetAttributes(SrcFilePath);
                        if (File.Exists(DestFilePath))
                        {
                            File.SetAttributes(DestFilePath, FileAttributes.Normal);

                        }
                        File.Copy(SrcFilePath, DestFilePath, true);
                        File.SetAttributes(DestFilePath, attributes);
                    }
                    break;
                case "CP":
                    if (File.Exists(SrcFilePath))
                    {
                        FileAttributes attributes = File.GetAttributes(SrcFilePath);

                        // Clearing the source's attributes lets a read-only file be moved. The
                        // original attributes are restored on the moved file.
                        File.SetAttributes(SrcFilePath, FileAttributes.Normal);
                        if (File.Exists(DestFilePath))
                        {
                            File.SetAttributes(DestFilePath, FileAttributes.Normal);
                            File.Delete(DestFilePath);
                        }
                        File.Move(SrcFilePath, DestFilePath);
                        File.SetAttributes(DestFilePath, attributes);
                    }
                    break;
            }
        }
        
        /// <summary>
        /// The target is the second word, so it cannot contain a space, and a line without a target
        /// throws out to RunScript. A bare "ATTRIB path" changes nothing.
        /// </summary>
        private void ExecuteAttribCommand(string line)
        {
            string[] tokens = line.Split(new char[] { ' ' });
            string verb = tokens[0];
            string data = line.Remove(0, tokens[0].Length).Trim();
            int upperBound = tokens.GetUpperBound(0);
            string target = tokens[1];

            if (verb.ToUpper().StartsWith("ATTRIB"))
            {
                if (File.Exists(target) || Directory.Exists(target))
                {
                    if (upperBound > 1)
                    {
                        File.SetAttributes(target, FileAttributes.Normal);
                        // Only +R and +H, in any case, add flags, and the target's attributes are
                        // replaced by exactly these. Example: "ATTRIB C:\a.txt +R +H" sets
                        // ReadOnly | Hidden, while "-R" alone adds none.
                        FileAttributes newAttributes = new FileAttributes();
                        for (int i = 2; i < upperBound + 1; i++)
                        {
                            switch (tokens[i].ToUpper())
                            {
                                case "+R":
                                    newAttributes |= FileAttributes.ReadOnly;
                                    break;
                                case "+H":
                                    newAttributes |= FileAttributes.Hidden;
                                    break;
                            }
                        }
                        File.SetAttributes(target, newAttributes);
                    }
                }
            }
        }
        
        /// <summary>
        /// For "C:\temp\*.log" the folder is "C:\temp" and the pattern is "*.log". Matching files
        /// in that folder only, not in subfolders, are cleared and deleted, and errors are
        /// swallowed.
        /// </summary>
        private void DeleteMatchingFiles(string line)
        {
            try
            {
                string directory = Path.GetDirectoryName(line);
                string pattern = line.Remove(0, directory.Length + 1);

                DirectoryInfo dirInfo = new DirectoryInfo(directory);
                FileInfo[] files = dirInfo.GetFiles(pattern);

                foreach (var file in files)
                {
                    if (File.Exists(file.FullName))
                    {
                        File.SetAttributes(file.FullName, FileAttributes.Normal);
                        File.Delete(file.FullName);
                    }
                }
            }
            catch { }
        }
        
        /// <summary>
        /// Copies each file of the source folder whose name matches the pattern, tested with
        /// WildcardRegex ignoring case, into the folder DestFile under the same name. An error ends
        /// the loop silently.
        /// </summary>
        private void CopyMatchingFiles(string SrcFilePath, string DestFile)
        {
            try
            {
                string directory = Path.GetDirectoryName(SrcFilePath);
                string pattern = SrcFilePath.Remove(0, directory.Length + 1);

                DirectoryInfo dirInfo = new DirectoryInfo(directory);
                FileInfo[] files = dirInfo.GetFiles();
                WildcardMatching.WildcardRegex regex = new WildcardMatching.WildcardRegex(pattern,
                    System.Text.RegularExpressions.RegexOptions.IgnoreCase);

                foreach (var file in files)
                {
                    if (regex.IsMatch(file.Name))
                    {
                        string fileTargetPath = Path.Combine(DestFile, file.Name);
                        if (File.Exists(fileTargetPath))
                        {
                            File.SetAttributes(fileTargetPath, FileAttributes.Normal);
                        }
                        if (File.Exists(file.FullName))
                        {
                            File.Copy(file.FullName, fileTargetPath, true);
                        }
                    }
                }
            }
            catch { }
        }
        
        /// <summary>
        /// The directories themselves are removed inside EnumerateFilesRecursive as the enumeration
        /// moves on.
        /// </summary>
        private void DeleteDirectoryFiles(DirectoryInfo dirInfo)
        {
            foreach (var file in EnumerateFilesRecursive(dirInfo, "*.*"))
            {
                File.SetAttributes(file.FullName, FileAttributes.Normal);
                File.Delete(file.FullName);
            }
        }
        
        /// <summary>
        /// Yields subdirectory files depth first, then the folder's own files. The Directory.Delete
        /// at the end runs only when the caller asks for the item after the last file. By then the
        /// caller has deleted those files, so each folder, dirInfo included, is removed once empty.
        /// </summary>
        private IEnumerable<FileInfo> EnumerateFilesRecursive(DirectoryInfo dirInfo, string searchPattern)
        {
            foreach (DirectoryInfo subDirInfo in dirInfo.GetDirectories())
            {
                foreach (FileInfo file in EnumerateFilesRecursive(subDirInfo, searchPattern))
                {
                    yield return file;
                }
            }

            foreach (FileInfo file in dirInfo.GetFiles(searchPattern))
            {
                yield return file;
            }
            Directory.Delete(dirInfo.FullName);
        }
    }
}

/*
 * Keeps the recent-file list in memory and mirrors it in a text file. The constructor loads the
 * saved lines, and InsertFile and RemoveFile edit the list. Each real change goes through Changed,
 * which rewrites the whole file and raises RecentFilesChanged.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.IO;
using System.Linq;
using ZALRIVO.App.Infrastructure.Interfaces;
using ZALRIVO.App.Infrastructure.Utils;

namespace ZALRIVO.App.Infrastructure.Services
{
    /// <summary>
    /// Recently used files, most recent first, without duplicates, kept in RecentFiles.txt under
    /// Pathname.Appdata.
    /// </summary>
    [Export(typeof(IMruManager))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class MruManager : IMruManager
    {
        private const int MaxFiles = 10;
        private readonly List<string> files;

        public MruManager()
        {
            // Empty lines in the file are skipped; duplicates already in the file are kept until
            // InsertFile or RemoveFile removes them.
            files = File.Exists(FileName) ? File.ReadAllLines(FileName).Where(line => line.Length > 0).ToList() : new List<string>();
        }

        public event EventHandler<ResentFilesEventArgs> RecentFilesChanged;

        private static string FileName
        {
            get { return Path.Combine(Pathname.Appdata, "RecentFiles.txt"); }
        }

        public List<ProjectFile> RecentFiles(int max)
        {
            // Returns fewer than max items when the list is shorter, and builds new ProjectFile
            // objects on each call.
            return files.Take(max).Select(file => new ProjectFile(file)).ToList();
        }

        public void InsertFile(string filepath)
        {
            // A configuration opened from a plain .xml has no file name yet: nothing to list.
            if (string.IsNullOrEmpty(filepath)) return;
            // The match ignores case, so "C:\A.x" and "c:\a.x" count as one entry, and the newly
            // given spelling replaces the old one at the front.
            files.RemoveAll(file => string.Equals(file, filepath, StringComparison.OrdinalIgnoreCase));
            files.Insert(0, filepath);
            // For example, with 10 entries a new path makes 11, and RemoveRange(10, 1) drops the
            // oldest.
            if (files.Count > MaxFiles)
            {
                files.RemoveRange(MaxFiles, files.Count - MaxFiles);
            }

            Changed();
        }

        public void RemoveFile(string filepath)
        {
            // RemoveAll returns how many entries matched, so a path not in the list causes no
            // write and no event.
            if (files.RemoveAll(file => string.Equals(file, filepath, StringComparison.OrdinalIgnoreCase)) > 0)
            {
                Changed();
            }
        }

        private void Changed()
        {
            File.WriteAllLines(FileName, files);
            var handler = RecentFilesChanged;
            if (handler != null)
            {
                handler(this, new ResentFilesEventArgs());
            }
        }
    }
}

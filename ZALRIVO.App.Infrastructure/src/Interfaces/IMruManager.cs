/*
 * Declares a recent-files list kept by file path, read back as ProjectFile entries given an int
 * limit, with a change event.
 */
using System;
using System.Collections.Generic;

namespace ZALRIVO.App.Infrastructure.Interfaces
{
    public interface IMruManager
    {
        List<ProjectFile> RecentFiles(int max);
        void InsertFile(string filepath);
        void RemoveFile(string filepath);
        event EventHandler<ResentFilesEventArgs> RecentFilesChanged;
    }
}

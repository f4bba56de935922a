using System;

namespace ZALRIVO.App.Infrastructure.Interfaces
{
    /// <summary>
    /// A recently used project file.
    /// </summary>
    public class ProjectFile
    {
        public ProjectFile(string path)
        {
            Path = path;
        }

        public string Path { get; private set; }

        public override string ToString()
        {
            return Path;
        }
    }

    /// <summary>
    /// Raised when the list of recent files has changed.
    /// </summary>
    public class ResentFilesEventArgs : EventArgs
    {
    }
}

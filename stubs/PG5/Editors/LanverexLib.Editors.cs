/*
 * Stand-in for the maker's library ElveRo.PG5.LanverexLib (not to be had): the path helpers the
 * property editors call. Paths are accepted with either separator ('\\' or '/').
 */
using System;
using System.IO;
using System.Text;

namespace ElveRo.PG5
{
    public static partial class LanverexLib
    {
        /// <summary>The folder where projects are kept by default (in the user's documents).</summary>
        public static string GetLanverexPG5ProjectsDirectory()
        {
            string docs = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            if (string.IsNullOrEmpty(docs)) docs = Path.GetTempPath();
            return Path.Combine(docs, "PG5 Projects");
        }

        /// <summary>Full path of <paramref name="path"/>, relative to <paramref name="directory"/> unless rooted.</summary>
        public static string GetFullPath(string directory, string path)
        {
            path = Normalize(path);
            if (!Path.IsPathRooted(path) && !string.IsNullOrEmpty(directory))
                path = Path.Combine(Normalize(directory), path);
            return Path.GetFullPath(path);
        }

        /// <summary>Path of <paramref name="fullPath"/> relative to <paramref name="directory"/>.</summary>
        public static string GetRelativePath(string directory, string fullPath)
        {
            if (string.IsNullOrEmpty(directory)) return Normalize(fullPath);
            char sep = Path.DirectorySeparatorChar;
            string[] from = Path.GetFullPath(Normalize(directory)).TrimEnd(sep).Split(sep);
            string[] to = Path.GetFullPath(Normalize(fullPath)).Split(sep);
            StringComparison cmp = sep == '\\' ? StringComparison.OrdinalIgnoreCase : StringComparison.Ordinal;
            int common = 0;
            while (common < from.Length && common < to.Length && string.Equals(from[common], to[common], cmp)) common++;
            if (common == 0) return Path.GetFullPath(Normalize(fullPath));
            StringBuilder sb = new StringBuilder();
            for (int i = common; i < from.Length; i++) sb.Append("..").Append(sep);
            sb.Append(string.Join(sep.ToString(), to, common, to.Length - common));
            return sb.ToString();
        }

        /// <summary>The folder holding <paramref name="path"/>.</summary>
        public static string GetParentDir(string path)
        {
            return Path.GetDirectoryName(Normalize(path).TrimEnd(Path.DirectorySeparatorChar));
        }

        /// <summary><paramref name="path"/> with its extension replaced by <paramref name="extension"/>.</summary>
        public static string ChangeFileExtension(string path, string extension)
        {
            return Path.ChangeExtension(Normalize(path), extension);
        }

        private static string Normalize(string path)
        {
            return (path ?? string.Empty).Replace('\\', Path.DirectorySeparatorChar).Replace('/', Path.DirectorySeparatorChar);
        }
    }
}

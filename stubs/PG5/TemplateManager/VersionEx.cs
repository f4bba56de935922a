/*
 * Stand-in for the maker's VersionEx (ElveRo.PG5, not to be had): a "major.minor" version of the
 * template data, as asked for by LanverexLib.GetTemplateVersion and checked by LoadIndex.
 */
using System;

namespace ElveRo.PG5
{
    public class VersionEx : IEquatable<VersionEx>
    {
        public VersionEx(int major, int minor)
        {
            Major = major;
            Minor = minor;
        }

        public int Major { get; private set; }

        public int Minor { get; private set; }

        /// <summary>Reads "major.minor"; null when the text is not such a version.</summary>
        public static VersionEx Parse(string text)
        {
            var parts = (text ?? string.Empty).Split('.');
            int major, minor;
            if (parts.Length != 2 || !int.TryParse(parts[0], out major) || !int.TryParse(parts[1], out minor))
                return null;
            return new VersionEx(major, minor);
        }

        public bool Equals(VersionEx other)
        {
            return other != null && other.Major == Major && other.Minor == Minor;
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as VersionEx);
        }

        public override int GetHashCode()
        {
            return Major * 1000 + Minor;
        }

        public override string ToString()
        {
            return Major + "." + Minor;
        }
    }
}

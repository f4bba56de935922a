using System.Linq;
using System.Text.RegularExpressions;

namespace ZALRIVO.WiringCheck.DeviceModel
{
    /// <summary>
    ///     Splits an object name into its type: dot-separated parts, lower case, without a leading category part
    ///     (one without digits, e.g. "module") and without trailing version parts (e.g. "v2", "1_0"). So
    ///     "module.pcd2e110.v1" and "PCD2.E110" both have the type "pcd2e110".
    /// </summary>
    public class PcdName
    {
        private static readonly Regex VersionPart = new Regex(@"^v?\d+([_-]\d+)*$");

        public PcdName(string name)
        {
            FullName = name;

            var parts = (name ?? string.Empty).ToLowerInvariant().Split('.').ToList();
            if (parts.Count > 1 && !parts[0].Any(char.IsDigit))
            {
                parts.RemoveAt(0);
            }

            while (parts.Count > 1 && VersionPart.IsMatch(parts[parts.Count - 1]))
            {
                parts.RemoveAt(parts.Count - 1);
            }

            Type = string.Concat(parts);
        }

        public string FullName { get; private set; }

        public string Type { get; private set; }
    }
}

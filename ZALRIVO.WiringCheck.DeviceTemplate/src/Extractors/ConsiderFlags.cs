using System;

namespace ZALRIVO.WiringCheck.DeviceTemplate.Extractors
{
    /// <summary>
    /// Used to decide whether hidden or non-hidden properties are parsed.
    /// </summary>
    [Flags]
    public enum ConsiderFlags
    {
        NonHidden = 1,
        Hidden = 2,
    }
}

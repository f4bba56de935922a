/*
 * String keys for the two Prism regions, shared so region names match.
 */
namespace ZALRIVO.WiringCheck.Infrastructure
{
    public static class RegionNames
    {
        public const string NavigationRegion = "NavigationRegion";
        public const string DetailRegion = "DetailRegion";
    }
}

/*
 * Gives the application's region names as constants, so registering and looking up a region use
 * one spelling.
 */
namespace ZALRIVO.App.Infrastructure
{
    public static class RegionNames
    {
        public const string PopupRegion = "PopupRegion";

        public const string MainToolBarRegion = "MainToolBarRegion";
        public const string MainRegion = "MainRegion";
        public const string AppRegion = "AppRegion";
    }
}

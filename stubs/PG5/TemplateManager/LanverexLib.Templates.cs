/*
 * Stand-in for the maker's library ElveRo.PG5.LanverexLib (not to be had): the template version this
 * library reads (the structure and content versions the template files must carry).
 */
namespace ElveRo.PG5
{
    public static partial class LanverexLib
    {
        public static void GetTemplateVersion(out VersionEx structVersion, out VersionEx contentVersion)
        {
            structVersion = new VersionEx(1, 0);
            contentVersion = new VersionEx(1, 0);
        }
    }
}

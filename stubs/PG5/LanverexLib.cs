/*
 * Stand-in for the maker's library ElveRo.PG5.LanverexLib (not to be had): a static helper class.
 * Its members are split over partial files, one per area of the program that calls them.
 */
namespace ElveRo.PG5
{
    public static partial class LanverexLib
    {
    }
}

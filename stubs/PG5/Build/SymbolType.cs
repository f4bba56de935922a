/*
 * Stand-in for the maker's library ElveRo.PG5.SymbolDefinitionBuilder (not to be had): the media types.
 */
namespace ElveRo.PG5.SymbolDefinitionBuilder
{
    public enum SymbolType
    {
        Flag,
        Register
    }
}

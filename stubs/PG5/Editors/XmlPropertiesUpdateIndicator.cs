/*
 * Stand-in for the maker's library ElveRo.PG5.XmlPropertyGrid (not to be had): the flag a property
 * editor sets when it changed other properties of the XML property node.
 */
namespace ElveRo.PG5.XmlPropertyGrid
{
    public class XmlPropertiesUpdateIndicator
    {
        public bool PropertyUpdated { get; set; }
    }
}

/*
 * Contravariant contract with one action that takes a source object and a destination object.
 */
namespace ZALRIVO.WiringCheck.Infrastructure.Interfaces
{
    public interface IExtractor<in TFrom, in TTo>
    {
        void Extract(TFrom from, TTo to);
    }
}

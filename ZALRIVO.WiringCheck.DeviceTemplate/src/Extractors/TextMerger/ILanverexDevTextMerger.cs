namespace ZALRIVO.WiringCheck.DeviceTemplate.Extractors.TextMerger
{
    /// <summary>
    /// This interface must be implemented by a class which merges xml for the lanverex dev.xml and the 
    /// value from object template.
    /// </summary>
    public interface ILanverexDevTextMerger
    {
        bool RequireLanverexDevWrite { get; }

        void Merge(ref string lanverexDevText, ref string modelText);
    }
}

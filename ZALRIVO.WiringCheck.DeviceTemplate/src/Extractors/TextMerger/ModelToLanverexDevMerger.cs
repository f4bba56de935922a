namespace ZALRIVO.WiringCheck.DeviceTemplate.Extractors.TextMerger
{
    /// <summary>
    /// This merger takes the xml text from the model and writes it to saiadev document.
    /// </summary>
    public class ModelToLanverexDevMerger : ILanverexDevTextMerger
    {
        public bool RequireLanverexDevWrite
        {
            get { return true; }
        }

        public void Merge(ref string lanverexDevText, ref string modelText)
        {
            lanverexDevText = string.IsNullOrEmpty(modelText) ? lanverexDevText : modelText;
            modelText = lanverexDevText;
        }
    }
}

/*
 * Non-empty lanverex dev text overwrites the model text; null or empty dev text leaves it
 * unchanged. No dev write is requested.
 */
namespace ZALRIVO.WiringCheck.DeviceTemplate.Extractors.TextMerger
{
    public class LanverexDevToModelOverwriteMerger : ILanverexDevTextMerger
    {
        public bool RequireLanverexDevWrite
        {
            get { return false; }
        }

        public void Merge(ref string lanverexDevText, ref string modelText)
        {
            modelText = string.IsNullOrEmpty(lanverexDevText) ? modelText : lanverexDevText;
        }
    }
}

/*
 * Report contract; PdfReport returns the path it actually saved to.
 */
namespace ZALRIVO.WiringCheck.Reporting
{
    internal interface IReport
    {
        #region Public methods

        string CreateReport(string name);

        #endregion
    }
}

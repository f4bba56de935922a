namespace ZALRIVO.App.Infrastructure.Controls.AdornedControl
{
    /// <summary>
    /// How to place the adorner relative to the element
    /// </summary>
    public enum AdornerPlacement
    {
        /// <summary>
        /// Inside the element
        /// </summary>
        Inside,
        /// <summary>
        /// Outside the element
        /// </summary>
        Outside,
    }
}

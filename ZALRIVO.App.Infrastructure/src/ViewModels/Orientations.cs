namespace ZALRIVO.App.Infrastructure.ViewModels
{
    /// <summary>
    /// Toolbar orientations
    /// </summary>
    public enum Orientations
    {
        Portrait,
        Landscape
    }
}

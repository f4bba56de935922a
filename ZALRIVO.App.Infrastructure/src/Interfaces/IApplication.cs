namespace ZALRIVO.App.Infrastructure.Interfaces
{
    /// <summary>
    /// Entry point that an application implements to get initialized
    /// </summary>
    public interface IApplication
    {
        /// <summary>
        /// Initialize the application
        /// </summary>
        void Initialize();
    }
}

namespace ZALRIVO.App.Infrastructure.Interfaces
{
    /// <summary>
    /// Provides object a chance to get notified, when the application is closing
    /// </summary>
    public interface IApplicationClosing
    {
        /// <summary>
        /// Can the exit of the application be cancelled
        /// </summary>
        /// <returns>Return false to cancel application exit</returns>
        bool CanExit();
        /// <summary>
        /// Application exit called
        /// </summary>
        void OnExit();
    }
}

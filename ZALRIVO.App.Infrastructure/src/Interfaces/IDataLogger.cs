/*
 * Declares a message logger whose entries are exposed as a change-notifying collection.
 */
using System.Collections.ObjectModel;

namespace ZALRIVO.App.Infrastructure.Interfaces
{
    public interface IDataLogger
    {
        ObservableCollection<string> Logs { get; }
        void Add(string message);
        void AddFormat(string fmt, params object[] args);
    }
}

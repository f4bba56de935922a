/*
 * Declares showing help contents or one topic, and choosing the help language.
 */
namespace ZALRIVO.App.Infrastructure.Interfaces
{
    public interface IHelp
    {
        void ShowContents();
        void ShowTopic(string topic);
        void SetLanguage(string language);
    }
}

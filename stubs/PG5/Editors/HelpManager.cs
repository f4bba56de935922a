/*
 * Stand-in for the maker's library ElveRo.PG5.HelpManagement (not to be had): shows a help topic.
 * The topics are sections of the language file ([Help] TPC_...=text); an unknown topic shows its name.
 */
using System.Windows.Forms;
using ElveRo.PG5.LanguageManagement;

namespace ElveRo.PG5.HelpManagement
{
    public class HelpManager
    {
        /// <summary>Shows the text of <paramref name="topic"/> in a message box owned by <paramref name="owner"/>.</summary>
        public void ShowTopic(IWin32Window owner, string topic)
        {
            string text = LanguageManager.Lookup("Help", topic) ?? topic;
            MessageBox.Show(owner, text, topic, MessageBoxButtons.OK, MessageBoxIcon.Information);
        }
    }
}

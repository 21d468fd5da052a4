using System;
using System.IO;
using System.Windows.Forms;

namespace Agilent.TMFramework.Connectivity
{
    /// <summary>
    /// Opens topics of a help file through the platform's help viewer. A missing help file or
    /// viewer is logged.
    /// </summary>
    public class HelpWrapper
    {
        private readonly string m_helpFile;

        public HelpWrapper(string helpFile)
        {
            m_helpFile = helpFile;
        }

        /// <summary>
        /// Show a topic of this wrapper's help file.
        /// </summary>
        public void ShowHelp(Control parent, HelpNavigator navigator, string keyword)
        {
            ShowHelp(parent, m_helpFile, navigator, keyword);
        }

        /// <summary>
        /// Show a topic of the given help file.
        /// </summary>
        public void ShowHelp(Control parent, string helpFile, HelpNavigator navigator, string keyword)
        {
            try
            {
                if (!File.Exists(helpFile))
                {
                    throw new FileNotFoundException("Help file not found", helpFile);
                }
                Help.ShowHelp(parent, helpFile, navigator, keyword);
            }
            catch (Exception e)
            {
                IoLog.Error(string.Format("Cannot show help topic '{0}' of {1}: {2}", keyword, helpFile, e.Message), "HelpWrapper.ShowHelp");
            }
        }
    }
}

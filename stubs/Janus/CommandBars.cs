// Stand-in for Janus.Windows.UI.CommandBars (Janus WinForms controls): UICommandBar is a WinForms ToolStrip whose
// commands are tool-strip buttons, or hosts for a control.
using System.Collections.Generic;
using System.Windows.Forms;

namespace Janus.Windows.UI.CommandBars
{
    public class UICommand : ToolStripButton
    {
        public UICommand()
        {
        }

        public UICommand(string key, string text) : base(text)
        {
            Name = key;
        }

        /// <summary>The control the command hosts, or null for a plain button.</summary>
        public Control Control { get; set; }
    }

    public class UICommandBar : ToolStrip
    {
        /// <summary>The bar's commands, in the order they are shown.</summary>
        public IList<UICommand> Commands
        {
            get
            {
                List<UICommand> commands = new List<UICommand>();
                foreach (ToolStripItem item in Items)
                {
                    if (item is UICommand)
                        commands.Add((UICommand)item);
                }
                return commands;
            }
        }
    }
}

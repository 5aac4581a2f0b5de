// Stand-in for the outside Dundas Charting library (not the library itself), written from this project's callers.
// The chart's commands, context menu and toolbar keep what the code adds; the context menu raises CommandFired.
using System;
using System.Collections.ObjectModel;
using System.Drawing;

namespace Dundas.Charting.WinControl
{
    public class ChartUI
    {
        public Collection<Command> Commands { get; } = new Collection<Command>();
        public ContextMenuUI ContextMenu { get; } = new ContextMenuUI();
        public ToolbarUI Toolbar { get; } = new ToolbarUI();
    }

    // Items hold Command and CommandUIItem objects. Off until the chart turns it on, as the charts' designers do.
    public class ContextMenuUI
    {
        public bool Enabled { get; set; }
        public Collection<object> Items { get; } = new Collection<object>();
    }

    public class ToolbarUI
    {
        public Color BorderColor { get; set; }
        public BorderSkinAttributes BorderSkin { get; } = new BorderSkinAttributes();
        public Collection<object> Items { get; } = new Collection<object>();
    }

    public class BorderSkinAttributes
    {
        public Color FrameBackColor { get; set; }
        public Color FrameBackGradientEndColor { get; set; }
        public Color PageColor { get; set; }
        public BorderSkinStyle SkinStyle { get; set; }
    }

    public class Command
    {
        public int CommandID { get; set; }
        public string Text { get; set; } = "";
        public string Description { get; set; } = "";
        public bool Visible { get; set; } = true;
        public ChartCommandType CommandType { get; set; }
        public Collection<Command> SubCommands { get; } = new Collection<Command>();
    }

    // Names a command by its CommandType name.
    public class CommandUIItem
    {
        public CommandUIItem(string commandName, string unused) { CommandName = commandName; }
        public string CommandName { get; set; }
    }

    public class CommandFiredArgs : EventArgs
    {
        internal CommandFiredArgs(Command command) { Command = command; }
        public Command Command { get; }
    }
}

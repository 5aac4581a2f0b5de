using System.Windows.Forms;
using Framework.Kernel;

namespace Suite.BravoTec.Gui
{
    /// <summary>
    /// The result pad's face: the tool bar of /Suite/BravoTec/SearchResult/ToolBar (cached results,
    /// refresh, close) above the panel that holds the shown result view.
    /// </summary>
    public class SearchResultControl : UserControl
    {
        public Panel panel = new Panel { Dock = DockStyle.Fill };
        readonly ToolStrip toolStrip = ToolbarService.CreateToolbar(null, AddInTree.GetTreeNode("/Suite/BravoTec/SearchResult/ToolBar", false));

        public SearchResultControl()
        {
            Controls.Add(panel);
            Controls.Add(toolStrip);
            SetToolStrip();
        }

        /// <summary>The tool bar's commands work on the shown result, so they are enabled only while one is shown.</summary>
        public void SetToolStrip()
        {
            foreach (ToolStripItem item in toolStrip.Items) item.Enabled = panel.Controls.Count > 0;
        }
    }
}

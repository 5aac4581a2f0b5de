/*
 * Pad that shows one search result view at a time inside a SearchResultControl. The constructor
 * stores the pad in a static field, which Result.Active and SearcherService.Remove reach through
 * Instance.
 */
using System.Windows.Forms;
using Framework.Base.Gui;
using Framework.Kernel;

namespace Suite.BravoTec.Gui
{
    public class SearchResultPad : AbstractPadContent
    {
        SearchResultControl contentPanel = new SearchResultControl();
        private static SearchResultPad instance;

        public static SearchResultPad Instance
        {
            get { return SearchResultPad.instance; }
        }

        public override Control Control
        { 
            get
            {
                return this.contentPanel;
            }

        }

        public SearchResultPad()
		{
			instance = this;
			RedrawContent();
		}

        public override void RedrawContent()
		{
			UpdateToolstripStatus();
		}

        public void AddControl(Control control)
        {
            // A null control is ignored and the current view stays shown.
            if (control != null)
            {
                // Clearing first keeps exactly one view in the panel; SetToolStrip runs after both
                // adding and clearing.
                this.contentPanel.panel.Controls.Clear();
                control.Dock = DockStyle.Fill;
                this.contentPanel.panel.Controls.Add(control);
                this.contentPanel.SetToolStrip();
            }
        }

        public void Clear()
        {
            this.contentPanel.panel.Controls.Clear();
            this.contentPanel.SetToolStrip();
        }

        static void UpdateToolstripStatus()
		{

        }
    }
}

using System.Windows.Forms;

namespace Framework.WinControls
{
    /// <summary>
    /// A borderless window shown where its Location says (as a drop-down under the control that
    /// opened it); it closes as soon as it loses the focus.
    /// </summary>
    public class RibbonPopup : Form
    {
        public RibbonPopup()
        {
            FormBorderStyle = FormBorderStyle.None;
            StartPosition = FormStartPosition.Manual;
            ShowInTaskbar = false;
            TopMost = true;
        }

        protected override void OnDeactivate(System.EventArgs e)
        {
            base.OnDeactivate(e);
            Close();
        }
    }
}

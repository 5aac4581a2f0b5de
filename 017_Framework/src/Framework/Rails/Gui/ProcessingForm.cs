/*
 * A small fixed window with no control box and one centred label, shown while a check runs; its
 * text changes through SetProcessTipInfo.
 */
using System.Drawing;
using System.Windows.Forms;

namespace Framework.Rails.Gui
{
    /// <summary>
    /// 处理中提示窗体：检查运行时显示的提示（BomValidityCheckForm）。
    /// </summary>
    public class ProcessingForm : Form
    {
        private Label lblTipInfo;

        public ProcessingForm()
        {
            this.lblTipInfo = new Label();
            this.lblTipInfo.Dock = DockStyle.Fill;
            this.lblTipInfo.TextAlign = ContentAlignment.MiddleCenter;
            this.ClientSize = new Size(300, 60);
            this.Controls.Add(this.lblTipInfo);
            this.ControlBox = false;
            this.FormBorderStyle = FormBorderStyle.FixedSingle;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "请稍候";
        }

        /// <summary>
        /// 设置提示信息，立即重绘（检查在界面线程上同步运行）。
        /// </summary>
        public void SetProcessTipInfo(string tipInfo)
        {
            this.lblTipInfo.Text = tipInfo;
            // Refresh repaints the label at once, so the new text appears even while the UI thread
            // is busy and not pumping messages.
            this.lblTipInfo.Refresh();
        }
    }
}

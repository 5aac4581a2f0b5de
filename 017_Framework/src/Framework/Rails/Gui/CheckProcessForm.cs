using System;
using System.Windows.Forms;

using Nii.JSON;
using Framework.Kernel;

namespace Framework.Rails.Gui
{
    /// <summary>
    /// 盘点流程: a window of its own holding the list of stock-check runs (the view CheckProcessList) with
    /// the list's tool bar; the list's 退出 closes it.
    /// </summary>
    public class CheckProcessForm : Form
    {
        private CheckProcessList list = new CheckProcessList();

        public CheckProcessForm(string view, JSONObject parameter)
        {
            this.Font = Utility.SystemFont;
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Size = new System.Drawing.Size(800, 560);
            list.Dock = DockStyle.Fill;
            this.Controls.Add(list);
            list.Show(view, parameter);
            this.Text = list.ModelView.optString("caption");
            list.ExitBtnClicked += delegate { this.Close(); };
        }
    }
}

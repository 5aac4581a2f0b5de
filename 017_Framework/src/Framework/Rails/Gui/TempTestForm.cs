/*
 * An empty form with only its title set.
 */
using System.Windows.Forms;

namespace Framework.Rails.Gui
{
    /// <summary>
    /// 测试临时窗体（空窗体）。
    /// </summary>
    public class TempTestForm : Form
    {
        public TempTestForm()
        {
            this.Text = "测试临时窗体";
        }
    }
}

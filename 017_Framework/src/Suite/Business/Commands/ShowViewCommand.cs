/*
 * Opens the view whose name is the Name of the owning ToolStripItem; an owner of any other type
 * throws at the cast.
 */
using System.Windows.Forms;
using Framework.Kernel;

namespace Suite.Business.Commands
{
    /// <summary>
    /// 打开菜单项所指的模型视图：菜单项的id即视图名（报表、图表）。
    /// </summary>
    public class ShowViewCommand : AbstractCommand
    {
        public override void Run()
        {
            Framework.Rails.ViewService.Show(((ToolStripItem)Owner).Name);
        }
    }
}

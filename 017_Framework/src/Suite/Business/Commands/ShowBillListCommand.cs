using Framework.Kernel;
using Framework.Rails;
using Nii.JSON;
using System.Windows.Forms;

namespace Suite.Business.Commands
{
    /// <summary>
    /// Opens the bill journal its menu item is named after ("&lt;billType&gt;List"); the journal's new bills are
    /// of that bill type's view.
    /// </summary>
    public class ShowBillListCommand : AbstractMenuCommand
    {
        public override void Run()
        {
            string list = ((ToolStripItem)Owner).Name;
            ViewService.Show(list, new JSONObject().put("billType", list.Substring(0, list.Length - "List".Length)));
        }
    }
}

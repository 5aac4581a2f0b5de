/*
 * Opens a new form for updating finished product sales prices each run; the command only shows the
 * form and changes no data itself.
 */
using Framework.Kernel;
using Framework.Base.Gui;
using Framework.Rails.Gui;

namespace Suite.Business.Commands
{
    /// <summary>
    /// 更新成品销售价
    /// </summary>
    public class UpdateProductSendCostPriceCommand : AbstractCommand
    {
        public override void Run()
        {
            UpdateProductSendCostForm checkForm = new UpdateProductSendCostForm();
            checkForm.Owner = WorkbenchSingleton.Workbench;
            checkForm.Show(WorkbenchSingleton.MainForm);
        }
    }
}

/*
 * Each run opens a new product cost calculation form, modeless and owned by the workbench, without
 * reusing an open one.
 */
using Framework.Kernel;
using Framework.Base.Gui;
using Framework.Rails.Gui;

namespace Suite.Business.Commands
{
    /// <summary>
    /// 产品成本计算
    /// </summary>
    public class InventoryCostCalculateCommand : AbstractCommand
    {
        public override void Run()
        {
            CalcProductCostForm checkForm = new CalcProductCostForm();
            checkForm.Owner = WorkbenchSingleton.Workbench;
            checkForm.Show(WorkbenchSingleton.MainForm);
        }
    }
}

/*
 * Menu commands that open data-maintenance views in the workbench. Except for
 * CatalogMaintenanceCommand, which always shows a new CatalogViewContent, each command asks
 * ViewService for a visible view by a caption string and brings that window forward if found;
 * otherwise it builds a BaseDataViewContent from an entity name, the same name again, that name
 * with an "_edit" suffix, the same caption and an integer, then shows it. In every such command
 * the lookup string and the fourth constructor argument are the same text, so they must be kept
 * matching when either is edited.
 */
using Framework.Base.Gui;
using Framework.Kernel;
using Framework.Rails.Gui;

namespace Suite.Business.Commands
{
    /// <summary>
    /// Description of CatalogMaintenanceCommand.
    /// </summary>	
    public class CatalogMaintenanceCommand : AbstractCommand
    {
        /// <summary>
        /// No lookup for an existing view, so each run opens another catalog view.
        /// </summary>
        public override void Run()
        {
            CatalogViewContent content = new CatalogViewContent();
            WorkbenchSingleton.Workbench.ShowView(content);
        }
    }
    /// <summary>
    /// Description of ItemDataManageCommand.
    /// </summary>	
    public class ItemDataManageCommand : AbstractCommand
    {
        public override void Run()
        {
            // A non-null result means the view is already open, so its window is focused instead
            // of creating a duplicate.
            Framework.Rails.Gui.BaseDataViewContent content = Framework.Rails.ViewService.GetVisableViewEx("物料");
            if (content != null)
            {
                content.WorkbenchWindow.SelectWindow();
            }
            else
            {
                // Arguments follow the shared pattern: "item" twice, "item_edit", the caption also
                // used in the lookup above, and 4.
                content = new Framework.Rails.Gui.BaseDataViewContent("item", "item", "item_edit", "物料", 4);
                WorkbenchSingleton.Workbench.ShowView(content);
            }
        }
    }
    /// <summary>
    /// Description of DeptDataManageCommand.
    /// </summary>	
    public class DeptDataManageCommand : AbstractCommand
    {
        public override void Run()
        {
            // Same reuse-or-create flow as ItemDataManageCommand, keyed by this command's caption.
            Framework.Rails.Gui.BaseDataViewContent content = Framework.Rails.ViewService.GetVisableViewEx("部门");
            if (content != null)
            {
                content.WorkbenchWindow.SelectWindow();
            }
            else
            {
                // Built from "department" with integer 2.
                content = new Framework.Rails.Gui.BaseDataViewContent("department", "department", "department_edit", "部门", 2);
                WorkbenchSingleton.Workbench.ShowView(content);
            }
        }
    }
    /// <summary>
    /// Description of CustDataManageCommand.
    /// </summary>	
    public class CustDataManageCommand : AbstractCommand
    {
        public override void Run()
        {
            // Same reuse-or-create flow, keyed by this command's caption.
            Framework.Rails.Gui.BaseDataViewContent content = Framework.Rails.ViewService.GetVisableViewEx("客户");
            if (content != null)
            {
                content.WorkbenchWindow.SelectWindow();
            }
            else
            {
                // Built from "organization" with integer 1.
                content = new Framework.Rails.Gui.BaseDataViewContent("organization", "organization", "organization_edit", "客户", 1);
                WorkbenchSingleton.Workbench.ShowView(content);
            }
        }
    }
    /// <summary>
    /// Description of SupplierDataManageCommand.
    /// </summary>	
    public class SupplierDataManageCommand : AbstractCommand
    {
        public override void Run()
        {
            // Same reuse-or-create flow, keyed by this command's caption.
            Framework.Rails.Gui.BaseDataViewContent content = Framework.Rails.ViewService.GetVisableViewEx("供应商");
            if (content != null)
            {
                content.WorkbenchWindow.SelectWindow();
            }
            else
            {
                // Built from "supplier" with integer 8.
                content = new Framework.Rails.Gui.BaseDataViewContent("supplier", "supplier", "supplier_edit", "供应商", 8);
                WorkbenchSingleton.Workbench.ShowView(content);
            }
        }
    }
    /// <summary>
    /// Description of EmployeeDataManageCommand.
    /// </summary>	
    public class EmployeeDataManageCommand : AbstractCommand
    {
        public override void Run()
        {
            // Same reuse-or-create flow, keyed by this command's caption.
            Framework.Rails.Gui.BaseDataViewContent content = Framework.Rails.ViewService.GetVisableViewEx("职员");
            if (content != null)
            {
                content.WorkbenchWindow.SelectWindow();
            }
            else
            {
                // Built from "employee" with integer 3.
                content = new Framework.Rails.Gui.BaseDataViewContent("employee", "employee", "employee_edit", "职员", 3);
                WorkbenchSingleton.Workbench.ShowView(content);
            }
        }
    }
    /// <summary>
    /// Description of StockDataManageCommand.
    /// </summary>	
    public class StockDataManageCommand : AbstractCommand
    {
        public override void Run()
        {
            // Same reuse-or-create flow, keyed by this command's caption.
            Framework.Rails.Gui.BaseDataViewContent content = Framework.Rails.ViewService.GetVisableViewEx("仓库");
            if (content != null)
            {
                content.WorkbenchWindow.SelectWindow();
            }
            else
            {
                // Built from "stock" with integer 5.
                content = new Framework.Rails.Gui.BaseDataViewContent("stock", "stock", "stock_edit", "仓库", 5);
                WorkbenchSingleton.Workbench.ShowView(content);
            }
        }
    }
    /// <summary>
    /// Description of StockPlaceDataManageCommand.
    /// </summary>	
    public class StockPlaceDataManageCommand : AbstractCommand
    {
        public override void Run()
        {
            // Same reuse-or-create flow, keyed by this command's caption.
            Framework.Rails.Gui.BaseDataViewContent content = Framework.Rails.ViewService.GetVisableViewEx("仓位");
            if (content != null)
            {
                content.WorkbenchWindow.SelectWindow();
            }
            else
            {
                // Entity name is camel-cased "stockPlace" in all three name arguments, with
                // integer 11.
                content = new Framework.Rails.Gui.BaseDataViewContent("stockPlace", "stockPlace", "stockPlace_edit", "仓位", 11);
                WorkbenchSingleton.Workbench.ShowView(content);
            }
        }
    }
    /// <summary>
    /// Description of SonCompanyDataManageCommand.
    /// </summary>	
    public class SonCompanyDataManageCommand : AbstractCommand
    {
        public override void Run()
        {
            // Same reuse-or-create flow, keyed by this command's caption.
            Framework.Rails.Gui.BaseDataViewContent content = Framework.Rails.ViewService.GetVisableViewEx("分支机构");
            if (content != null)
            {
                content.WorkbenchWindow.SelectWindow();
            }
            else
            {
                // Built from "sonCompany" with integer 10.
                content = new Framework.Rails.Gui.BaseDataViewContent("sonCompany", "sonCompany", "sonCompany_edit", "分支机构", 10);
                WorkbenchSingleton.Workbench.ShowView(content);
            }
        }
    }
    /// <summary>
    /// Description of MeasureUnitDataManageCommand.
    /// </summary>	
    public class MeasureUnitDataManageCommand : AbstractCommand
    {
        public override void Run()
        {
            // Same reuse-or-create flow, keyed by this command's caption.
            Framework.Rails.Gui.BaseDataViewContent content = Framework.Rails.ViewService.GetVisableViewEx("计量单位");
            if (content != null)
            {
                content.WorkbenchWindow.SelectWindow();
            }
            else
            {
                // Built from "measureUnit" with integer 7.
                content = new Framework.Rails.Gui.BaseDataViewContent("measureUnit", "measureUnit", "measureUnit_edit", "计量单位", 7);
                WorkbenchSingleton.Workbench.ShowView(content);
            }
        }
    }
    /// <summary>
    /// Description of BankAccountDataManageCommand.
    /// </summary>	
    public class BankAccountDataManageCommand : AbstractCommand
    {
        public override void Run()
        {
            // Same reuse-or-create flow, keyed by this command's caption.
            Framework.Rails.Gui.BaseDataViewContent content = Framework.Rails.ViewService.GetVisableViewEx("银行账户");
            if (content != null)
            {
                content.WorkbenchWindow.SelectWindow();
            }
            else
            {
                // Built from "bankAccount"; its integer, 2024, is passed as it stands like the
                // others.
                content = new Framework.Rails.Gui.BaseDataViewContent("bankAccount", "bankAccount", "bankAccount_edit", "银行账户", 2024);
                WorkbenchSingleton.Workbench.ShowView(content);
            }
        }
    }
    /// <summary>
    /// Description of WorkCenterDataManageCommand.
    /// </summary>	
    public class WorkCenterDataManageCommand : AbstractCommand
    {
        public override void Run()
        {
            // Same reuse-or-create flow, keyed by this command's caption.
            Framework.Rails.Gui.BaseDataViewContent content = Framework.Rails.ViewService.GetVisableViewEx("工作中心");
            if (content != null)
            {
                content.WorkbenchWindow.SelectWindow();
            }
            else
            {
                // Built from "workCenter" with integer 14.
                content = new Framework.Rails.Gui.BaseDataViewContent("workCenter", "workCenter", "workCenter_edit", "工作中心", 14);
                WorkbenchSingleton.Workbench.ShowView(content);
            }
        }
    }
}

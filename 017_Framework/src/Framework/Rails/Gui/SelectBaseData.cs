/*
 * Lets the caller pick one record of a given kind of base data in a modal dialog and hands back
 * its number and name. The constructor maps the requested BaseDataType to a BaseDataSelectView
 * built from per-type arguments and shows it in a BaseDataSelectForm owned by the workbench. Once
 * the dialog closes, it copies the choice from BaseDataSelectForm. The result is fixed at
 * construction: the two properties only read what the constructor stored, and nothing else changes
 * it.
 */
using Framework.Base.Gui;
using System.Windows.Forms;
using Framework.ActiveRecord;

namespace Framework.Rails.Gui
{
    public class SelectBaseData
    {
        /// <summary>
        /// 返回的基础资料编码
        /// </summary>
        public string ReturnNumber
        {
            // Empty until the constructor copies BaseDataSelectForm.selectNumber; it stays empty
            // for a BaseDataType with no case below.
            get { return _returnNumber; } 
        }

        /// <summary>
        /// 返回的基础资料名称
        /// </summary>
        public string ReturnName
        {
            // Filled the same way as ReturnNumber, from BaseDataSelectForm.selectName.
            get { return _returnName; }
        }

        /// <summary>
        /// Both fields start as empty strings, so a type with no case returns empty text instead of
        /// null.
        /// </summary>
        private string _returnNumber = string.Empty;//返回编码
        private string _returnName = string.Empty;//返回名称

        /// <summary>
        /// 选择基础资料
        /// </summary>
        /// <param name="baseDataType">基础资料类型</param>
        public SelectBaseData(BaseDataType baseDataType)
        {
            // Both stay null when the type matches no case, so no dialog is shown and the final
            // Dispose is skipped.
            BaseDataSelectView bdSelectView = null;
            BaseDataSelectForm bdSelectForm = null;
            // All eleven cases differ only in the arguments passed to BaseDataSelectView. The
            // owner, dialog and copy-back steps after it are the same each time.
            switch (baseDataType)
            {
                case BaseDataType.Item:
                    bdSelectView = new BaseDataSelectView("item", "item", "物料", 4);
                    bdSelectForm = new BaseDataSelectForm(bdSelectView);
                    // The owner is the workbench cast to Form. ShowDialog blocks until the user
                    // closes the dialog, so the reads below see the finished choice.
                    bdSelectForm.Owner = (Form)WorkbenchSingleton.Workbench;
                    bdSelectForm.ShowDialog(WorkbenchSingleton.MainForm);
                    // selectNumber and selectName are read through the class itself, so they are
                    // static and shared by every dialog. The constructor takes whatever they hold
                    // when the dialog returns.
                    _returnNumber = BaseDataSelectForm.selectNumber;
                    _returnName = BaseDataSelectForm.selectName;
                    break;
                case BaseDataType.Department:
                    bdSelectView = new BaseDataSelectView("department", "department", "部门", 2);
                    bdSelectForm = new BaseDataSelectForm(bdSelectView);
                    bdSelectForm.Owner = (Form)WorkbenchSingleton.Workbench;
                    bdSelectForm.ShowDialog(WorkbenchSingleton.MainForm);
                    _returnNumber = BaseDataSelectForm.selectNumber;
                    _returnName = BaseDataSelectForm.selectName;
                    break;
                case BaseDataType.Organization:
                    bdSelectView = new BaseDataSelectView("organization", "organization", "客户", 1);
                    bdSelectForm = new BaseDataSelectForm(bdSelectView);
                    bdSelectForm.Owner = (Form)WorkbenchSingleton.Workbench;
                    bdSelectForm.ShowDialog(WorkbenchSingleton.MainForm);
                    _returnNumber = BaseDataSelectForm.selectNumber;
                    _returnName = BaseDataSelectForm.selectName;
                    break;
                case BaseDataType.Supplier:
                    bdSelectView = new BaseDataSelectView("supplier", "supplier", "供应商", 8);
                    bdSelectForm = new BaseDataSelectForm(bdSelectView);
                    bdSelectForm.Owner = (Form)WorkbenchSingleton.Workbench;
                    bdSelectForm.ShowDialog(WorkbenchSingleton.MainForm);
                    _returnNumber = BaseDataSelectForm.selectNumber;
                    _returnName = BaseDataSelectForm.selectName;
                    break;
                case BaseDataType.Employee:
                    bdSelectView = new BaseDataSelectView("employee", "employee", "职员", 3);
                    bdSelectForm = new BaseDataSelectForm(bdSelectView);
                    bdSelectForm.Owner = (Form)WorkbenchSingleton.Workbench;
                    bdSelectForm.ShowDialog(WorkbenchSingleton.MainForm);
                    _returnNumber = BaseDataSelectForm.selectNumber;
                    _returnName = BaseDataSelectForm.selectName;
                    break;
                case BaseDataType.Stock:
                    bdSelectView = new BaseDataSelectView("stock", "stock", "仓库", 5);
                    bdSelectForm = new BaseDataSelectForm(bdSelectView);
                    bdSelectForm.Owner = (Form)WorkbenchSingleton.Workbench;
                    bdSelectForm.ShowDialog(WorkbenchSingleton.MainForm);
                    _returnNumber = BaseDataSelectForm.selectNumber;
                    _returnName = BaseDataSelectForm.selectName;
                    break;
                case BaseDataType.StockPlace:
                    bdSelectView = new BaseDataSelectView("stockPlace", "stockPlace", "仓位", 11);
                    bdSelectForm = new BaseDataSelectForm(bdSelectView);
                    bdSelectForm.Owner = (Form)WorkbenchSingleton.Workbench;
                    bdSelectForm.ShowDialog(WorkbenchSingleton.MainForm);
                    _returnNumber = BaseDataSelectForm.selectNumber;
                    _returnName = BaseDataSelectForm.selectName;
                    break;
                case BaseDataType.SonCompany:
                    bdSelectView = new BaseDataSelectView("sonCompany", "sonCompany", "分支机构", 10);
                    bdSelectForm = new BaseDataSelectForm(bdSelectView);
                    bdSelectForm.Owner = (Form)WorkbenchSingleton.Workbench;
                    bdSelectForm.ShowDialog(WorkbenchSingleton.MainForm);
                    _returnNumber = BaseDataSelectForm.selectNumber;
                    _returnName = BaseDataSelectForm.selectName;
                    break;
                case BaseDataType.MeasureUnit:
                    bdSelectView = new BaseDataSelectView("measureUnit", "measureUnit", "计量单位", 7);
                    bdSelectForm = new BaseDataSelectForm(bdSelectView);
                    bdSelectForm.Owner = (Form)WorkbenchSingleton.Workbench;
                    bdSelectForm.ShowDialog(WorkbenchSingleton.MainForm);
                    _returnNumber = BaseDataSelectForm.selectNumber;
                    _returnName = BaseDataSelectForm.selectName;
                    break;
                case BaseDataType.BankAccount:
                    bdSelectView = new BaseDataSelectView("bankAccount", "bankAccount", "银行账户", 2024);
                    bdSelectForm = new BaseDataSelectForm(bdSelectView);
                    bdSelectForm.Owner = (Form)WorkbenchSingleton.Workbench;
                    bdSelectForm.ShowDialog(WorkbenchSingleton.MainForm);
                    _returnNumber = BaseDataSelectForm.selectNumber;
                    _returnName = BaseDataSelectForm.selectName;
                    break;
                case BaseDataType.Currency:
                    bdSelectView = new BaseDataSelectView("currency", "currency", "币别", 2025);
                    bdSelectForm = new BaseDataSelectForm(bdSelectView);
                    bdSelectForm.Owner = (Form)WorkbenchSingleton.Workbench;
                    bdSelectForm.ShowDialog(WorkbenchSingleton.MainForm);
                    _returnNumber = BaseDataSelectForm.selectNumber;
                    _returnName = BaseDataSelectForm.selectName;
                    break;
            }
            // A form shown with ShowDialog is not disposed when it closes, so it is disposed here
            // once its result has been copied.
            if (bdSelectForm != null) bdSelectForm.Dispose();
        }
    }
}
